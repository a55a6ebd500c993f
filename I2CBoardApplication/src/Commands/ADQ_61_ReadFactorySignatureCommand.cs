/*
 * Loads the ADQ-61 factory signature into the FactorySignatureModel held by the
 * ReadFactorySignatureCommand base, which receives that model through the constructor. The command
 * is enabled only while the main model is Ready. Any exception from reading FactorySignature or
 * from SetFactorySignature is caught and written to the main model's info log.
 */
using ALLDAQ_DLL.Cards;
using ALLDAQ_DLL.Utilities;
using ALLDAQ_DLL.WPF_Components.Commands;
using ALLDAQ_DLL.WPF_Components.Models;

namespace I2CBoardApplication.Commands
{
    public class ADQ_61_ReadFactorySignatureCommand : ReadFactorySignatureCommand
    {
        private readonly MainModel mainModel;
        private readonly ADQ_61 aDQ_61;

        public ADQ_61_ReadFactorySignatureCommand(MainModel mainModel, ADQ_61 aDQ_61, FactorySignatureModel factorySignatureModel)
            : base(factorySignatureModel)
        {
            this.mainModel = mainModel;
            this.aDQ_61 = aDQ_61;
        }

        public override bool CanExecute(object parameter)
        {
            return mainModel.CurrentState == MainModel.State.Ready;
        }

        public override void Execute(object parameter)
        {
            try
            {
                base.SetFactorySignature(this.aDQ_61.FactorySignature);
            }
            catch (System.Exception ex)
            {
                this.mainModel.AddInfo(ExceptionToString.Message(ex));
            }
        }
    }
}
