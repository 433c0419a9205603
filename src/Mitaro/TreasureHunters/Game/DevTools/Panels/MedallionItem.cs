/*
 * Palette entry carrying the MedallionType given to placed medallions.
 */
using System;

namespace Mitaro.TreasureHunters.Game.DevTools.Panels
{
	public class MedallionItem : Item
	{
		public MedallionType Type;
	}
}
