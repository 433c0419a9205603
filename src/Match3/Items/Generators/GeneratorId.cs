namespace Match3.Items.Generators
{
    /// <summary>
    /// Виды Id генератора.
    /// </summary>
    public enum GeneratorId
    {
        /// <summary>
        /// Owl versions are not contiguous: OwlV1 is 0, OwlV2 is 4, OwlV3 is 5.
        /// </summary>
        OwlV1,
        Bug,
        Cat,
        Parrot,
        OwlV2,
        OwlV3
    }
}
