namespace Match3.ItemsGenerating
{
    /// <summary>
    /// Generates items in the Match3 field.
    /// </summary>
    public interface IItemsGenerator
    {
        bool GenerateItems();
        void ResetHeights();
    }
}
