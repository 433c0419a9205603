/*
 * Carries the block type that BlockModel.SetParams turns into a starting Level.
 */
using static Digger.BlockModel;

namespace Digger
{
    public class BlockModelParams : ObjectModelParams
    {
        public Type BlockType;
        
        public BlockModelParams(Type blockType)
        {
            BlockType = blockType;
        }
    }
}
