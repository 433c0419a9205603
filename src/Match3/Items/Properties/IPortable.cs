/*
 * Exposes target coordinates for a portable item.
 */
using Scenes.Match3.Fields;

namespace Match3.Items.Properties
{
	public interface IPortable
	{
		Coords TargetCoords { get; }
	}
}
