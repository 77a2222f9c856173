using System;
using System.Reflection;
using System.Diagnostics.CodeAnalysis;
using System.Xml.Serialization;
using PRINOLOR.Utilities;
using System.Net;

namespace PRINOLOR.xAP.Framework.Message
{
    /// <summary>
    /// The <c>xAPHeaderSource</c> references a provider of xAP messages
    /// </summary>
    /// <remarks>
    /// The spec dictates the following usage:
    /// <pre>
    /// Indicating the originator of the message. 
    /// The source is made up of three items: Vendor, Device (or model number) and Instance 
    /// (EG. X10): all names are case sensitive. Vendor ID's, Device ID's and the Instance ID of 
    /// "*" are reserved for the core xAP specification. Other Instance ID's are assigned by 
    /// each vendor as required (EG. to assign the ID X10A8 for a device).
    /// </pre>
    /// </remarks>
    [Serializable]
    public class xAPHeaderSource
        : xAPAddressBase
    {
        #region Public Consts

        /// <summary>
        /// Serves as the default vendor and also as the device name when there is no entry
        /// assembly.
        /// </summary>
        public const string DEFAULT_SOURCE_VENDOR = "selmeLor";
        #endregion

        #region Static Attributes

        private static string sm_hostName;
        #endregion

        #region Constructors

        /// <summary>
        /// Constructor - Initialise to a default value
        /// </summary>
        public xAPHeaderSource()
        {            
            // Set the values from the configuration
            Vendor = xAPConfig.HeaderSourceVendor;
            Device = xAPConfig.HeaderSourceDevice;
            // Validation runs only after all three parts have been set from configuration.
            Instance = xAPConfig.HeaderSourceInstance;

            // Make sure we are valid
            ValidateValue(); 
        }

        public xAPHeaderSource(xAPAddressBase rhs)
            : 
            base(rhs)
        {
            ;
        }
        
        public xAPHeaderSource(string source) 
            : 
            base(source)
        {
            ;
        }

        public xAPHeaderSource(string vendor, string device, string instance)
            : base (vendor, device, instance)
        {
            ;
        }
        #endregion

        #region Static Accessors - lazy evaluate the host and app name in case the
        ///                        header source is not being used
        public static string DefaultSourceVendor
        {
            get { return DEFAULT_SOURCE_VENDOR; }
        }

        public static string DefaultSourceDevice
        {
            get 
            {
                // This is null when the process has no managed entry assembly; the vendor constant
                // is used instead.
                Assembly ea = System.Reflection.Assembly.GetEntryAssembly();
                if (ea != null)
                {
                    AssemblyName an = ea.GetName();
                    // Spaces and dots become underscores, so "My.App Host" gives "My_App_Host".
                    return an.Name.Replace(' ','_').Replace('.','_');
                }

                return DEFAULT_SOURCE_VENDOR;
            }
        }

        public static string DefaultSourceInstance
        {
            get 
            {
                // The host name is looked up once and then cached for the process. There is no
                // lock, so two threads reading it for the first time may both look it up.
                if (sm_hostName == null)
                    sm_hostName = Dns.GetHostName();

                return sm_hostName;
            }
        }
        #endregion

        #region ICloneable interfaces

        public override object Clone()
        {
            return new xAPHeaderSource(this);
        }
        #endregion
    }
}
