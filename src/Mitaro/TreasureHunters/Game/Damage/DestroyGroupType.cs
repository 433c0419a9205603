namespace Game.Damage
{
    /// <summary>
    /// Patterns and animations for destroying a group of items.
    /// </summary>
    public enum DestroyGroupType
    {
        Simple,

        MoveToCenter,

        HorizontalLineFromCenter,

        VerticalLineFromCenter,

        LineTopDown,

        SuperLong,

        TwoSuperLong,

        /// <summary>
        /// при взрыве полноразмерных лонгов. Как обычный кросс, но смещает супер ячейку.
        /// </summary>
        TransformToCrossAndSuperLong,

        CrossExplosion,

        LineLeftRight,
    }
}
