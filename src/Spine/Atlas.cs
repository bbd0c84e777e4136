/*
 * Declares texture wrap modes and TextureLoader, which loads an atlas page's texture from a path
 * and unloads a texture given as object.
 */
namespace Spine {
	/// <summary>
	/// Determines how a texture wraps on one axis.
	/// </summary>
	public enum TextureWrap {
		MirroredRepeat, ClampToEdge, Repeat
	}

	/// <summary>
	/// Loads and unloads the textures of atlas pages.
	/// </summary>
	public interface TextureLoader {
		void Load (AtlasPage page, string path);
		void Unload (object texture);
	}
}
