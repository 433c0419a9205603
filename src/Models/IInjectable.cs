namespace Models
{
    /// <summary>
    /// A node of the saved model whose [Inject] members are set once the model is loaded (ModelInjector), since
    /// the model's nodes are made by the JSON reader, not by the container.
    /// </summary>
    public interface IInjectable
    {
    }
}
