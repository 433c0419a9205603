/*
 * Serializable pair of a link type and the coordinates of the linked dragon part.
 */
namespace Game
{
	using System;

	[Serializable]
	public class DragonLinkData
	{
		#region Public Fields

		public DragonLinkType LinkType;
		public ItemCoords Coords;

		#endregion

		#region Public Methods

		public DragonLinkData(DragonLinkType linkType, ItemCoords coords)
		{
			this.LinkType = linkType;
			this.Coords = coords;
		}

		#endregion
	}
}
