/*
 * Empty marker event; publishing it is the whole signal, with no payload.
 */
namespace ApplicationUpdate.Events
{
    public class ApplicationUpdateAvailable
    {
        
    }
}
