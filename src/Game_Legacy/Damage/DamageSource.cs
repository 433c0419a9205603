/*
 * Tags what caused damage: default, an animated combination, a super-long explosion, or a spirit.
 */
namespace Game_Legacy.Damage
{
    public enum DamageSource
    {
        Default,
        PartOfAnimatedCombination,
        SuperLongExplosion,
        FromSpirit
    }
}
