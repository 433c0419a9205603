namespace Match3.Damage
{
    /// <summary>
    /// Source of damage.
    /// </summary>
    public enum DamageSource
    {
        /// <summary>
        /// Passed to IItem.SetDamageSource; Classic is the default value.
        /// </summary>
        Classic,
		PartOfAnimatedMatch,
		SuperLongExplosion,
		FromSpirit
    }
}
