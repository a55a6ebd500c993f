// Stand-in for the vendor library's WPF models (part of the stand-in; no hardware behind them):
// the main model with its state, info log and tabs, and the models of the shared views.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;
using ALLDAQ_DLL.Cards.Constants.Structures;
using ALLDAQ_DLL.Cards.Modules;
using ALLDAQ_DLL.Circuits.Chips.INA226;
using ALLDAQ_DLL.Circuits.Chips.LM75A;
using ALLDAQ_DLL.WPF_Components.Models.Elements;
using static ALLDAQ_DLL.Cards.Constants.GlobalEnums;

namespace ALLDAQ_DLL.WPF_Components.Models
{
    /// <summary>
    /// Base of the models and view models that views bind to.
    /// </summary>
    public abstract class NotifyPropertyChanged : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        protected void OnPropertyChanged([CallerMemberName] string propertyName = null) =>
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
    }

    /// <summary>
    /// The application's state, selected module, info log and tabs.
    /// </summary>
    public class MainModel : NotifyPropertyChanged
    {
        /// <summary>
        /// Whether commands may run. The callers name the ready state also Normal and NORMAL.
        /// </summary>
        public enum State { Ready, Busy, Normal = Ready, NORMAL = Ready }

        private State currentState;
        private Module selectedModule;

        public State CurrentState { get => currentState; set { currentState = value; OnPropertyChanged(); } }

        public Module SelectedModule { get => selectedModule; set { selectedModule = value; OnPropertyChanged(); } }

        /// <summary>The info log, one line per message.</summary>
        public string Info { get; private set; } = string.Empty;

        public ObservableCollection<TabItemHeaderModel> TabItems { get; } = new ObservableCollection<TabItemHeaderModel>();

        public void AddInfo(string message)
        {
            Info += message + Environment.NewLine;
            OnPropertyChanged(nameof(Info));
        }

        /// <summary>Removes the tabs with an ID.</summary>
        public void RemoveTabItem(uint id)
        {
            foreach (TabItemHeaderModel tab in TabItems.Where(t => t.ID == id).ToList())
            {
                TabItems.Remove(tab);
            }
        }
    }

    /// <summary>
    /// A tab: its ID, colour (a WPF colour name), header and content.
    /// </summary>
    public class TabItemHeaderModel
    {
        public TabItemHeaderModel(uint id, string color, string header)
        {
            ID = id;
            Color = color;
            Header = header;
        }

        public uint ID { get; }
        public string Color { get; }
        public string Header { get; }
        public object Content { get; set; }
    }

    /// <summary>
    /// A card's factory signature as shown in a popup: a header and the board information.
    /// </summary>
    public class FactorySignatureModel : NotifyPropertyChanged
    {
        private string headerContent;

        private List<ItemHeader> boardInformation;

        public FactorySignatureModel(IEnumerable<ItemHeader> boardInformation)
        {
            BoardInformation = boardInformation.ToList();
        }

        public List<ItemHeader> BoardInformation { get => boardInformation; set { boardInformation = value; OnPropertyChanged(); } }

        public string HeaderContent { get => headerContent; set { headerContent = value; OnPropertyChanged(); } }
    }

    /// <summary>
    /// The configuration of an INA226 to choose from: averaging, the two conversion times, and the
    /// alert function with its limit as typed.
    /// </summary>
    public class INA226ConfigurationModel : NotifyPropertyChanged
    {
        private AveragingModeElement selectedAveragingMode;
        private ConversionTimeElement selectedShuntConversionTime;
        private ConversionTimeElement selectedBusConversionTime;
        private AlertFunctionElement selectedAlertFunction;
        private string alertLimit;

        public INA226ConfigurationModel(string busConversionTimeHeader, string shuntConversionTimeHeader)
        {
            BusConversionTimeHeader = busConversionTimeHeader;
            ShuntConversionTimeHeader = shuntConversionTimeHeader;
        }

        public string BusConversionTimeHeader { get; }
        public string ShuntConversionTimeHeader { get; }

        public List<AveragingModeElement> AveragingModes { get; } =
            Enum.GetValues(typeof(INA226.AveragingMode)).Cast<INA226.AveragingMode>().Select(m => new AveragingModeElement(m)).ToList();
        public List<ConversionTimeElement> ShuntConversionTimes { get; } = ConversionTimes();
        public List<ConversionTimeElement> BusConversionTimes { get; } = ConversionTimes();

        public AveragingModeElement SelectedAveragingMode { get => selectedAveragingMode; set { selectedAveragingMode = value; OnPropertyChanged(); } }
        public ConversionTimeElement SelectedShuntConversionTime { get => selectedShuntConversionTime; set { selectedShuntConversionTime = value; OnPropertyChanged(); } }
        public ConversionTimeElement SelectedBusConversionTime { get => selectedBusConversionTime; set { selectedBusConversionTime = value; OnPropertyChanged(); } }

        public List<AlertFunctionElement> AlertFunctions { get; } =
            Enum.GetValues(typeof(INA226.AlertFunction)).Cast<INA226.AlertFunction>().Select(f => new AlertFunctionElement(f)).ToList();
        public AlertFunctionElement SelectedAlertFunction { get => selectedAlertFunction; set { selectedAlertFunction = value; OnPropertyChanged(); } }
        public string AlertLimit { get => alertLimit; set { alertLimit = value; OnPropertyChanged(); } }

        private static List<ConversionTimeElement> ConversionTimes() =>
            Enum.GetValues(typeof(INA226.ConversionTime)).Cast<INA226.ConversionTime>().Select(t => new ConversionTimeElement(t)).ToList();
    }

    /// <summary>
    /// One port byte with its header; whether it can be edited, and whether its view offers a get
    /// button.
    /// </summary>
    public class ByteModel : NotifyPropertyChanged
    {
        private byte byteValue;
        private bool showGetButton;
        private bool isEnabled = true;

        public ByteModel(string header)
        {
            Header = header;
        }

        public string Header { get; }
        public byte ByteValue { get => byteValue; set { byteValue = value; OnPropertyChanged(); } }
        public bool ShowGetButton { get => showGetButton; set { showGetButton = value; OnPropertyChanged(); } }
        public bool IsEnabled { get => isEnabled; set { isEnabled = value; OnPropertyChanged(); } }
    }

    /// <summary>
    /// One digital port byte with its kind and configuration.
    /// </summary>
    public class ByteExtModel : NotifyPropertyChanged
    {
        private byte byteValue;
        private DigitalPortConfiguration portConfiguration;

        public ByteExtModel(string header, DigitalPortType digitalPortType)
        {
            Header = header;
            DigitalPortType = digitalPortType;
        }

        public string Header { get; }
        public DigitalPortType DigitalPortType { get; }
        public byte ByteValue { get => byteValue; set { byteValue = value; OnPropertyChanged(); } }
        public DigitalPortConfiguration PortConfiguration { get => portConfiguration; set { portConfiguration = value; OnPropertyChanged(); } }
    }

    /// <summary>
    /// What the LM75A command bases fill and write: the application's LM75A model implements it.
    /// </summary>
    public interface ILM75AModel
    {
        double Temperature { get; set; }
        double OverTemperature { get; set; }
        double HysteresisTemperature { get; set; }
        LM75A.PolarityOvertemperatureShutdown Polarity { get; set; }
    }
}

