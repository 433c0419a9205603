/*
 * Lists the kinds of skeleton attachment, numbered 0 to 4 in order.
 */
namespace Spine {
public enum AttachmentType {
	Region, Boundingbox, Mesh, Linkedmesh, Path
}
}
