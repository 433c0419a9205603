namespace Digger
{
    /// <summary>
    /// The game's own code, written from its callers: who deals damage to an object. Boosters
    /// go off only when hit in the Default way; the stone eater picks them up instead.
    /// </summary>
    public enum DamageContext
    {
        Default,
        StoneEater
    }
}
