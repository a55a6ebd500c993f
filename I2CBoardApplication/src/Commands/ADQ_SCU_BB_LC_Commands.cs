/*
 * Three commands for the ADQ_SCU_BB_LC board. Two of them read the board's LM75A values into the
 * LM75AModel held by their base classes. The third shows the board's factory signature in a modal
 * window. All three get the same MainModel and board instance at construction, and each is enabled
 * only while MainModel.CurrentState is Normal. The two read commands turn any exception into a
 * line in MainModel's info log, so it does not leave Execute.
 */
using ALLDAQ_DLL.Cards;
using ALLDAQ_DLL.Utilities;
using ALLDAQ_DLL.WPF_Components.Commands;
using ALLDAQ_DLL.WPF_Components.Models;
using ALLDAQ_DLL.WPF_Components.ViewModels;
using ALLDAQ_DLL.WPF_Components.Views;
using I2CBoardApplication.Models;
using System;
using System.Windows;

namespace I2CBoardApplication.Commands
{
    public class ADQ_SCU_BB_LC_GetLM75ACommand : GetLM75ACommand
    {
        private MainModel mainModel;
        private ADQ_SCU_BB_LC aDQ_SCU_BB_LC;

        public ADQ_SCU_BB_LC_GetLM75ACommand(MainModel mainModel, ADQ_SCU_BB_LC aDQ_SCU_BB_LC,LM75AModel  lM75AModel)
            : base(lM75AModel)
        {
            this.mainModel = mainModel;
            this.aDQ_SCU_BB_LC = aDQ_SCU_BB_LC;
        }

        public override bool CanExecute(object parameter)
        {
            return mainModel.CurrentState == MainModel.State.Normal;
        }

        public override void Execute(object parameter)
        {
            try
            {
                // All three values are read into locals before any model property is set. If, for
                // example, the polarity read throws, the model keeps its previous hysteresis,
                // overtemperature and polarity rather than a mix of old and new values.
                this.aDQ_SCU_BB_LC.GetHysteresisTemperature(out double hysteresisTemperature);
                this.aDQ_SCU_BB_LC.GetOverTemperatureShutdown(out double overTemperatureShutdown);
                this.aDQ_SCU_BB_LC.GetPolarityOverTemperatureShutdown(out ALLDAQ_DLL.Circuits.Chips.LM75A.LM75A.PolarityOvertemperatureShutdown polarity);
                this.lM75AModel.HysteresisTemperature = hysteresisTemperature;
                this.lM75AModel.OverTemperature = overTemperatureShutdown;
                this.lM75AModel.Polarity = polarity;
            }
            catch (Exception ex)
            {
                mainModel.AddInfo(ExceptionToString.Message(ex));
            }
        }
    }

    public class ADQ_SCU_BB_LC_GetLM75ATemperatureCommand : GetLM75ATemperatureCommand
    {
        private MainModel mainModel;
        private ADQ_SCU_BB_LC aDQ_SCU_BB_LC;

        public ADQ_SCU_BB_LC_GetLM75ATemperatureCommand(MainModel mainModel, ADQ_SCU_BB_LC aDQ_SCU_BB_LC, LM75AModel lM75AModel) : base(lM75AModel)
        {
            this.mainModel = mainModel;
            this.aDQ_SCU_BB_LC = aDQ_SCU_BB_LC;
        }

        public override bool CanExecute(object parameter)
        {
            return mainModel.CurrentState == MainModel.State.Normal;
        }

        public override void Execute(object parameter)
        {
            try
            {
                // The model's Temperature is assigned only after GetTemperature returns, so a
                // failed read leaves the last value in place and logs the error.
                this.aDQ_SCU_BB_LC.GetTemperature(out double temperature);
                this.lM75AModel.Temperature = temperature;
            }
            catch (Exception ex)
            {

                mainModel.AddInfo(ExceptionToString.Message(ex));
            }
        }
    }

    public class ADQ_SCU_BB_LC_OpenSignatureCommand : Command
    {
        private MainModel mainModel;
        private ADQ_SCU_BB_LC aDQ_SCU_BB_LC;

        public ADQ_SCU_BB_LC_OpenSignatureCommand(MainModel mainModel, ADQ_SCU_BB_LC aDQ_SCU_BB_LC)
        {
            this.mainModel = mainModel;
            this.aDQ_SCU_BB_LC = aDQ_SCU_BB_LC;
        }

        public override bool CanExecute(object parameter)
        {
            return mainModel.CurrentState == MainModel.State.Normal;
        }

        public override void Execute(object parameter)
        {
            // Unlike the read commands, this Execute has no try block, so an exception while
            // building the model or the window reaches the caller of Execute. The header here is
            // fixed text.
            var factorySignatureModel = new FactorySignatureModel(aDQ_SCU_BB_LC.BoardInformation) { HeaderContent = "ADQ SCU BB LC" };
            Window window = new PopUpWindow();
            window.Title = "Factory Signature";
            window.Content = new FactorySignatureView() { DataContext = new FactorySignatureViewModel(factorySignatureModel) };
            // ShowDialog blocks until the pop-up is closed, so Execute returns only after the user
            // dismisses it.
            window.ShowDialog();
        }
    }
}
