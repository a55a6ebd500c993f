using System;

namespace INSTRUMENTS
{
  public class VisaException : Exception
  {
    private string message = "";

    /// <summary>
    /// Message is the stored field and a newline, when it has any, then the text passed to the
    /// constructor.
    /// </summary>
    public override string Message
    {
      get
      {
        return string.IsNullOrEmpty(message) ? base.Message : message + "\n" + base.Message;
      }
    }
    public EXCEPTION_TYPE ExceptionType { get; private set; }

    internal VisaException(string message) : base(message)
    {
      // Without a category the caller cannot tell whether a retry is worthwhile.
      ExceptionType = EXCEPTION_TYPE.NOT_SET;

    }

    internal VisaException(string message, Exception innerException, EXCEPTION_TYPE exceptionType) : base(message, innerException)
    {
      ExceptionType = exceptionType;
    }

  }

  public enum EXCEPTION_TYPE { NOT_SET, WARNING, RETRY, ERROR, FATAL };

}
