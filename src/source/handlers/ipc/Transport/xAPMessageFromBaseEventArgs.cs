using System;
using System.Net;
using PRINOLOR.Utilities;

namespace PRINOLOR.xAP.Framework.Transport
{
    /// <summary>
    /// Base class that exposes the property From to callers
    /// </summary>
    /// <remarks>
    /// The From property can either be null, in which case it indicates that the class
    /// has been constructed without specifying a From argument, or the <see cref="IPEndPoint"/>
    /// that specifies where the object instance was constructed from.
    /// </remarks> 
    public abstract class xAPMessageFromBaseEventArgs
        : EventArgs
        , IIsValid
    {
        #region Private Attributes
        private IPEndPoint m_from;
        #endregion

        #region C'Tor
        /// <summary>
        /// Default constructor.
        /// </summary>
        public xAPMessageFromBaseEventArgs()
        {
            m_from = null;
        }

        /// <summary>
        /// Construct an event syntax class using only the from address
        /// </summary>
        /// <param name="from_ip_ep">The <see cref="IPEndPoint"/> of the transport device that received the message</param>
        public xAPMessageFromBaseEventArgs(IPEndPoint from_ip_ep)
        {
            m_from = from_ip_ep;
        }

        #endregion

        #region Public Properties
        /// <summary>
        /// Accessor for the address the event was received from
        /// </summary>
        /// <remarks>
        /// The <see cref="IPEndPoint"/> can be <c>null</c>, in which case none was specified on construction of this event argument.
        /// </remarks>
        public IPEndPoint From
        {
            get
            {
                return m_from;
            }
        }

        /// <summary>
        /// Convenience property for determining whether the message came from the local computer
        /// </summary>
        /// <returns><c>True</c> if the message <see cref="From"/> was from a <i>localhost</i> address; <c>false</c> otherwise</returns>
        public bool IsFromLocalComputer
        {
            get
            {
                if (this.From == null)
                    return false;

                return (object.Equals(xAPTransportInfo.GetListeningIP(), this.From.Address));
            }
        }
        #endregion

        #region IIsValid Members

        /// <summary>
        /// Return whether the instance is valid or not
        /// </summary>
        /// <returns><c>True</c> if the instance is valid; <c>false</c> otherwise</returns>
        public abstract bool IsValid();

        /// <summary>
        /// Determine whether the instance is valid or not. If it is not valid, return the reason
        /// </summary>
        /// <param name="reason">The reason the class is not valid. <c>null</c> if no reason is needed.</param>
        /// <returns><c>True</c> if the instance is valid; <c>false</c> otherwise</returns>
        public abstract bool IsValid(IIsValidFailure reason);

        #endregion
    }
}
