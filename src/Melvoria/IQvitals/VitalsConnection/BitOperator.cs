/*
 * Extension helpers that read or replace a run of bits inside a byte; bits[n] is the mask of the n
 * low bits, so numbits must be 0 to 8.
 */
namespace Melvoria.IQvitals.VitalsConnection
{
    public static class BitOperator
    {
        #region Helper static table
        static int[] bits = { 0, 1, 3, 7, 15, 31, 63, 127, 255 };
        #endregion

        #region GetBits
        /// <summary>
        /// E.g. 0xB4 with startpos 2 and numbits 3: 0xB4 &gt;&gt; 2 = 0x2D, and masking with 7
        /// gives 5.
        /// </summary>
        public static int GetBits(this byte that, int startpos, int numbits)
        {
            return ((that >> startpos) & bits[numbits]);
        }
        public static T GetBits<T>(this byte that, int startpos, int numbits) where T : struct, System.IConvertible
        {
            int value = GetBits(that, startpos, numbits);
            return (T)(typeof(T).IsEnum ? System.Enum.ToObject(typeof(T), value) : System.Convert.ChangeType(value, typeof(T)));
        }
        #endregion

        #region SetBits
        public static byte SetBits(this byte that, int value, int startpos, int numbits)
        {
            // E.g. 0xFF with value 2, startpos 4 and numbits 2: clearing mask 0x30 leaves 0xCF,
            // and ORing in 0x20 gives 0xEF.
            return (byte)(((value & bits[numbits]) << startpos) | (that & ~(bits[numbits] << startpos)));
        }
        public static byte SetBits<T>(this byte that, T value, int startpos, int numbits) where T : struct, System.IConvertible
        {
            return SetBits(that, System.Convert.ToInt32(value), startpos, numbits);
        }
        #endregion
    }
}
