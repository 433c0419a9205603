/*
 * What caused damage to an item: Default = 0, part of an animated combination, a super-long
 * explosion, or a spirit.
 */
namespace Mitaro.TreasureHunters.Game.Damage
{
    public enum DamageSource
    {
        Default,

        PartOfAnimatedCombination,

        SuperLongExplosion,

        FromSpirit,
    }
}
