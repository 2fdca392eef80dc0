using System;

namespace SysaVo.WebForms.Internal
{
    /// <summary>
    /// Provides an exception class for the PSS feature.
    /// </summary>
    public sealed class PssException : Exception
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="T:PssException" /> class.
        /// </summary>
        /// <param name="message">The detailed message for the exception.</param>
        /// <param name="innerException">The exception that is the cause of the current exception. If the innerException parameter is not a null reference (<b>Nothing</b> in Visual Basic), the current exception is raised in a catch block that handles the inner exception.</param>
        public PssException(string message, Exception innerException)
            : base(message, innerException)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="T:PssException" /> class.
        /// </summary>
        /// <param name="message">The detailed message for the exception.</param>
        public PssException(string message)
            : base(message)
        {
        }
    }
}
