using System;

namespace AIReadBuffer.Utility
{
    /// <summary>
    /// Provides the data for an InfoTextChanged event.
    /// </summary>
    public class InfoTextChangedEventArgs : EventArgs
    {
        /// <summary>
        /// Holds the message text at the time the event was raised.
        /// </summary>
        public string InfoText { get; set; }
    }
}
