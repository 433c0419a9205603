/*
 * Maps the three internal medallion ids to and from the external cookie types, one to one: Circle
 * with Cookie_1, Triangle with Cookie_2 and Square with Cookie_3. Any other value falls back to
 * the first pair instead of throwing.
 */
using System;
using Scenes.Match3.Items.Main.Medallions;
using Utils.Extensions;

namespace Match3.Models.Seasons.Levels.Rows.Cells.Items.External
{
    public static class MedallionTypeConverter
    {
        public static ExternalMedallionType ToExternal(this MedallionId downItemId)
        {
            switch (downItemId)
            {
                case MedallionId.Circle:
                    return ExternalMedallionType.Cookie_1;
                case MedallionId.Triangle:
                    return ExternalMedallionType.Cookie_2;
                case MedallionId.Square:
                    return ExternalMedallionType.Cookie_3;
                // Unmapped ids become Cookie_1, so after conversion they cannot be told apart from
                // Circle.
                default:
                    return ExternalMedallionType.Cookie_1;
            }
        }

        public static MedallionId ToInternal(this ExternalMedallionType extenralMedallionType)
        {
            switch (extenralMedallionType)
            {
                case ExternalMedallionType.Cookie_1:
                    return MedallionId.Circle;
                case ExternalMedallionType.Cookie_2:
                    return MedallionId.Triangle;
                case ExternalMedallionType.Cookie_3:
                    return MedallionId.Square;
                default:
                    return MedallionId.Circle;
            }
        }

        /// <summary>
        /// Builds on ToExternal, so fallback ids also produce the Cookie_1 text.
        /// </summary>
        public static string ToExternalString(this MedallionId medallionId)
        {
            return ToExternal(medallionId).FastToString();
        }

        public static string ToExternalLowerString(this MedallionId medallionId)
        {
            // Lower-cases the whole text; for example, Square gives the Cookie_3 text in lower
            // case.
            return ToExternalString(medallionId).ToLower();
        }
    }
}
