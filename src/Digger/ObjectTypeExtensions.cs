/*
 * Gives each object type a z offset. Blocks and invulnerable blocks get -10, treasures and
 * boosters get -5, and the stone eater gets 0. Any unlisted type is logged and falls back to 0.
 */
namespace Digger
{
    public static class ObjectTypeExtensions
	{
        public static float GetZOffset(this ObjectType objectType)
        {
            switch (objectType)
            {
                case ObjectType.StoneEater:
                    return 0;
                case ObjectType.Treasure:
                    return -5;
                case ObjectType.Block:
                    return -10;
                case ObjectType.InvulnerableBlock:
                    return -10;
                case ObjectType.Booster:
                    return -5;
            }
            // Unlisted types do not throw. They are logged and share the stone eater's depth of 0.
            Log.Info("No implementation for " + objectType);
            return 0;
        }
	}
}
