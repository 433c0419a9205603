namespace Digger.Tutorials
{
    /// <summary>
    /// The game's own code, written from its callers: what finishes a digger tutorial step.
    /// Block and Treasure steps advance when a block or a treasure is destroyed; None steps have
    /// no such handler.
    /// </summary>
    public enum TutorialStepType
    {
        None,
        Block,
        Treasure
    }
}
