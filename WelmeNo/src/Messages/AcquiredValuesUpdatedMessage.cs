using WelmeNo.Models;

namespace WelmeNo.Messages
{
    /// <summary>
    /// Sent when the measured values of one adjustment point changed.
    /// </summary>
    public class AcquiredValuesUpdatedMessage
    {
        public AcquiredValuesUpdatedMessage(AcquiredValuesDTO acquiredValues)
        {
            AcquiredValues = acquiredValues;
        }

        public AcquiredValuesDTO AcquiredValues { get; }
    }
}
