// The game's own marker for window parameters (no file of the project held it), written from its callers: window
// parameter classes such as SeasonsListWindowParams implement it.
namespace Windows
{
    public interface IWindowParams
    {
    }
}
