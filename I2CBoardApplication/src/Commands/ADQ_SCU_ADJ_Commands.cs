/*
 * Commands that connect the ADQ_SCU_ADJ card to its model and to the main model. One command
 * builds a factory-signature view from the card's board information and shows it in a modal popup.
 * The abstract base lets its subclasses run only while the main model is Ready, and logs any
 * exception from their Run through AddInfo. Three subclasses write the model's voltage, polarity
 * or sink to the card, and one reads the exact voltages and adjustment date back into the model.
 * Every command keeps the MainModel, card and model objects it was given at construction.
 */
using System;
using System.Windows;
using ALLDAQ_DLL.Cards;
using ALLDAQ_DLL.Utilities;
using ALLDAQ_DLL.WPF_Components.Commands;
using ALLDAQ_DLL.WPF_Components.Models;
using ALLDAQ_DLL.WPF_Components.ViewModels;
using ALLDAQ_DLL.WPF_Components.Views;
using I2CBoardApplication.Models;

namespace I2CBoardApplication.Commands.ADQ_SCU_ADJ_Commands
{
    /// <summary>
    /// Shows the card's factory signature in a modal window.
    /// </summary>
    public class ADQ_SCU_ADJ_OpenSignatureCommand : Command
    {
        private readonly MainModel mainModel;
        private readonly ADQ_SCU_ADJ aDQ_SCU_ADJ;

        public ADQ_SCU_ADJ_OpenSignatureCommand(MainModel mainModel, ADQ_SCU_ADJ aDQ_SCU_ADJ)
        {
            this.mainModel = mainModel;
            this.aDQ_SCU_ADJ = aDQ_SCU_ADJ;
        }

        /// <summary>
        /// In any state other than Ready, this returns false and WPF disables the bound control.
        /// App asks WPF to query again whenever CurrentState changes.
        /// </summary>
        public override bool CanExecute(object parameter)
        {
            return mainModel.CurrentState == MainModel.State.Ready;
        }

        public override void Execute(object parameter)
        {
            try
            {
                // The board information is read at each Execute, so the window shows what the card
                // holds at that moment. The header is a fixed text.
                FactorySignatureModel factorySignatureModel = new FactorySignatureModel(aDQ_SCU_ADJ.BoardInformation) { HeaderContent = "ADQ-SCU-ADJ" };
                Window popUpWindow = new PopUpWindow()
                {
                    Title = "Factory Signature",
                    Content = new FactorySignatureView() { DataContext = new FactorySignatureViewModel(factorySignatureModel) }
                };
                // ShowDialog blocks until the window closes. Errors from building or showing the
                // window are logged as info and do not reach the caller.
                popUpWindow.ShowDialog();
            }
            catch (Exception ex)
            {
                mainModel.AddInfo(ExceptionToString.Message(ex));
            }
        }
    }

    /// <summary>
    /// A command between the model and the card: it runs while the main model is Ready and reports
    /// a card failure through AddInfo.
    /// </summary>
    public abstract class ADQ_SCU_ADJ_ModelCommand : Command
    {
        private readonly MainModel mainModel;
        /// <summary>
        /// The model and card are protected so that subclasses can use them in Run. The main model
        /// stays private to this base.
        /// </summary>
        protected readonly ADQ_SCU_ADJ_Model aDQ_SCU_ADJ_Model;
        protected readonly ADQ_SCU_ADJ aDQ_SCU_ADJ;

        protected ADQ_SCU_ADJ_ModelCommand(MainModel mainModel, ADQ_SCU_ADJ_Model aDQ_SCU_ADJ_Model, ADQ_SCU_ADJ aDQ_SCU_ADJ)
        {
            this.mainModel = mainModel;
            this.aDQ_SCU_ADJ_Model = aDQ_SCU_ADJ_Model;
            this.aDQ_SCU_ADJ = aDQ_SCU_ADJ;
        }

