/*
 * Empty event handled by OpenMetaworld.
 */
using Scenes_Legacy;

namespace Map_Legacy.Metaworld.Events {
	public class MetaworldButtonClicked : IEvent { }
}
