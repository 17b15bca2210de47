/*
 * Each read of GetState builds a new three-byte array, so callers cannot alter a shared copy.
 */
namespace Print
{
    public static class TSPLCmdBytes
    {
        public static byte[] GetState
        {
            get { return new byte[] { 0x1B, 0x21, 0x3F }; }
        }
    }
}
