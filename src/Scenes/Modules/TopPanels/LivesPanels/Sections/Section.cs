/*
 * Base class for lives-panel sections; each subclass reports which section id it represents.
 */
using Utils;

namespace Scenes.Modules.TopPanels.LivesPanels.Sections
{
	public abstract class Section : MonoBeh
	{
		public abstract SectionId SectionId
		{
			get;
		}
	}
}
