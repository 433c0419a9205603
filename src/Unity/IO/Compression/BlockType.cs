/*
 * Numbers the three compression block kinds 0 to 2; only its own assembly can use it.
 */
namespace Unity.IO.Compression
{
    internal enum BlockType
    {
        Uncompressed = 0,
        Static = 1, 
        Dynamic = 2
    }
}
