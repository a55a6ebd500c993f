using System;

namespace INSTRUMENTS
{
    public enum EXCEPTION_TYPE { NOT_SET, WARNING, RETRY, ERROR, FATAL }

    public class VisaException : Exception
    {
        public override string Message
        {
            get
            {
                // Every read gives the same text: the field's content and a newline, when it has
                // any, and base.Message.
                return string.IsNullOrEmpty(message) ? base.Message : message + "\n" + base.Message;
            }
        }

        public EXCEPTION_TYPE ExceptionType { get; private set; }
        private string message = "";

        /// <summary>
        /// Exceptions built from a message alone carry type NOT_SET.
        /// </summary>
        internal VisaException(string message) : base(message)
        {
            this.ExceptionType = EXCEPTION_TYPE.NOT_SET;
        }

        internal VisaException(string message, Exception innerException, EXCEPTION_TYPE exceptionType) : base(message, innerException)
        {
            this.ExceptionType = exceptionType;
        }
    }
}
