/*
 * Maps item colours to and from the colour names of the external level format, and produces the
 * lower-case strings that CellModel writes and compares. The two switches are inverses for all
 * seven listed values, so a colour written by ToJson reads back unchanged. Two names cross over:
 * internal Orange is stored as yellow and internal White as orange. Values outside the switches
 * throw ArgumentOutOfRangeException.
 */
using System;
using Scenes.Match3.Items;
using Utils.Extensions;

namespace Match3.Models.Seasons.Levels.Rows.Cells.Items.External
{
    using ItemColor = global::Scenes.Match3.Items.ItemColor;

	public static class ColorConverter
	{
		public static ExternalColor ToExternal(this ItemColor itemColor)
		{
			switch (itemColor)
			{
				case ItemColor.Blue:
					return ExternalColor.Blue;
				case ItemColor.Green:
					return ExternalColor.Green;
				case ItemColor.Orange:
					return ExternalColor.Yellow;
				case ItemColor.Purple:
					return ExternalColor.Purple;
				case ItemColor.Red:
					return ExternalColor.Red;
				case ItemColor.White:
					return ExternalColor.Orange;
				case ItemColor.Any:
					return ExternalColor.Any;
				default:
					throw new ArgumentOutOfRangeException(nameof(itemColor), itemColor, null);
			}
		}

		/// <summary>
		/// Lower-casing gives the form used in the file, such as "yellow" for ExternalColor.Yellow,
		/// which ReadFromJson compares tile values against.
		/// </summary>
		public static string ToLowerString(this ExternalColor color)
		{
			return color.FastToString().ToLower();
		}

		public static string ToExternalString(this ItemColor itemColor)
		{
			var result = itemColor.ToExternal();
			return result.FastToString();
		}

		public static string ToExternalLowerString(this ItemColor itemColor)
		{
			return itemColor.ToExternalString().ToLower();
		}

		public static ItemColor ToInternal(this ExternalColor color)
		{
			switch (color)
			{
				case ExternalColor.Any:
					return ItemColor.Any;
				case ExternalColor.Red:
					return ItemColor.Red;
				case ExternalColor.Blue:
					return ItemColor.Blue;
				case ExternalColor.Green:
					return ItemColor.Green;
				case ExternalColor.Orange:
					return ItemColor.White;
				case ExternalColor.Yellow:
					return ItemColor.Orange;
				case ExternalColor.Purple:
					return ItemColor.Purple;
				default:
					throw new ArgumentOutOfRangeException(nameof(color), color, null);
			}
		}
	}
}
