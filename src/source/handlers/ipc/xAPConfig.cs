using PRINOLOR.xAP.Framework.Message;

namespace PRINOLOR.xAP.Framework
{
    /// <summary>
    /// The configured values of the framework
    /// </summary>
    public class xAPConfig
    {
        /// <summary>
        /// The source address parts given to a new <see cref="xAPHeaderSource"/>
        /// </summary>
        public static string HeaderSourceVendor = xAPHeaderSource.DefaultSourceVendor;
        public static string HeaderSourceDevice = xAPHeaderSource.DefaultSourceDevice;
        public static string HeaderSourceInstance = xAPHeaderSource.DefaultSourceInstance;
    }
}
