/*
 * Builds the four temperature channels for one board and defines a small LM75A board-temperature
 * model. Channel n (0–3) gets an MCP960XModel from the board's temperature chip n and base I2C
 * path, its own stream command and its own stop command, and all of these go into an
 * MCP960XViewModel. CDI_BoardTempModel stores a temperature as a number, exposes it as one-decimal
 * text, and forwards entry and exit calls to an optional I2C path.
 */
using I2CBoardApplication.ViewModels;
using ALLDAQ_DLL.Cards;
using ALLDAQ_DLL.WPF_Components.Models;
using I2CBoardApplication.Commands;

namespace I2CBoardApplication.Models
{
    public class ADQ_CDI_BB_TEMPModel
    {
        public ADQ_CDI_BB ADQ_CDI_BB { get; private set; }

        #region ViewModels
        public MCP960XViewModel MCP960X_0_ViewModel { get; }
        public MCP960XViewModel MCP960X_1_ViewModel { get; }
        public MCP960XViewModel MCP960X_2_ViewModel { get; }
        public MCP960XViewModel MCP960X_3_ViewModel { get; }

        #endregion
        public ADQ_CDI_BB_TEMPModel(MainModel mainModel, ADQ_CDI_BB aDQ_CDI_BB)
        {
            ADQ_CDI_BB = aDQ_CDI_BB;

            // Runs after the property is set, so ADQ_CDI_BB here resolves to the board just
            // stored. The index is used both to select the chip and as the channel number.
            var mCP960XModel_0 = new MCP960XModel(mainModel, ADQ_CDI_BB.TemperatureChip(0), 0, aDQ_CDI_BB.PathBaseBoard);
            var mCP960XModel_1 = new MCP960XModel(mainModel, ADQ_CDI_BB.TemperatureChip(1), 1, aDQ_CDI_BB.PathBaseBoard);
            var mCP960XModel_2 = new MCP960XModel(mainModel, ADQ_CDI_BB.TemperatureChip(2), 2, aDQ_CDI_BB.PathBaseBoard);
            var mCP960XModel_3 = new MCP960XModel(mainModel, ADQ_CDI_BB.TemperatureChip(3), 3, aDQ_CDI_BB.PathBaseBoard);

            var cDI_Temp_StreamCommand_0 = new CDI_Temp_StreamCommand(mainModel, mCP960XModel_0, aDQ_CDI_BB);
            var cDI_Temp_StreamCommand_1 = new CDI_Temp_StreamCommand(mainModel, mCP960XModel_1, aDQ_CDI_BB);
            var cDI_Temp_StreamCommand_2 = new CDI_Temp_StreamCommand(mainModel, mCP960XModel_2, aDQ_CDI_BB);
            var cDI_Temp_StreamCommand_3 = new CDI_Temp_StreamCommand(mainModel, mCP960XModel_3, aDQ_CDI_BB);

            // Each channel gets its own stop command, tied only to that channel's model.
            var cDI_Temp_StopStreamingCommand_0 = new CDI_Temp_StopStreamingCommand(mainModel, mCP960XModel_0);
            var cDI_Temp_StopStreamingCommand_1 = new CDI_Temp_StopStreamingCommand(mainModel, mCP960XModel_1);
            var cDI_Temp_StopStreamingCommand_2 = new CDI_Temp_StopStreamingCommand(mainModel, mCP960XModel_2);
            var cDI_Temp_StopStreamingCommand_3 = new CDI_Temp_StopStreamingCommand(mainModel, mCP960XModel_3);

            MCP960X_0_ViewModel = new MCP960XViewModel(mainModel, mCP960XModel_0, cDI_Temp_StreamCommand_0, cDI_Temp_StopStreamingCommand_0);
            MCP960X_1_ViewModel = new MCP960XViewModel(mainModel, mCP960XModel_1, cDI_Temp_StreamCommand_1, cDI_Temp_StopStreamingCommand_1);
            MCP960X_2_ViewModel = new MCP960XViewModel(mainModel, mCP960XModel_2, cDI_Temp_StreamCommand_2, cDI_Temp_StopStreamingCommand_2);
            MCP960X_3_ViewModel = new MCP960XViewModel(mainModel, mCP960XModel_3, cDI_Temp_StreamCommand_3, cDI_Temp_StopStreamingCommand_3);
        }
    }
    /// <summary>
    /// Wraps one LM75A chip and an optional I2C path, exposing the chip's temperature as bindable
    /// text.
    /// </summary>
    public class CDI_BoardTempModel : NotifyPropertyChanged
    {
        public ALLDAQ_DLL.Circuits.Chips.LM75A.LM75A ChipLM75A { get; private set; }

        /// <summary>
        /// Defaults to null; EnterPath and LeavePath dereference it directly, so they need a path
        /// to have been passed in.
        /// </summary>
        private ALLDAQ_DLL.Cards.Path.I2CPath i2cPath { get; set; }

        private double temp;
        private bool stream;

        /// <summary>
        /// A public, writable field set to 2000 ms; nothing in this class reads it.
        /// </summary>
        public int MILLISECONDS_IDLE_TIME = 2000;

        public CDI_BoardTempModel(ALLDAQ_DLL.Circuits.Chips.LM75A.LM75A chiplM75A, ALLDAQ_DLL.Cards.Path.I2CPath i2cPath = null)
        {
            ChipLM75A = chiplM75A;
            this.i2cPath = i2cPath;

            // Streaming starts enabled. The setter is private, and this is the only assignment in
            // the class.
            Stream = true;
        }

        public string Temp
        {
            // Formats with one decimal in the current culture, so 23.46 becomes "23.5".
            get => string.Format("{0:0.0}", temp);
            set
            {
                // On unparsable text, TryParse sets temp to 0, so "abc" reads back as "0.0", and
                // the change is still announced.
                double.TryParse(value, out temp);
                OnPropertyChanged(nameof(Temp));
            }
        }

        public bool Stream
        {
            get => stream;
            private set => stream = value;
        }

        public void EnterPath()
        {
            // Forwards to the path's Enter with no checks of its own.
            i2cPath.Enter();
        }
        public void LeavePath()
        {
            i2cPath.Leave();
        }
    }
}
