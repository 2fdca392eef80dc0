/*
 * Exception that only wraps an inner exception, passing no message of its own to the base class.
 */
using System;

namespace SysaVo.WebForms.Internal {
  public class FileOutputHandlerException : Exception {
    public FileOutputHandlerException(Exception innerException) : base(null, innerException) {}
  }
}
