/*
 * Binding model for an ADQ_UCM_X board's five PCA9698 ports. The constructor creates one byte view
 * model per port, each paired with its own set command for that port and with one get command
 * shared by all five. It then adjusts ports zero and four according to the board version. The two
 * output-structure properties raise change notifications, and both start as OpenDrain.
 */
using System.Windows.Input;

using ALLDAQ_DLL.Circuits.Chips.PCA9698;
using ALLDAQ_DLL.WPF_Components.Models;
using ALLDAQ_DLL.WPF_Components.ViewModels;
using ALLDAQ_DLL.Cards;

using I2CBoardApplication.Commands;

namespace I2CBoardApplication.Models
{
    public class ADQ_UCM_X_Model : NotifyPropertyChanged
    {
        /// <summary>
        /// Set only in the constructor; the commands receive this model and can reach the board
        /// through this property.
        /// </summary>
        public ADQ_UCM_X ADQ_UCM_X { get; private set; }

        public PCA9698.OutStructureConfig PortZeroOutStructureConfig { get => portZeroOutStructureConfig; set { portZeroOutStructureConfig = value; OnPropertyChanged("PortZeroOutStructureConfig"); } }
        private PCA9698.OutStructureConfig portZeroOutStructureConfig = PCA9698.OutStructureConfig.OpenDrain;

        public PCA9698.OutStructureConfig PortFourOutStructureConfig { get => portFourOutStructureConfig; set { portFourOutStructureConfig = value; OnPropertyChanged("PortFourOutStructureConfig"); } }
        private PCA9698.OutStructureConfig portFourOutStructureConfig = PCA9698.OutStructureConfig.OpenDrain;

        public ADQ_UCM_X_Model(MainModel mainModel, ADQ_UCM_X aDQ_UCM_X)
        {
            ADQ_UCM_X = aDQ_UCM_X;

            // One get command instance is handed to every port, while the set command variable is
            // reassigned for each port. Each ByteViewModel keeps the instance it was given, so
            // reassigning the local does not affect ports built earlier.
            ICommand setCommand;
            ICommand getCommand;

            getCommand = new ADQ_UCM_X_GetPortsCommand(mainModel, this);
            setCommand = new ADQ_UCM_X_SetPortCommand(mainModel, this, PCA9698.Port.Zero);
            PortZeroByteViewModel = new ByteViewModel(new ADQ_UCM_X_ByteModel(PCA9698.Port.Zero), setCommand, getCommand);

            setCommand = new ADQ_UCM_X_SetPortCommand(mainModel, this, PCA9698.Port.One);
            PortOneByteViewModel = new ByteViewModel(new ADQ_UCM_X_ByteModel(PCA9698.Port.One), setCommand, getCommand);

            setCommand = new ADQ_UCM_X_SetPortCommand(mainModel, this, PCA9698.Port.Two);
            PortTwoByteViewModel = new ByteViewModel(new ADQ_UCM_X_ByteModel(PCA9698.Port.Two), setCommand, getCommand);

            setCommand = new ADQ_UCM_X_SetPortCommand(mainModel, this, PCA9698.Port.Three);
            PortThreeByteViewModel = new ByteViewModel(new ADQ_UCM_X_ByteModel(PCA9698.Port.Three), setCommand, getCommand);

            setCommand = new ADQ_UCM_X_SetPortCommand(mainModel, this, PCA9698.Port.Four);
            PortFourByteViewModel = new ByteViewModel(new ADQ_UCM_X_ByteModel(PCA9698.Port.Four), setCommand, getCommand);

            // For AdqUCM5, ports zero and four get a Get button and are disabled for editing.
            // AdqUCMX, and any version without a case, leaves all five ports as their byte models
            // were created.
            switch (aDQ_UCM_X.Version)
            {
                case ADQ_UCM_X.AdqUCMXBoardVersion.AdqUCMX:
                    break;
                case ADQ_UCM_X.AdqUCMXBoardVersion.AdqUCM5:
                    PortZeroByteViewModel.ByteModel.ShowGetButton = true;
                    PortZeroByteViewModel.ByteModel.IsEnabled = false;
                    PortFourByteViewModel.ByteModel.ShowGetButton = true;
                    PortFourByteViewModel.ByteModel.IsEnabled = false;
                    break;
            }
        }

        public ByteViewModel PortZeroByteViewModel { get; }
        public ByteViewModel PortOneByteViewModel { get; }
        public ByteViewModel PortTwoByteViewModel { get; }
        public ByteViewModel PortThreeByteViewModel { get; }
        public ByteViewModel PortFourByteViewModel { get; }
    }
}
