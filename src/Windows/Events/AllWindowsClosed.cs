/*
 * Message type that carries no data; receiving it is the whole signal.
 */
namespace Windows.Events
{
    
    public class AllWindowsClosed
    {
    }
}
