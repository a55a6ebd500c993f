/*
 * Base for every module on a board: it copies the general module info from the driver structure
 * and keeps the board and module indices that later driver calls need. It also carries an optional
 * interrupt description and two text properties. Both text properties raise change notifications
 * so views can show status and error messages.
 */
using GalaSoft.MvvmLight;
using static ALLDAQ_DLL.Devices.Boards.AdqDriver;
using WelmeNo.Utility;

namespace WelmeNo.Models
{
    public class Module : ObservableObject
    {
        /// <summary>
        /// Copied from the board at construction, so subclasses can call the driver without going
        /// through Board.
        /// </summary>
        protected readonly uint _boardIndex;
        protected readonly uint _moduleIndex;
        string _infoText;
        string _errorText;

        public string Description { get; set; } = string.Empty;
        public string ModuleName { get; } = string.Empty;

        public Module(Board board, uint moduleIndex,
            ref ADQGeneralModuleInfo moduleInfo)
        {
            Board = board;
            _boardIndex = board.BoardIndex;
            _moduleIndex = moduleIndex;
            ModuleType = moduleInfo.ModuleType;
            ClockType = moduleInfo.ClockType;
            Description = moduleInfo.ModuleDescription;
            IsIrqSource = moduleInfo.IsIRQSource;
            ClockBaseFrequencyHz = moduleInfo.ClockBaseFrequencyHz;
            ClockMinimumDivider = moduleInfo.ClockMinimumDivider;
            InternalDataBufferSizeValues = moduleInfo.InternalDataBufferSizeValues;
            // The display name is built only from the index, so index 2 gives "Module 2".
            ModuleName = $"Module {_moduleIndex}";
        }

        public Board Board { get; }
        public uint ModuleIndex
        {
            get { return _moduleIndex; }
        }
        public uint ModuleType { get; }
        public uint ClockType { get; }
        public double ClockBaseFrequencyHz { get; }
        public uint ClockMinimumDivider { get; }
        public uint InternalDataBufferSizeValues { get; }
        public bool IsIrqSource { get; }

        public void SetIrq(ref ADQIRQInfo irqInfo)
        {
            Irq = new Irq(this, ref irqInfo);
        }
        /// <summary>
        /// Stays null until SetIrq is called.
        /// </summary>
        public Irq Irq { get; private set; }

        public string InfoText
        {
            get { return _infoText; }
            set
            {
                _infoText = value;
                RaisePropertyChanged(() => InfoText);
            }
        }

        /// <summary>
        /// Formats the code as eight uppercase hex digits, so a code of 0x1A appears as
        /// "0x0000001A".
        /// </summary>
        protected void SetErrorText(string functionName, uint adqError)
        {
            ErrorText = $"API-function {functionName} returned Error code 0x{adqError:X8}";
        }

        public string ErrorText
        {
            get { return _errorText; }
            set
            {
                _errorText = value;
                RaisePropertyChanged(() => ErrorText);
            }
        }

    }

}
