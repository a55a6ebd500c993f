// Stand-in for the vendor library's board factory: lists the boards and modules of the simulated
// bench through the simulated driver, and searches an I2C module for the cards behind it.
using System;
using System.Collections.Generic;
using System.Linq;
using ALLDAQ_DLL.Cards.Modules;
using ALLDAQ_DLL.Devices.Boards;
using ALLDAQ_DLL.Simulation;

namespace ALLDAQ_DLL.Cards
{
    /// <summary>
    /// An ADQ board of the system.
    /// </summary>
    public class ADQBoard
    {
        public uint BoardIndex { get; set; }
        public string BoardName { get; set; }
        public uint DeviceID { get; set; }
    }

    /// <summary>
    /// The boards, modules and I2C cards of the system.
    /// </summary>
    public class ADQ_Factory
    {
        /// <summary>
        /// Called for each ADQ-63/153 card a search finds.
        /// </summary>
        public delegate uint DelegateADQ63Callback(ADQ_63_153 adq63);

        private static readonly Lazy<ADQ_Factory> _factory = new Lazy<ADQ_Factory>(() => new ADQ_Factory());

        public static ADQ_Factory Factory => _factory.Value;

        /// <summary>
        /// When set, a search hands ADQ-63/153 cards to DelCbDefault instead of asking the user.
        /// </summary>
        public bool ADQ63_153_UseXMLFile { get; set; }

        /// <summary>
        /// The callback used without user interaction: it leaves the card's settings as they are.
        /// </summary>
        public DelegateADQ63Callback DelCbDefault => adq63 => 0;

        public List<ADQBoard> ADQBoards { get; } = new List<ADQBoard>();
        public List<I2CModule> I2CModules { get; } = new List<I2CModule>();
        public List<AIModule> AIModules { get; } = new List<AIModule>();
        public List<ADQ_4X> ADQ_4Xes { get; } = new List<ADQ_4X>();
        public List<ADQ_63_153> ADQ_63s { get; } = new List<ADQ_63_153>();
        public List<ADQ_SCU_BB> ADQ_SCU_BBs { get; } = new List<ADQ_SCU_BB>();
        public List<ADQ_SCU_BB_LC> ADQ_SCU_BB_LCs { get; } = new List<ADQ_SCU_BB_LC>();
        public List<ADQ_CDI_BB> ADQ_CDI_BBs { get; } = new List<ADQ_CDI_BB>();
        public List<ADQ_SCU_PB_50> ADQ_SCU_PB_50s { get; } = new List<ADQ_SCU_PB_50>();
        public List<ADQ_SCU_PB_50_Rev2> ADQ_SCU_PB_50_Rev2s { get; } = new List<ADQ_SCU_PB_50_Rev2>();
        public List<ADQ_31_RB_X> ADQ_31_RB_Xes { get; } = new List<ADQ_31_RB_X>();
        public List<ADQ_61> ADQ_61s { get; } = new List<ADQ_61>();
        public List<ADQ_UCM_X> ADQ_UCM_Xes { get; } = new List<ADQ_UCM_X>();
        public List<ADQ_LB_UCM> ADQ_LB_UCMs { get; } = new List<ADQ_LB_UCM>();
        public List<ADQ_SCU_ADJ> ADQ_SCU_ADJs { get; } = new List<ADQ_SCU_ADJ>();
        public List<UnidentifiedDevice> UnidentifiedDevices { get; } = new List<UnidentifiedDevice>();

        private ADQ_Factory()
        {
            if (AdqDriver.adqOpen() != AdqDriver.ADQ_EOK) return;
            try
            {
                AdqDriver.adqGetNumberOfBoards(out uint boardCount);
                for (uint board = 0; board < boardCount; board++)
                {
                    AdqDriver.ADQBoardInfo info = new AdqDriver.ADQBoardInfo((uint)AdqDriver.ADQInfoId.ADQ_INFO_BOARD_INFO);
                    if (AdqDriver.adqGetBoardInfo(board, ref info) != AdqDriver.ADQ_EOK) continue;
                    ADQBoards.Add(new ADQBoard { BoardIndex = board, BoardName = info.BoardName, DeviceID = info.DeviceID });

                    AdqDriver.adqGetNumberOfModules(board, out uint moduleCount);
                    for (uint module = 0; module < moduleCount; module++)
                    {
                        AdqDriver.adqGetModuleType(board, module, out uint moduleType);
                        string name = $"{info.BoardName} #{board} : Module #{module}";
                        if (moduleType == SimCodes.ModuleI2C) I2CModules.Add(new I2CModule(board, module, name + " (I2C)"));
                        if (moduleType == SimCodes.ModuleAI) AIModules.Add(new AIModule(board, module, name + " (AI)"));
                    }
                }
            }
            finally
            {
                AdqDriver.adqClose();
            }
        }

