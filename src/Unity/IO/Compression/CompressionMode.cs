/*
 * Chooses between decompressing and compressing; Decompress comes first, so it is the default.
 */
namespace Unity.IO.Compression
{
    public enum CompressionMode
    {
        Decompress,
        Compress
    }
}
