/*
 * Reads the factory signature from an ADQ_UCM_X board and passes it to the inherited
 * SetFactorySignature, which works on the FactorySignatureModel given to the base constructor. The
 * command is enabled only in MainModel's Normal state, and failures are logged.
 */
using ALLDAQ_DLL.Cards;
using ALLDAQ_DLL.Utilities;
using ALLDAQ_DLL.WPF_Components.Commands;
using ALLDAQ_DLL.WPF_Components.Models;
using System;

namespace I2CBoardApplication.Commands
{
    public class ADQ_UCM_X_ReadFactorySignatureCommand : ReadFactorySignatureCommand
    {
        private readonly MainModel mainModel;
        private readonly ADQ_UCM_X aDQ_UCM_X;

        public ADQ_UCM_X_ReadFactorySignatureCommand(MainModel mainModel, ADQ_UCM_X aDQ_UCM_X,FactorySignatureModel factorySignatureModel)
            : base(factorySignatureModel)
        {
            this.mainModel = mainModel;
            this.aDQ_UCM_X = aDQ_UCM_X;
        }

        public override bool CanExecute(object parameter)
        {
            return mainModel.CurrentState == MainModel.State.Normal;
        }

        public override void Execute(object parameter)
        {
            try
            {
                // Reading the FactorySignature property happens inside the try, so a failed read
                // is logged and SetFactorySignature is never called.
                SetFactorySignature(aDQ_UCM_X.FactorySignature);
            }
            catch (Exception ex)
            {
                mainModel.AddInfo(ExceptionToString.Message(ex));
            }
        }
    }
}
