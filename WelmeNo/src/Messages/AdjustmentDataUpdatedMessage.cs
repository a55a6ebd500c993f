using WelmeNo.Models;
using WelmeNo.Utility;

namespace WelmeNo.Messages
{
    /// <summary>
    /// Sent when the adjustment values of one type changed for the shown module, channel and range.
    /// </summary>
    public class AdjustmentDataUpdatedMessage
    {
        public AdjustmentDataUpdatedMessage(AdjustmentIoData adjustmentIoData, AdjustmentValueType adjValueType)
        {
            AdjustmentIoData = adjustmentIoData;
            AdjValueType = adjValueType;
        }

        public AdjustmentIoData AdjustmentIoData { get; }
        public AdjustmentValueType AdjValueType { get; }
    }
}
