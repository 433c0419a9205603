namespace Match3.Damage
{
	/// <summary>
	/// Виды узла урона.
	/// </summary>
	public enum DamageNodeType
	{
		/// <summary>
		/// A damage node is either a single cell or a group.
		/// </summary>
		Cell,
		Group
	}
}
