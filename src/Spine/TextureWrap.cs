/*
 * Lists three texture wrap modes; MirroredRepeat comes first, so it is the default.
 */
namespace Spine {
public enum TextureWrap {
	MirroredRepeat, ClampToEdge, Repeat
}
}