        /// <summary>
        /// Drops the cards found behind an I2C module, or behind all modules when none is given.
        /// </summary>
        public void RemoveI2CBoards(I2CModule module = null)
        {
            Predicate<I2CModule> match = m => module == null || m == module;
            ADQ_4Xes.RemoveAll(d => match(d.i2CModule));
            ADQ_63s.RemoveAll(d => match(d.i2CModule));
            ADQ_SCU_BBs.RemoveAll(d => match(d.i2CModule));
            ADQ_SCU_BB_LCs.RemoveAll(d => match(d.i2CModule));
            ADQ_CDI_BBs.RemoveAll(d => match(d.i2CModule));
            ADQ_SCU_PB_50s.RemoveAll(d => match(d.i2CModule));
            ADQ_SCU_PB_50_Rev2s.RemoveAll(d => match(d.i2CModule));
            ADQ_31_RB_Xes.RemoveAll(d => match(d.i2CModule));
            ADQ_61s.RemoveAll(d => match(d.i2CModule));
            ADQ_UCM_Xes.RemoveAll(d => match(d.i2CModule));
            ADQ_LB_UCMs.RemoveAll(d => match(d.i2CModule));
            ADQ_SCU_ADJs.RemoveAll(d => match(d.i2CModule));
            UnidentifiedDevices.RemoveAll(d => match(d.i2CModule));
        }

        /// <summary>
        /// Searches an I2C module for cards and adds them to the card lists; the callback is
        /// called for each ADQ-63/153 card found.
        /// </summary>
        public void SearchI2CBoards(I2CModule module, DelegateADQ63Callback adq63Callback)
        {
            if (module == null)
            {
                throw new ArgumentNullException(nameof(module), "No I2C module selected.");
            }
            SimI2CModule simModule = SimBench.Instance.Boards[(int)module.BoardIndex].Modules[(int)module.ModuleIndex] as SimI2CModule;
            if (simModule == null)
            {
                throw new ArgumentException($"{module.Name} is no I2C module.", nameof(module));
            }

            foreach (SimI2CCard card in simModule.Cards)
            {
                switch (card)
                {
                    case SimAdq4XCard adq4X:
                        ADQ_4Xes.Add(new ADQ_4X(module, adq4X));
                        break;
                    case SimAdq63Card adq63:
                        ADQ_63_153 adq63Device = new ADQ_63_153(module, adq63);
                        ADQ_63s.Add(adq63Device);
                        adq63Callback?.Invoke(adq63Device);
                        break;
                    case SimCdiBbCard cdiBb:
                        ADQ_CDI_BBs.Add(new ADQ_CDI_BB(module, cdiBb));
                        break;
                    case SimLbUcmCard lbUcm:
                        ADQ_LB_UCMs.Add(new ADQ_LB_UCM(module, lbUcm));
                        break;
                    case SimUcmXCard ucmX:
                        ADQ_UCM_Xes.Add(new ADQ_UCM_X(module, ucmX));
                        break;
                    case SimScuAdjCard scuAdj:
                        ADQ_SCU_ADJs.Add(new ADQ_SCU_ADJ(module, scuAdj));
                        break;
                    case SimUnidentifiedDevice device:
                        UnidentifiedDevices.Add(new UnidentifiedDevice(module, device));
                        break;
                    case SimScuBbCard scuBb:
                        ADQ_SCU_BBs.Add(new ADQ_SCU_BB(module, scuBb));
                        break;
                    case SimScuBbLcCard scuBbLc:
                        ADQ_SCU_BB_LCs.Add(new ADQ_SCU_BB_LC(module, scuBbLc));
                        break;
                    case SimScuPb50Rev2Card pb50Rev2:
                        ADQ_SCU_PB_50_Rev2s.Add(new ADQ_SCU_PB_50_Rev2(module, pb50Rev2));
                        break;
                    case SimRbXCard rbX:
                        ADQ_31_RB_Xes.Add(new ADQ_31_RB_X(module, rbX));
                        break;
                    case SimAdq61Card adq61:
                        ADQ_61s.Add(new ADQ_61(module, adq61));
                        break;
                    case SimI2CCard other when other.ProductFamily == "ADQ-SCU-PB-50":
                        ADQ_SCU_PB_50s.Add(new ADQ_SCU_PB_50(module, other));
                        break;
                }
            }
        }
    }
}
