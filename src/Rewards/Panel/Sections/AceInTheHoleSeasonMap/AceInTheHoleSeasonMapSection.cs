/*
 * Adds no behaviour beyond the base Section's localized title.
 */
namespace Rewards.Panel.Sections.AceInTheHoleSeasonMap
{
    public class AceInTheHoleSeasonMapSection : Section
    { }
}
