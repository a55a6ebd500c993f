/*
 * Builds the digital-port view models for one board: four devices under test (DUT0–DUT3) for each
 * of the DI, DO and DIO port types, twelve in all. Each ByteExtViewModel wraps a ByteExtModel
 * carrying a label and port type, plus up to three commands in its second, third and fourth
 * constructor arguments. DI ports get only the read command, DO ports also get a write command,
 * and DIO ports add a configuration command as well. Read and write commands receive this same
 * model instance, while the configuration commands do not. The model also keeps a selected audio
 * port that notifies bindings when it changes.
 */
using ALLDAQ_DLL.Cards;
using ALLDAQ_DLL.Cards.Constants;
using ALLDAQ_DLL.WPF_Components.Models;
using ALLDAQ_DLL.WPF_Components.ViewModels;
using I2CBoardApplication.Commands;
namespace I2CBoardApplication.Models
{
    /// <summary>
    /// Raises property-change notifications through its NotifyPropertyChanged base; only
    /// SelectedAudioPort uses them, because the port view models never change after construction.
    /// </summary>
    public class ADQ_CDI_BB_DigitalPortsModel : NotifyPropertyChanged
    {
        /// <summary>
        /// Every command gets the same mainModel and board, and the commands differ only in port
        /// type and DUT value. The commands receive this instance while later properties are still
        /// unassigned.
        /// </summary>
        public ADQ_CDI_BB_DigitalPortsModel(MainModel mainModel, ADQ_CDI_BB aDQ_CDI_BB)
        {
            ADQ_CDI_BB = aDQ_CDI_BB;

            // DI

            DIDut0ByteExtViewModel = new ByteExtViewModel(new ByteExtModel("DI Dut 0", GlobalEnums.DigitalPortType.DI), null, new ADQ_CDI_BB_GetDigitalPortsCommand(mainModel, aDQ_CDI_BB, this, GlobalEnums.DigitalPortType.DI, ADQ_CDI_BB.DUT.DUT0), null);
            // DI lines pass null for the write and configuration slots, so these view models are
            // wired only for reading. The four lines differ only in label and DUT value.
            DIDut1ByteExtViewModel = new ByteExtViewModel(new ByteExtModel("DI Dut 1", GlobalEnums.DigitalPortType.DI), null, new ADQ_CDI_BB_GetDigitalPortsCommand(mainModel, aDQ_CDI_BB, this, GlobalEnums.DigitalPortType.DI, ADQ_CDI_BB.DUT.DUT1), null);
            DIDut2ByteExtViewModel = new ByteExtViewModel(new ByteExtModel("DI Dut 2", GlobalEnums.DigitalPortType.DI), null, new ADQ_CDI_BB_GetDigitalPortsCommand(mainModel, aDQ_CDI_BB, this, GlobalEnums.DigitalPortType.DI, ADQ_CDI_BB.DUT.DUT2), null);
            DIDut3ByteExtViewModel = new ByteExtViewModel(new ByteExtModel("DI Dut 3", GlobalEnums.DigitalPortType.DI), null, new ADQ_CDI_BB_GetDigitalPortsCommand(mainModel, aDQ_CDI_BB, this, GlobalEnums.DigitalPortType.DI, ADQ_CDI_BB.DUT.DUT3), null);

            // DO
            DODut0ByteExtViewModel = new ByteExtViewModel(new ByteExtModel("DO Dut 0", GlobalEnums.DigitalPortType.DO), new ADQ_CDI_BB_SetDigitalPortCommand(mainModel, aDQ_CDI_BB, this, GlobalEnums.DigitalPortType.DO, ADQ_CDI_BB.DUT.DUT0), new ADQ_CDI_BB_GetDigitalPortsCommand(mainModel, aDQ_CDI_BB, this, GlobalEnums.DigitalPortType.DO, ADQ_CDI_BB.DUT.DUT0), null);
            // DO lines fill the write and read slots but leave the configuration slot null.
            DODut1ByteExtViewModel = new ByteExtViewModel(new ByteExtModel("DO Dut 1", GlobalEnums.DigitalPortType.DO), new ADQ_CDI_BB_SetDigitalPortCommand(mainModel, aDQ_CDI_BB, this, GlobalEnums.DigitalPortType.DO, ADQ_CDI_BB.DUT.DUT1), new ADQ_CDI_BB_GetDigitalPortsCommand(mainModel, aDQ_CDI_BB, this, GlobalEnums.DigitalPortType.DO, ADQ_CDI_BB.DUT.DUT1), null);
            DODut2ByteExtViewModel = new ByteExtViewModel(new ByteExtModel("DO Dut 2", GlobalEnums.DigitalPortType.DO), new ADQ_CDI_BB_SetDigitalPortCommand(mainModel, aDQ_CDI_BB, this, GlobalEnums.DigitalPortType.DO, ADQ_CDI_BB.DUT.DUT2), new ADQ_CDI_BB_GetDigitalPortsCommand(mainModel, aDQ_CDI_BB, this, GlobalEnums.DigitalPortType.DO, ADQ_CDI_BB.DUT.DUT2), null);
            DODut3ByteExtViewModel = new ByteExtViewModel(new ByteExtModel("DO Dut 3", GlobalEnums.DigitalPortType.DO), new ADQ_CDI_BB_SetDigitalPortCommand(mainModel, aDQ_CDI_BB, this, GlobalEnums.DigitalPortType.DO, ADQ_CDI_BB.DUT.DUT3), new ADQ_CDI_BB_GetDigitalPortsCommand(mainModel, aDQ_CDI_BB, this, GlobalEnums.DigitalPortType.DO, ADQ_CDI_BB.DUT.DUT3), null);

            // DIO
            DIODut0ByteExtViewModel = new ByteExtViewModel(new ByteExtModel("DIO Dut 0", GlobalEnums.DigitalPortType.DIO), new ADQ_CDI_BB_SetDigitalPortCommand(mainModel, aDQ_CDI_BB, this, GlobalEnums.DigitalPortType.DIO, ADQ_CDI_BB.DUT.DUT0), new ADQ_CDI_BB_GetDigitalPortsCommand(mainModel, aDQ_CDI_BB, this, GlobalEnums.DigitalPortType.DIO, ADQ_CDI_BB.DUT.DUT0), new ADQ_CDI_BB_SetDigitalPortsConfigCommand(mainModel, aDQ_CDI_BB, GlobalEnums.DigitalPortType.DIO, ADQ_CDI_BB.DUT.DUT0));
            // DIO lines fill all three command slots, and only these use
            // ADQ_CDI_BB_SetDigitalPortsConfigCommand, which takes no reference to this model.
            DIODut1ByteExtViewModel = new ByteExtViewModel(new ByteExtModel("DIO Dut 1", GlobalEnums.DigitalPortType.DIO), new ADQ_CDI_BB_SetDigitalPortCommand(mainModel, aDQ_CDI_BB, this, GlobalEnums.DigitalPortType.DIO, ADQ_CDI_BB.DUT.DUT1), new ADQ_CDI_BB_GetDigitalPortsCommand(mainModel, aDQ_CDI_BB, this, GlobalEnums.DigitalPortType.DIO, ADQ_CDI_BB.DUT.DUT1), new ADQ_CDI_BB_SetDigitalPortsConfigCommand(mainModel, aDQ_CDI_BB, GlobalEnums.DigitalPortType.DIO, ADQ_CDI_BB.DUT.DUT1));
            DIODut2ByteExtViewModel = new ByteExtViewModel(new ByteExtModel("DIO Dut 2", GlobalEnums.DigitalPortType.DIO), new ADQ_CDI_BB_SetDigitalPortCommand(mainModel, aDQ_CDI_BB, this, GlobalEnums.DigitalPortType.DIO, ADQ_CDI_BB.DUT.DUT2), new ADQ_CDI_BB_GetDigitalPortsCommand(mainModel, aDQ_CDI_BB, this, GlobalEnums.DigitalPortType.DIO, ADQ_CDI_BB.DUT.DUT2), new ADQ_CDI_BB_SetDigitalPortsConfigCommand(mainModel, aDQ_CDI_BB, GlobalEnums.DigitalPortType.DIO, ADQ_CDI_BB.DUT.DUT2));
            DIODut3ByteExtViewModel = new ByteExtViewModel(new ByteExtModel("DIO Dut 3", GlobalEnums.DigitalPortType.DIO), new ADQ_CDI_BB_SetDigitalPortCommand(mainModel, aDQ_CDI_BB, this, GlobalEnums.DigitalPortType.DIO, ADQ_CDI_BB.DUT.DUT3), new ADQ_CDI_BB_GetDigitalPortsCommand(mainModel, aDQ_CDI_BB, this, GlobalEnums.DigitalPortType.DIO, ADQ_CDI_BB.DUT.DUT3), new ADQ_CDI_BB_SetDigitalPortsConfigCommand(mainModel, aDQ_CDI_BB, GlobalEnums.DigitalPortType.DIO, ADQ_CDI_BB.DUT.DUT3));

        }


