using System;
using PRINOLOR.Utilities;

namespace PRINOLOR.xAP.Framework.Message
{
    /// <summary>
    /// An xAP address: <c>vendor.device.instance</c>, where the instance may have more <c>.</c> levels,
    /// optionally followed by <c>:sub.address</c>
    /// </summary>
    /// <remarks>
    /// An element of <c>*</c> matches exactly one element; an element of <c>&gt;</c> matches that element
    /// and all that follow.
    /// </remarks>
    [Serializable]
    public class xAPAddressBase
        : xAPPairValue
    {
        #region Private Consts

        // an element is a name or the * wildcard; > may end the address or its sub-address
        private const string ELEMENT = @"([A-Za-z0-9_-]+|\*)";
        private static readonly string sm_address_pattern = String.Format(
            @"({0}\.)*>|{0}\.{0}\.{0}(\.{0})*(:(({0}\.)*>|{0}(\.{0})*))?", ELEMENT);

        #endregion

        #region Constructors

        public xAPAddressBase()
        {
            ;
        }

        public xAPAddressBase(xAPAddressBase rhs)
            : base(rhs.Value)
        {
            ;
        }

        public xAPAddressBase(string address)
            : base(address)
        {
            ;
        }

        public xAPAddressBase(string vendor, string device, string instance)
        {
            SetAddress(vendor, device, instance);
        }

        #endregion

        #region Properties

        public string Vendor
        {
            get { return GetElement(0); }
            set { SetAddress(value, Device, Instance); }
        }

        public string Device
        {
            get { return GetElement(1); }
            set { SetAddress(Vendor, value, Instance); }
        }

        public string Instance
        {
            get { return GetElement(2); }
            set { SetAddress(Vendor, Device, value); }
        }

        /// <summary>
        /// Whether a <c>:sub.address</c> follows the instance
        /// </summary>
        public bool HasSubaddress
        {
            get { return Value.IndexOf(':') >= 0; }
        }

        #endregion

        #region Public Interface

        /// <summary>
        /// Whether the two addresses match, with wildcards in either of them
        /// </summary>
        public bool CompareAddressTo(xAPAddressBase rhs)
        {
            // the ':' before a sub-address stands as an element of its own
            string[] lhs_elements = Value.Replace(":", ".:.").Split('.');
            string[] rhs_elements = rhs.Value.Replace(":", ".:.").Split('.');

            for (int i = 0; i < lhs_elements.Length || i < rhs_elements.Length; i++)
            {
                if ((i < lhs_elements.Length && lhs_elements[i] == ">") || (i < rhs_elements.Length && rhs_elements[i] == ">"))
                    return true;

                if (i >= lhs_elements.Length || i >= rhs_elements.Length)
                    return false;

                if (lhs_elements[i] != "*" && rhs_elements[i] != "*" && String.Compare(lhs_elements[i], rhs_elements[i], true) != 0)
                    return false;
            }

            return true;
        }

        #endregion

        #region Protected Helpers

        /// <summary>
        /// Throws an xAPException if the address is not valid
        /// </summary>
        protected void ValidateValue()
        {
            if (!IsValid(xAPSettings.sm_validity_failure))
                throw new xAPException(xAPSettings.sm_validity_failure.GetReason("Invalid xAP address"));
        }

        #endregion

        #region Private Helpers

        private string GetElement(int index)
        {
            string address = (Value == null) ? String.Empty : Value.Split(':')[0];
            string[] elements = address.Split(new char[] { '.' }, 3);
            return (index < elements.Length) ? elements[index] : String.Empty;
        }

        private void SetAddress(string vendor, string device, string instance)
        {
            int sub = (Value == null) ? -1 : Value.IndexOf(':');
            Value = String.Format("{0}.{1}.{2}{3}", vendor, device, instance, (sub < 0) ? String.Empty : Value.Substring(sub));
        }

        #endregion

        #region IIsValid Members

        public override bool IsValid(IIsValidFailure reason)
        {
            return IsValidMatch(reason, sm_address_pattern, "vendor.device.instance, then maybe :sub.address");
        }

        #endregion
    }
}
