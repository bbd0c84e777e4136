/*
 * Declares the four Spine blend modes; normal is 0 and the default.
 */
namespace Spine {
	/// <summary>
	/// Controls how a texture is rendered.
	/// </summary>
	public enum BlendMode {
		normal, additive, multiply, screen
	}
}
