/*
 * Wires a single LM75AModel into a view model and three board commands (read settings, read
 * temperature, write settings), so all four objects share one model instance for the given board.
 */
using ALLDAQ_DLL.Cards;
using ALLDAQ_DLL.WPF_Components.Models;
using I2CBoardApplication.Commands;
using I2CBoardApplication.ViewModels;

namespace I2CBoardApplication.Models
{
    public class ADQ_CDI_BB_GeneralModel
    {
        public ADQ_CDI_BB ADQ_CDI_BB { get; private set; }

        public LM75AViewModel LM75AViewModel{ get; }

        public ADQ_CDI_BB_GeneralModel(MainModel mainModel, ADQ_CDI_BB aDQ_CDI_BB)
        {
            ADQ_CDI_BB = aDQ_CDI_BB;

            // A single instance is shared, so whatever the commands store in it is what
            // LM75AViewModel exposes.
            var lM75AModel = new LM75AModel();
            LM75AViewModel = new LM75AViewModel(lM75AModel,
                                                new ADQ_CDI_BB_GetLM75ACommand(mainModel,aDQ_CDI_BB,lM75AModel),
                                                new ADQ_CDI_BB_GetLM75ATemperatureCommand(mainModel,aDQ_CDI_BB,lM75AModel),
                                                new ADQ_CDI_BB_SetLM75ACommand(mainModel,aDQ_CDI_BB,lM75AModel));
        }
    }
}
