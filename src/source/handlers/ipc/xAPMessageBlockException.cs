using System;
using PRINOLOR.xAP.Framework.Message;

namespace PRINOLOR.xAP.Framework
{
    /// <summary>
    /// Exception related to block processing
    /// </summary>
    public class xAPMessageBlockException
        : xAPException
    {
        private xAPMessageBlock m_block;

        /// <summary>
        /// The block must be non-null and pass IsValid, so Block is never null on this type.
        /// </summary>
        public xAPMessageBlockException(string text, xAPMessageBlock block)
            : base(text)
        {
            if (block == null)
                throw new ArgumentNullException("block");

            if (!block.IsValid())
                throw new ArgumentException("Invalid message block", "block");

            m_block = block;
        }

        public xAPMessageBlock Block
        {
            get
            {
                return m_block;
            }
        }
    }

    /// <summary>
    /// Derives from FormatException, not xAPException, so handlers catching xAPException do not
    /// receive it.
    /// </summary>
    public class xAPMessageBlockFormatException
        : FormatException
    {
        /// <summary>
        /// expected_block is appended to this prefix, so "X" gives "Block is not formatted for X".
        /// </summary>
        private static readonly string sm_error = "Block is not formatted for ";

        private xAPMessageBlock m_block;

        /// <summary>
        /// Constructor a new MessageBlockFormatException
        /// </summary>
        /// <param name="expected_block">A string representing the xAPMessageBlock that was being handled.
        /// This text will be appended to the 'error preamble'</param>
        public xAPMessageBlockFormatException(string expected_block)
            : base(sm_error + expected_block)
        {
            // This form holds no block, so Block returns null.
            ;
        }

        /// <summary>
        /// Constructor a new MessageBlockFormatException
        /// </summary>
        /// <param name="expected_block">A string representing the xAPMessageBlock that was being handled.
        /// This text will be appended to the 'error preamble'</param>
        /// <param name="block">The xAPMessageBlock being processed</param>
        public xAPMessageBlockFormatException(string expected_block, xAPMessageBlock block)
            : base(sm_error + expected_block)
        {
            // A null or invalid block raises ArgumentException here, so the caller gets that
            // instead of this exception.
            if (block == null)
                throw new ArgumentNullException("block");

            if (!block.IsValid())
                throw new ArgumentException("Invalid message block", "block");

            m_block = block;
        }

        /// <summary>
        /// Constructor a new MessageBlockFormatException
        /// </summary>
        /// <param name="expected_block">A string representing the xAPMessageBlock that was being handled.
        /// This text will be appended to the 'error preamble'</param>
        /// <param name="block">The block being created</param>
        /// <param name="exc">The underlying exception that caused the exc</param>
        public xAPMessageBlockFormatException(string expected_block, xAPMessageBlock block, Exception exc)
            : base(sm_error + expected_block, exc)
        {
            // Same block checks as above; exc is kept as the inner exception.
            if (block == null)
                throw new ArgumentNullException("block");

            if (!block.IsValid())
                throw new ArgumentException("Invalid message block", "block");

            m_block = block;
        }

        public xAPMessageBlock Block
        {
            get
            {
                return m_block;
            }
        }
    }
}
