/*
 * Extends IItem with read-only boolean flags that report which capabilities an item has, such as
 * colour, selection, movement, super status and mixing.
 */
using Match3.Items.Properties;

namespace Match3.Items.Main
{
    using IColorable = global::Match3.Items.Properties.IColorable;
    using IMovable = global::Match3.Items.Properties.IMovable;

	/// <summary>
	/// Methods for all elements.
	/// </summary>
	public interface IMainItem : IItem
	{
		bool IsColorable { get; }
		bool IsSelectable { get; }
		bool IsMovable { get; }
		bool IsSuperable { get; }
		bool DoesLockSubstrates { get; }
		bool IsMixerable { get; }
	}
}
