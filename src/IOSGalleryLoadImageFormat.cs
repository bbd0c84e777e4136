/// <summary>
/// I OS gallery load image format.
/// </summary>
public enum IOSGalleryLoadImageFormat {
	/// <summary>
	/// PNG.
	/// </summary>
	PNG,
	
	/// <summary>
	/// JPEG.
	/// </summary>
	JPEG
}
