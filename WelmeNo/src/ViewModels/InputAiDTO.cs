using System.Collections.Generic;
using WelmeNo.Models;

namespace WelmeNo.ViewModels
{
    /// <summary>
    /// Carries the values of one analog input adjustment step between the caller and the input
    /// dialog, as public fields with no checks.
    /// </summary>
    public class InputAiDTO
    {
        //initial fields
        public AnalogModuleRange AnalogRange;
        public uint NumberOfChannels;
        public string ValueName;

        public uint DigitalValueOtherPoint;     // digital value of the other point
        public string ValueNameOtherPoint;      // name of the other point
        public double DefaultPhysicalValue;     // physical value of the current adjustment point
        public uint DefaultDigitalValue;        // digital value of the current adjustment point

        /// <summary>
        /// The Initial values hold the values the step started with, separate from the Default
        /// values.
        /// </summary>
        public double InitialPhysicalValue;     // physical value of the current adjustment point
        public uint InitialDigitalValue;        // digital value of the current adjustment point

        //updated fields
        public double UpdatedPhysicalValue;     // updated physical value of the current adjustment point
        /// <summary>
        /// The Updated values hold what the user entered for the current point; the caller must
        /// check IsCancelled before using them.
        /// </summary>
        public uint UpdatedDigitalValue;        // updated digital value of the current adjustment point
        /// <summary>
        /// CurrentStepNumber and NumberOfSteps let the dialog show progress, for example step 1 of
        /// 2.
        /// </summary>
        public int CurrentStepNumber;
        public int NumberOfSteps;
        public string AdjustmentPointName;

        /// <summary>
        /// Lists the channels the adjustment applies to; it is not set here and may be null.
        /// </summary>
        public List<uint> ChannelIndexes;
        public bool IsCancelled;
    }
}
