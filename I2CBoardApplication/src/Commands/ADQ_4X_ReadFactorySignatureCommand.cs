using System;

using ALLDAQ_DLL.WPF_Components.Commands;
using ALLDAQ_DLL.WPF_Components.Models;
using ALLDAQ_DLL.Cards;

namespace I2CBoardApplication.Commands
{
    /// <summary>
    /// Supplies the ADQ_4X factory signature to the shared read command.
    /// </summary>
    public class ADQ_4X_ReadFactorySignatureCommand : ReadFactorySignatureCommand
    {
        private readonly MainModel mainModel;
        private readonly ADQ_4X aDQ_4X;

        /// <summary>
        /// Note: factorySignatureModel is passed on to the ReadFactorySignatureCommand base class.
        /// </summary>
        public ADQ_4X_ReadFactorySignatureCommand(MainModel mainModel, ADQ_4X aDQ_4X, FactorySignatureModel factorySignatureModel) : base(factorySignatureModel)
        {
            this.mainModel = mainModel;
            this.aDQ_4X = aDQ_4X;
        }

        public override bool CanExecute(object parameter) => mainModel.CurrentState == MainModel.State.Ready;

        /// <summary>
        /// Passes the board's factory signature on to the factory signature view
        /// </summary>
        /// <param name="parameter"></param>
        public override void Execute(object parameter)
        {
            try
            {
                // Reading FactorySignature may throw. That error is logged and the view keeps its
                // previous signature.
                base.SetFactorySignature(aDQ_4X.FactorySignature);
            }
            catch (Exception ex)
            {
                mainModel.AddInfo(ALLDAQ_DLL.Utilities.ExceptionToString.Message(ex));
            }
        }
    }
}
