/*
 * Base component for power-up visuals; Super reads SuperId as the pool key when it returns an
 * instance to its pool.
 */
using Scenes.Match3.Items.Components.Supers;
using Utils;

namespace Match3.Items.Components.Supers.Objects
{
    public class SuperObject : MonoBeh
    {
        public SuperId SuperId;
        
    }
}
