/*
 * Base of every model-tree node; `SetDirty` forwards to the static `Model`.
 */
using Newtonsoft.Json;

namespace Models
{
    public class ModelNode
    {
        public void SetDirty()
        {
            Model.SetDirty();
        }
    }
}
