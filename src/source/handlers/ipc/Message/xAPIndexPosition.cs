using System;
using PRINOLOR.Utilities;

namespace PRINOLOR.xAP.Framework.Message
{
    /// <summary>
    /// The IndexPosition is a &quot;percent&quot; value that represents an image slice from top to bottom
    /// </summary>
    /// <remarks>
    /// The index position is represented as a percentage and can be relative or absolute. Relative values
    /// either start with a leading &quot;<c>+</c>&quot; or a leading &quot;<c>-</c>&quot;. This text must
    /// be in one of the following formats
    /// <list type="">
    /// <item>
    ///  <description>xxx</description>
    /// </item>
    /// <item>
    ///  <description>+xxx</description>
    /// </item>
    /// <item>
    ///  <description>-xxx</description>
    /// </item>
    /// </list>
    /// </remarks>
    public class xAPIndexPosition
        : xAPASCIIValue
    {
        #region RELATIVE_POSITION enum

        public enum RELATIVE_POSITION
        {
            ABSOLUTE,
            POSITIVE,
            NEGATIVE
        };

        #endregion

        #region Public Statics

        public static readonly string BASE_LEVEL = "0";

        #endregion

        #region Constructors

        /// <summary>
        /// Default constructor
        /// </summary>
        public xAPIndexPosition()
        {
            Value = BASE_LEVEL;
        }

        /// <summary>
        /// Construct a xAPIndexPosition with the specified formatted value
        /// </summary>
        /// <param name="formatted_value">The value used to set the internal text value.</param>
        /// <exception cref="System.FormatException">If the format of <c>formatted_value</c> cannot be parsed.</exception>
        /// <exception cref="System.ArgumentNullException"><c>null</c> argument for <c>formatted_value</c>.</exception>
        /// <remarks>
        /// This constructor sets the value directly rather than the individual properties, this makes this consructor much 
        /// faster because the internal string representation doesn't need to be re-formatted
        /// </remarks>
        public xAPIndexPosition(string formatted_value)
        {
            if (formatted_value == null)
                throw new ArgumentNullException("formatted_value");

            if (formatted_value.Length < 1)
                throw new System.FormatException("The index position value is incorrectly formatted");

            Value = formatted_value;

            if (!IsValid(xAPSettings.sm_validity_failure))
                throw new FormatException("xAPIndexPosition is incorrectly formatted: " + xAPSettings.sm_validity_failure.GetReason());
        }

        /// <summary>
        /// Constructor based on an absolute position
        /// </summary>
        /// <param name="index"></param>
        public xAPIndexPosition(int index)
        {
            if (index < 0)
                Format(RELATIVE_POSITION.NEGATIVE, index);
            else
                Format(RELATIVE_POSITION.ABSOLUTE, index);
        }

        /// <summary>
        /// Construct with the specified RELATIVE_POSITION type, and the value
        /// </summary>
        /// <param name="relative"></param>
        /// <param name="index"></param>
        public xAPIndexPosition(RELATIVE_POSITION relative, int index)
        {
            if (index < 0 && relative != RELATIVE_POSITION.NEGATIVE)
                throw new FormatException("Can only set a negative relative position for a negative index position");

            Format(relative, index);
        }

        #endregion

        #region Public Attributes

        /// <summary>
        /// Retrieve the relative position based on the value supplied in the value text
        /// </summary>
        /// <exception cref="FormatException">Invalid formatting.</exception>
        public RELATIVE_POSITION Relative
        {
            get
            {
                if (Value[0] == '+')
                    return RELATIVE_POSITION.POSITIVE;
                else if (Value[0] == '-')
                    return RELATIVE_POSITION.NEGATIVE;
                else if (Char.IsDigit(Value[0]))
                    return RELATIVE_POSITION.ABSOLUTE;

                throw new System.FormatException("Index position is incorrectly formatted");
            }
            set
            {
                Format(value, Index);
            }
        }

        /// <summary>
        /// Retrieve the index position value from the string value
        /// </summary>
        /// <remarks>
        /// The returned value never includes the relative sign; use <see cref="Relative"/>
        /// to determine whether the value is absolute or relative.
        /// </remarks>
        public int Index
        {
            get
            {
                int start = 0;

                if (Relative != RELATIVE_POSITION.ABSOLUTE)
                    start++;

                string value = Value.Substring(start);

                int index = Convert.ToInt32(value);

                if (index < 0)
                    throw new ArgumentOutOfRangeException("Index", index, "Index position must be >= 0");

                return index;
            }
            set
            {
                if (value < 0)
                    Format(RELATIVE_POSITION.NEGATIVE, value);
                else
                    Format(Relative, value);
            }
        }

        /// <summary>
        /// Return &quot;+&quot; / &quot;-&quot; for a relative position, or an empty string for an absolute position
        /// </summary>
        /// <remarks>
        /// This method is particularly useful for displaying the relative position
        /// without requiring you to use the RELATIVE_POSITION enum and a switch statement
        /// </remarks>
        public string RelativePositionText
        {
            get
            {
                if (Relative != RELATIVE_POSITION.ABSOLUTE)
                    return RelativePositionCharacter(Relative).ToString();
                else
                    return String.Empty;
            }
        }

        /// <summary>
        /// Represents whether the position is relative
        /// </summary>
        /// <returns><c>True</c> if the position is relative; <c>false</c> otherwise</returns>
        public bool IsRelative
        {
            get
            {
                return (this.Relative != RELATIVE_POSITION.ABSOLUTE);
            }
        }

        /// <summary>
        /// Represents whether the position is absolute
        /// </summary>
        /// <returns><c>True</c> if the position is absolute; <c>false</c> otherwise</returns>
        public bool IsAbsolute
        {
            get
            {
                return (this.Relative == RELATIVE_POSITION.ABSOLUTE);
            }
        }

        #endregion

        #region Private Methods

        private char RelativePositionCharacter(RELATIVE_POSITION posn)
        {
            switch (posn)
            {
                case RELATIVE_POSITION.NEGATIVE:
                    return '-';
                case RELATIVE_POSITION.POSITIVE:
                    return '+';
                default:
                    throw new System.FormatException("Cannot convert RELATIVE_POSITION.ABSOLUTE to a unique character");
            }
        }

        /// <summary>
        /// Format the xAPIndexPosition and save this as this <c>PlacementElement</c>s value
        /// </summary>
        /// <param name="relative">The relative position of the index position (absolute or relative (positive or negative)).</param>
        /// <param name="percentage">The positional percentage value.</param>
        private void Format(RELATIVE_POSITION relative, int percentage)
        {
            if (relative == RELATIVE_POSITION.ABSOLUTE)
                Value = String.Format("{0}", percentage.ToString());
            else
            {
                int magnitude = (percentage < 0) ? -percentage : percentage;
                Value = String.Format("{0}{1}", RelativePositionCharacter(relative), magnitude.ToString());
            }
        }

        #endregion  

        #region Public Methods

        public override bool IsValid(IIsValidFailure reason)
        {
            if (!base.IsValid(reason))
                return false;

            if (Value.Length < 1)
            {
                if (reason != null)
                    reason.SetReason("xAPIndexPosition is an incorrect length. Should be a minimum of 1 characters and a maximum of 3 characters.");

                return false;
            }

            try
            {
                // See if we can read the relative, and the index value
                RELATIVE_POSITION dummy = Relative;
                int value = this.Index;
            }
            catch (Exception exc)
            {
                if (reason != null)
                    reason.SetReason(exc);

                return false;
            }

            return true;
        }

        #endregion
    }
}