namespace ALLDAQ_DLL.WPF_Components.Models.Elements
{
    /// <summary>
    /// An INA226 averaging mode as offered in a list.
    /// </summary>
    public class AveragingModeElement
    {
        public AveragingModeElement(INA226.AveragingMode averagingMode)
        {
            AveragingMode = averagingMode;
        }

        public INA226.AveragingMode AveragingMode { get; }

        public override string ToString() => AveragingMode.ToString().Replace("Average", "") + " samples";
    }

    /// <summary>
    /// An INA226 conversion time as offered in a list.
    /// </summary>
    public class ConversionTimeElement
    {
        public ConversionTimeElement(INA226.ConversionTime conversionTime)
        {
            ConversionTime = conversionTime;
        }

        public INA226.ConversionTime ConversionTime { get; }

        public override string ToString() => ConversionTime.ToString().TrimStart('_').Replace("us", " µs");
    }

    /// <summary>
    /// An INA226 alert function as offered in a list.
    /// </summary>
    public class AlertFunctionElement
    {
        public AlertFunctionElement(INA226.AlertFunction alertFunction)
        {
            AlertFunction = alertFunction;
        }

        public INA226.AlertFunction AlertFunction { get; }

        public override string ToString() => AlertFunction.ToString().Replace("Flag", "");
    }

    /// <summary>
    /// A value of any enum as offered in a list, shown by its description.
    /// </summary>
    public class EnumElement
    {
        public EnumElement(Enum enumValue)
        {
            EnumValue = enumValue;
        }

        public object EnumValue { get; }

        public override string ToString() => Utilities.EnumDescription.GetDescription((Enum)EnumValue);
    }
}
