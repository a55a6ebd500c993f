/*
 * Removes all I2C boards through the static ADQ_Factory member, closes their tabs in MainModel and
 * empties the factory-signature list passed in at construction. That list is the caller's own List
 * object, so the caller sees it emptied. Failures are logged to MainModel's info log.
 */
using static ALLDAQ_DLL.Cards.ADQ_Factory;
using ALLDAQ_DLL.Cards.Constants.Structures.FactorySignature;
using ALLDAQ_DLL.Utilities;
using ALLDAQ_DLL.WPF_Components.Commands;
using ALLDAQ_DLL.WPF_Components.Models;
using System;
using System.Collections.Generic;
using System.Linq;

namespace I2CBoardApplication.Commands
{
    public class RemoveI2CBoardsCommand : Command
    {
        private readonly MainModel mainModel;
        private readonly List<StructFactorySignature> factorySignatures;

        public RemoveI2CBoardsCommand(MainModel mainModel, List<StructFactorySignature> factorySignatures)
        {
            this.mainModel = mainModel;
            this.factorySignatures = factorySignatures;
        }

        public override bool CanExecute(object parameter)
        {
            return mainModel.CurrentState == MainModel.State.Normal;
        }

        public override void Execute(object parameter)
        {
            try
            { 
                // If this call throws, no tab is closed, the list keeps its entries and only the
                // error is logged.
                Factory.RemoveI2CBoards();
                // Board tabs are those with an ID above 1000: with IDs 1, 1001 and 1002 open, 1001
                // and 1002 are closed and tab 1 stays, as would a tab 1000. ToList copies the IDs
                // first, so RemoveTabItem does not alter the sequence being enumerated.
                foreach (var ID in this.mainModel.TabItems.Where(tb => tb.ID > 1000).Select(tb => tb.ID).ToList())
                {
                    this.mainModel.RemoveTabItem(ID);
                }
                factorySignatures.Clear();
                this.mainModel.AddInfo("Remove all I2C boards.");
            }
            catch (Exception ex)
            {
                mainModel.AddInfo(ExceptionToString.Message(ex));
            }
        }
    }
}
