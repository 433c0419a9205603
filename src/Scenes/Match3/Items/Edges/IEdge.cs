/*
 * An item from the top-level Match3.Items that adds an IsPortable flag. The global:: prefix is
 * needed because Match3 here would mean Scenes.Match3.
 */
using Match3.Fields.Cells;
using Scenes.Match3.Fields.Main.Cells;
using Scenes.Match3.Items.Components.Supers;
using DrareRen.Match3;

namespace Scenes.Match3.Items.Edges
{
	public interface IEdge : global::Match3.Items.IItem
	{
		bool IsPortable { get; }
	}
}
