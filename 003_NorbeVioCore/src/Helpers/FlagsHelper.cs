/*
 * Tests whether every bit of a mask is set in a value.
 */
namespace NorbeVio.Core.Helpers
{
    public static class FlagsHelper
    {
        public static bool IsBitSet(int bitArray, int mask)
        {
            return (bitArray & mask) == mask;
        }

    }
}
