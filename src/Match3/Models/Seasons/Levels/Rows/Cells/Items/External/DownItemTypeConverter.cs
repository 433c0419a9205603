/*
 * Translates down-item ids to and from the names sock, cap and candy used as tile values. For the
 * three known ids the two directions are inverses: Flask is written as sock, and sock reads back
 * as Flask.
 */
using Scenes.Match3.Items.Main.DownItems;
using Utils.Extensions;

namespace Match3.Models.Seasons.Levels.Rows.Cells.Items.External
{
	public static class DownItemTypeConverter
	{
		public static ExternalDownItemType ToExternal(this DownItemId downItemId)
		{
			switch (downItemId)
			{
				case DownItemId.Flask:
					return ExternalDownItemType.Sock;
				case DownItemId.Compass:
					return ExternalDownItemType.Cap;
				case DownItemId.Binoculars:
					return ExternalDownItemType.Candy;
			}
			// Any other id, None included, is written as Candy, which reads back as Binoculars.
			return ExternalDownItemType.Candy;
		}
		
		public static DownItemId ToInternal(string externalString)
		{
			switch (externalString)
			{
				case "sock":
					return DownItemId.Flask;
				case "cap":
					return DownItemId.Compass;
				case "candy":
					return DownItemId.Binoculars;
			}
			// Unknown strings return None, which CellModel takes to mean the tile is not a down
			// item.
			return DownItemId.None;
		}
		
		public static string ToExternalString(this DownItemId downItemId)
		{
			var result = downItemId.ToExternal();
			return result.FastToString();
		}
      
		public static string ToExternalLowerString(this DownItemId downItemId)
		{
			return downItemId.ToExternalString().ToLower();
		}
	}
}
