using PRINOLOR.Utilities;

namespace PRINOLOR.xAP.Framework
{
    /// <summary>
    /// Settings shared across the framework
    /// </summary>
    public class xAPSettings
    {
        /// <summary>
        /// Receives the reason of the last failed validity check made through it
        /// </summary>
        public static IIsValidFailure sm_validity_failure = new IsValidFailure();
    }
}
