/*
 * Empty event; its handler reopens the clouds and hides the end-season buttons.
 */
namespace Events.MapEvents
{
    public class EndSeasonButtonClickEvent
    {}
}