        /// <summary>
        /// Assigned only in the constructor, because the setter is private.
        /// </summary>
        public ADQ_CDI_BB ADQ_CDI_BB { get; private set; }

        /// <summary>
        /// Get-only, so each view model is fixed once the constructor has run.
        /// </summary>
        public ByteExtViewModel DIDut0ByteExtViewModel { get; }
        public ByteExtViewModel DIDut1ByteExtViewModel { get; }
        public ByteExtViewModel DIDut2ByteExtViewModel { get; }
        public ByteExtViewModel DIDut3ByteExtViewModel { get; }

        public ByteExtViewModel DODut0ByteExtViewModel { get; }
        public ByteExtViewModel DODut1ByteExtViewModel { get; }
        public ByteExtViewModel DODut2ByteExtViewModel { get; }
        public ByteExtViewModel DODut3ByteExtViewModel { get; }

        public ByteExtViewModel DIODut0ByteExtViewModel { get; }
        public ByteExtViewModel DIODut1ByteExtViewModel { get; }
        public ByteExtViewModel DIODut2ByteExtViewModel { get; }
        public ByteExtViewModel DIODut3ByteExtViewModel { get; }

        

        /// <summary>
        /// DuT0–DuT3 take the values 0–3 in DUT order, and OFF is uint.MaxValue, well outside that
        /// range.
        /// </summary>
        public enum AudioPort : uint
        {
            DuT0 = 0x00,
            DuT1 = 0x01,
            DuT2 = 0x02,
            DuT3 = 0x03,
            OFF = 0XFFFFFFFF
        }

        /// <summary>
        /// A new instance starts at DuT0, because the enum default is 0.
        /// </summary>
        private AudioPort selectedAudioPort;
        public AudioPort SelectedAudioPort
        {
            get => selectedAudioPort;
            // Raises the notification on every assignment, even when the value is unchanged.
            set
            {
                selectedAudioPort = value;
                OnPropertyChanged(nameof(SelectedAudioPort));
            }
        }
    }
}
