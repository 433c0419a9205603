/*
 * Abstract base for the per-type settings passed to ObjectModel.SetParams.
 */
namespace Digger
{
    public abstract class ObjectModelParams
    {
        protected ObjectModelParams()
        {
            
        }
    }
}
