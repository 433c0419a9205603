/*
 * Lists four blend modes; normal comes first, so it is the default.
 */
namespace Spine {
public enum BlendMode { normal, additive, multiply, screen }
}