        public override bool CanExecute(object parameter)
        {
            return mainModel.CurrentState == MainModel.State.Ready;
        }

        public override void Execute(object parameter)
        {
            try
            {
                // Whatever Run throws is turned into an info line, so a failed card access never
                // leaves Execute with an exception.
                Run();
            }
            catch (Exception ex)
            {
                mainModel.AddInfo(ExceptionToString.Message(ex));
            }
        }

        /// <summary>
        /// Subclasses only access the card; the state check and the error handling come from this
        /// base.
        /// </summary>
        protected abstract void Run();
    }

    /// <summary>
    /// Writes the voltage chosen in the model to the card.
    /// </summary>
    public class ADQ_SCU_ADJ_SetVoltageCommand : ADQ_SCU_ADJ_ModelCommand
    {
        public ADQ_SCU_ADJ_SetVoltageCommand(MainModel mainModel, ADQ_SCU_ADJ_Model aDQ_SCU_ADJ_Model, ADQ_SCU_ADJ aDQ_SCU_ADJ)
            : base(mainModel, aDQ_SCU_ADJ_Model, aDQ_SCU_ADJ)
        {
        }

        /// <summary>
        /// The model's voltage is read when the command runs, not when it is built.
        /// </summary>
        protected override void Run() => aDQ_SCU_ADJ.SetVoltage(aDQ_SCU_ADJ_Model.Voltage);
    }

    /// <summary>
    /// Writes the polarity chosen in the model to the card.
    /// </summary>
    public class ADQ_SCU_ADJ_SetPolarityCommand : ADQ_SCU_ADJ_ModelCommand
    {
        public ADQ_SCU_ADJ_SetPolarityCommand(MainModel mainModel, ADQ_SCU_ADJ_Model aDQ_SCU_ADJ_Model, ADQ_SCU_ADJ aDQ_SCU_ADJ)
            : base(mainModel, aDQ_SCU_ADJ_Model, aDQ_SCU_ADJ)
        {
        }

        protected override void Run() => aDQ_SCU_ADJ.SetPolarity(aDQ_SCU_ADJ_Model.Polarity);
    }

    /// <summary>
    /// Writes the sink state chosen in the model to the card.
    /// </summary>
    public class ADQ_SCU_ADJ_SetSinkCommand : ADQ_SCU_ADJ_ModelCommand
    {
        public ADQ_SCU_ADJ_SetSinkCommand(MainModel mainModel, ADQ_SCU_ADJ_Model aDQ_SCU_ADJ_Model, ADQ_SCU_ADJ aDQ_SCU_ADJ)
            : base(mainModel, aDQ_SCU_ADJ_Model, aDQ_SCU_ADJ)
        {
        }

        protected override void Run() => aDQ_SCU_ADJ.SetSink(aDQ_SCU_ADJ_Model.Sink);
    }

    /// <summary>
    /// Reads the exact voltages and the adjustment date from the card's EEPROM into the model.
    /// </summary>
    public class ADQ_SCU_ADJ_GetVoltageDataCommand : ADQ_SCU_ADJ_ModelCommand
    {
        public ADQ_SCU_ADJ_GetVoltageDataCommand(MainModel mainModel, ADQ_SCU_ADJ_Model aDQ_SCU_ADJ_Model, ADQ_SCU_ADJ aDQ_SCU_ADJ)
            : base(mainModel, aDQ_SCU_ADJ_Model, aDQ_SCU_ADJ)
        {
        }

        protected override void Run()
        {
            aDQ_SCU_ADJ.GetVoltageData(out double[] exactVoltages, out DateTime adjustmentDate);
            // Both model properties are set only after GetVoltageData returns. If it throws, the
            // model keeps its previous values.
            aDQ_SCU_ADJ_Model.ExactVoltages = exactVoltages;
            aDQ_SCU_ADJ_Model.AdjustmentDate = adjustmentDate;
        }
    }
}
