/*
 * Declares Spine's attachment kinds: region, bounding box, mesh and skinned mesh.
 */
namespace Spine {
	/// <summary>
	/// Type of an attachment.
	/// </summary>
	public enum AttachmentType {
		region, boundingbox, mesh, skinnedmesh
	}
}
