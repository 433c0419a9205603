namespace Utils.Factories
{
    /// <summary>
    /// What a factory needs to know to create one product; factories that need nothing take null.
    /// </summary>
    public interface IFactoryParams
    {
    }
}
