namespace Match3.Items.Children
{
    /// <summary>
    /// Интерфейс дочернего элемента.
    /// </summary>
	public interface IChildItem : IItem
	{
        /// <summary>
        /// Takes the parent; IParent.SetChild is the matching call on that side.
        /// </summary>
        void Initialize(IItem parent);
	}
}
