/*
 * Lists path constraint position, spacing and rotate modes; in each enum the first member is the
 * default.
 */
namespace Spine {
    public enum PositionMode {
        Fixed, Percent
    }

    public enum SpacingMode {
        Length, Fixed, Percent
    }

    public enum RotateMode {
        Tangent, Chain, ChainScale
    }

}
