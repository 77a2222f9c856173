namespace PRINOLOR.xAP.Framework
{
    /// <summary>
    /// Encoding of binary body values, held as hexadecimal text of two digits a byte
    /// </summary>
    public class xAPEncoding
    {
        /// <summary>
        /// The two hex digits of the byte at <c>index</c>
        /// </summary>
        public static string GetBinaryCodeAtIndex(string hex, int index)
        {
            return hex.Substring(index * 2, 2);
        }
    }
}
