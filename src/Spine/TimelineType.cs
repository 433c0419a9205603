/*
 * Internal Spine timeline kinds, numbered 0 to 14 in declaration order.
 */
namespace Spine {
	enum TimelineType {
		Rotate, Translate, Scale, Shear, Attachment, Color, Deform,
		Event, DrawOrder,
		IkConstraint, TransformConstraint, PathConstraintPosition, PathConstraintSpacing, PathConstraintMix,
		TwoColor
	}
}
