/*
 * Base data that holds the field cell a generator works on.
 */
using System;
using JsonObject;

namespace Game
{
	[Serializable]
	public class BaseGeneratorData
	{
		public ItemCoords Coords;
	}
}
