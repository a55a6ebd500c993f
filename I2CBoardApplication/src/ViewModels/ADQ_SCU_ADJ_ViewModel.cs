/*
 * Backs the ADQ_SCU_ADJ card screen. It holds a model built from the card and MainModel, an
 * open-signature command, and set commands for voltage, polarity and sink. A voltage-data read
 * runs once at construction.
 */
using ALLDAQ_DLL.Cards;
using ALLDAQ_DLL.WPF_Components.Models;
using I2CBoardApplication.Commands.ADQ_SCU_ADJ_Commands;
using I2CBoardApplication.Models;
using System.Windows.Input;

namespace I2CBoardApplication.ViewModels
{
    public class ADQ_SCU_ADJ_ViewModel
    {
        public ADQ_SCU_ADJ_Model ADQ_SCU_ADJ_Model { get; private set; }

        public ICommand OpenSignatureCommand { get; }
        public ICommand SetVoltageCommand { get; }
        public ICommand SetPolarityCommand { get; }
        public ICommand SetSinkCommand { get; }
        public ICommand GetVoltageDataCommand { get; }

        public ADQ_SCU_ADJ_ViewModel(MainModel mainModel, ADQ_SCU_ADJ aDQ_SCU_ADJ)
        {
            // The argument order here is card first, then MainModel, which is the reverse of the
            // commands below.
            ADQ_SCU_ADJ_Model = new ADQ_SCU_ADJ_Model(aDQ_SCU_ADJ, mainModel);

            OpenSignatureCommand = new ADQ_SCU_ADJ_OpenSignatureCommand(mainModel, aDQ_SCU_ADJ);
            SetVoltageCommand = new ADQ_SCU_ADJ_SetVoltageCommand(mainModel, ADQ_SCU_ADJ_Model, aDQ_SCU_ADJ);
            SetPolarityCommand = new ADQ_SCU_ADJ_SetPolarityCommand(mainModel, ADQ_SCU_ADJ_Model, aDQ_SCU_ADJ);
            SetSinkCommand = new ADQ_SCU_ADJ_SetSinkCommand(mainModel, ADQ_SCU_ADJ_Model, aDQ_SCU_ADJ);
            GetVoltageDataCommand = new ADQ_SCU_ADJ_GetVoltageDataCommand(mainModel, ADQ_SCU_ADJ_Model, aDQ_SCU_ADJ);

            // Runs last, so the model and every command already exist. Unlike the other view
            // models, it calls Execute without checking CanExecute first.
            GetVoltageDataCommand.Execute(null);
        }
    }
}
