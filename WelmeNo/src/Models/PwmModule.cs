/*
 * PWM module that copies its base frequency and minimum divider from the driver's PWM info and
 * asks the driver for the maximum frequency while being constructed.
 */
using static ALLDAQ_DLL.Devices.Boards.AdqDriver;

namespace WelmeNo.Models
{
    public class PwmModule : Module
    {
        public PwmModule(Board board, uint moduleIndex, ref ADQGeneralModuleInfo moduleInfo, ref ADQPWMModuleInfo pwmModuleInfo) :
            base(board, moduleIndex, ref moduleInfo)
        {
            BaseFrequencyHz = pwmModuleInfo.BaseFrequencyHz;
            MinimumDivider = pwmModuleInfo.MinimumDivider;

            // The base constructor has already run here, so the board and module indexes from the
            // base class are available for the driver call.
            GetMaxFrequency();
        }

        public double BaseFrequencyHz { get; }

        public uint MinimumDivider { get; }

        public double MaxFrequency
        {
            get;
            private set;
        }

        private void GetMaxFrequency()
        {
            // A nonzero driver result leaves MaxFrequency at 0.
            if (adqPWMGetMaximumFrequency(_boardIndex, _moduleIndex, out double maxFrequency) == 0)
            {
                MaxFrequency = maxFrequency;
            }
        }
    }
}
