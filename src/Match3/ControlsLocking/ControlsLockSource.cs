/*
 * Lists the reasons player controls get locked during a match-3 game, from moving items through to
 * the game ending.
 */
namespace Match3.ControlsLocking
{
    /// <summary>
    /// Причина блокировки контролов.
    /// </summary>
    public enum ControlsLockSource
    {
        ItemsMoving,
        Damaging,
        GameEnding,
        MechanicsExecuting,
        ItemsMixing,
        BonusesUsing,
        SceneAnimation,
        StoneEater
    }
}
