namespace Match3.Items.Properties
{
    /// <summary>
    /// The common base of the capability interfaces an item may have (IColorable, IMovable).
    /// </summary>
    public interface IProperty
    {
    }
}
