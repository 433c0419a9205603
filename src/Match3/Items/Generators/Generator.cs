namespace Match3.Items.Generators
{
    /// <summary>
    /// A cell's spawner of creatures (owls, parrots, bugs, cats), set on the cell it stands on;
    /// GeneratorId tells which kind it is.
    /// </summary>
    public abstract class Generator
    {
        public abstract GeneratorId GeneratorId { get; }
    }
}
