/*
 * An empty parameter type; the new-season window is opened without any data.
 */
namespace Windows.NewSeason
{
    public class NewSeasonWindowParams:IWindowParams
    {
        
    }
}
