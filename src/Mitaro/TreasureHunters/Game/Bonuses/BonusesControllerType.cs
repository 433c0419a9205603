/*
 * Kind of in-game bonus controller, read through IGameBonusesController.ControllerType: Single = 0
 * or Package = 1.
 */
namespace Game.Bonuses
{
    public enum BonusesControllerType
    {
        Single,
        Package,
    }
}
