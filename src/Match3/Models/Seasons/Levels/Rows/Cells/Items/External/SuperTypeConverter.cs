/*
 * Translates the four internal super ids to the external super types and back: LongHorizontal with
 * Horizontal, LongVertical with Vertical, Cross with Double, and SuperLong with Color. Unlike the
 * medallion converter, both directions throw ArgumentOutOfRangeException for any other value. The
 * string forms go through the external type's text, which is lower-cased on the way out.
 */
using Scenes.Match3.Items.Components.Supers;
using Utils.Extensions;
using System;

namespace Match3.Models.Seasons.Levels.Rows.Cells.Items.External
{
    public static class SuperTypeConverter
    {
        public static ExternalSuperType ToExternalSuperType(this SuperId superId)
        {
            switch (superId)
            {
                case SuperId.LongHorizontal:
                    return ExternalSuperType.Horizontal;
                case SuperId.LongVertical:
                    return ExternalSuperType.Vertical;
                case SuperId.Cross:
                    return ExternalSuperType.Double;
                case SuperId.SuperLong:
                    return ExternalSuperType.Color;
                default:
                    // Any id beyond the four mapped ones has no external form.
                    throw new ArgumentOutOfRangeException("superId", superId, null);
            }
        }

        public static string ToExternalLowerString(this SuperId superId)
        {
            return ToExternalSuperType(superId).FastToString().ToLower();
        }

        /// <summary>
        /// Passes the text through FirstCharToUpper before ToEnum&lt;ExternalSuperType&gt;, so that
        /// the lower-case form written by ToExternalLowerString, such as "horizontal", can resolve
        /// to Horizontal and then to LongHorizontal.
        /// </summary>
        public static SuperId ToInternalSuperTypeFromExternalLowerString(this string externalLowerString)
        {
            return ToInternalSuperType(externalLowerString.FirstCharToUpper().ToEnum<ExternalSuperType>());
        }

        public static SuperId ToInternalSuperType(this ExternalSuperType externalSuperType)
        {
            switch (externalSuperType)
            {
                case ExternalSuperType.Horizontal:
                    return SuperId.LongHorizontal;
                case ExternalSuperType.Vertical:
                    return SuperId.LongVertical;
                case ExternalSuperType.Double:
                    return SuperId.Cross;
                case ExternalSuperType.Color:
                    return SuperId.SuperLong;
                default:
                    throw new ArgumentOutOfRangeException("externalSuperType", externalSuperType, null);
            }
        }
    }
}
