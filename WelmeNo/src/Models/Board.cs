/*
 * Holds the properties of one acquisition board, read from the driver's board-info structure, and
 * collects the modules found on it. The constructor copies the structure's fields and turns the
 * TTL level bit mask into a list. Depending on the reported values, it also asks the driver for
 * the present TTL level and the PCI location. Driver calls go through the board index and store
 * their status code in AdqError, which raises a change notification for bound views. The TTL and
 * reset methods also return that code so callers can check it directly.
 */
using System;
using System.Collections.Generic;
using WelmeNo.Utility;
using ALLDAQ_DLL.Devices.Boards;
using static ALLDAQ_DLL.Devices.Boards.AdqDriver;

namespace WelmeNo.Models
{
    public class Board : GalaSoft.MvvmLight.ObservableObject
    {
        /// <summary>
        /// Source of the library version, which LibraryVersion reads on each access instead of
        /// copying it.
        /// </summary>
        private ModuleLocator _moduleLocator;
        /// <summary>
        /// Status code of the last driver call made through this board; it is 0 until the first
        /// call.
        /// </summary>
        private uint _adqError = 0;
        private uint _currentTtlVoltageLevel = 0;

        public string Description { get; set; } = string.Empty;
        public string DriverName { get; } = string.Empty;

        /// <summary>
        /// BoardIndex is assigned before the driver queries at the end of the constructor, because
        /// each of them passes it to the driver.
        /// </summary>
        public Board(ModuleLocator moduleLocator, IntPtr handleBoard, uint boardIndex, ref ADQBoardInfo boardInfo)
        {
            _moduleLocator = moduleLocator;

            BoardHandle = handleBoard;

            Modules = new List<Module>();

            BoardIndex = boardIndex;
            BoardName = boardInfo.BoardName;
            ModelName = AdqCommon.GetModelName(BoardName);
            VendorID = boardInfo.VendorID;
            DeviceID = boardInfo.DeviceID;
            SerialNr = boardInfo.SerialNumber;
            Description = boardInfo.BoardDescription;
            DriverVersion = boardInfo.DriverVersion;
            DriverName = boardInfo.DriverName;

            TTLVoltageLevel = boardInfo.TTLVoltageLevel;
            BusType = boardInfo.BusType;
            IsRemote = boardInfo.Remote;
            RemoteIPAddressOrHostName = boardInfo.RemoteIPAddressOrHostName;
            FirmwareVersion = boardInfo.FirmwareVersion;

            // The list is built before any driver call, so NumberOfTTLVoltageLevels is valid even
            // if the queries fail. A zero mask means there is no selectable level, so the current
            // level is not read and stays 0.
            InitTTLVoltageLevels(boardInfo.TTLVoltageLevel);
            if (boardInfo.TTLVoltageLevel > 0)
            {
                GetCurrentTtlVoltageLevel();
            }

            // The PCI location is queried only for this one bus-type value; for any other value
            // BoardPciInfo stays null.
            if (boardInfo.BusType == 0xB0000u)
            {
                GetBoardPciInfo();
            }
        }

        private void GetBoardPciInfo()
        {
            ADQBoardPCIInfo boardPciInfo = new ADQBoardPCIInfo(0xD0000u);
            // The driver fills the structure by reference. BoardPciInfo is set only when the call
            // reports OK, so it stays null on failure.
            AdqError = AdqDriver.adqGetBoardPCIInfo(BoardIndex, ref boardPciInfo);
            if (_adqError == AdqStatus.ADQ_STATUS_OK)
            {
                BoardPciInfo = new BoardPCIInfo(boardPciInfo.BusNumber, boardPciInfo.DeviceNumber, boardPciInfo.FunctionNumber);
            }
        }

        #region Properties
        public IntPtr BoardHandle { get; }

        public uint LibraryVersion
        {
            get { return _moduleLocator.LibraryVersion; }
        }

        public uint BoardIndex { get; }
        public ushort VendorID { get; }
        public ushort DeviceID { get; }
        public uint SerialNr { get; }
        public string BoardName { get; }
        public string ModelName { get; }
        public uint DriverVersion { get; }
        public uint TTLVoltageLevel { get; }
        public List<uint> TTLVoltageLevelList { get; private set; }
        /// <summary>
        /// Derived from the list on each read: a mask of 3 gives 2 and a mask of 0 gives 0.
        /// </summary>
        public uint NumberOfTTLVoltageLevels { get { return (uint)TTLVoltageLevelList.Count; } }
        public uint BusType { get; }
        public bool IsRemote { get; }
        public string RemoteIPAddressOrHostName { get; }
        public uint FirmwareVersion { get; }

        /// <summary>
        /// Every module goes into Modules, and AI and AO modules are also added to their typed
        /// lists. Each typed list is created with the first module of its kind, so it stays null
        /// while the board has none and callers must check for null.
        /// </summary>
        public void AddModule(Module module)
        {
            Modules.Add(module);
            if (module is AiModule)
            {
                if (AiModules == null)
                    AiModules = new List<AiModule>();
                AiModules.Add((AiModule)module);
            }
            else if (module is AoModule)
            {
                if (AoModules == null)
                    AoModules = new List<AoModule>();
                AoModules.Add((AoModule)module);
            }
        }
        public List<Module> Modules { get; }
        public List<AiModule> AiModules { get; private set; }
        public List<AoModule> AoModules { get; private set; }
        public BoardPCIInfo BoardPciInfo { get; private set; }
        #endregion

        /// <summary>
        /// Each of the two tested bits, when set, adds its own bit value to the list: a mask of 3
        /// gives [1, 2], a mask of 2 gives [2], and other bits are ignored.
        /// </summary>
        private void InitTTLVoltageLevels(uint voltageLevels)
        {
            TTLVoltageLevelList = new List<uint>();

            uint ttl33Voltage = 1;
            uint ttl50Voltage = 2;

            if ((voltageLevels & ttl33Voltage) == ttl33Voltage)
                TTLVoltageLevelList.Add(1);
            if ((voltageLevels & ttl50Voltage) == ttl50Voltage)
                TTLVoltageLevelList.Add(2);
        }

        #region ADQAPI functions

        /// <summary>
        /// Last error code from ADQAPI functions
        /// </summary>
        public uint AdqError
        {
            get { return _adqError; }
            // Set raises PropertyChanged only when the new code differs, so two equal codes in a
            // row notify once.
            set { Set(() => AdqError, ref _adqError, value); }
        }

        /// <summary>
        /// Returns the driver's status code; none of the board's properties are read again
        /// afterwards.
        /// </summary>
        public uint ResetBoard()
        {
            AdqError = AdqDriver.adqResetBoard(BoardIndex);
            return _adqError;
        }

        public uint CurrentTTLVoltageLevel
        {
            get { return _currentTtlVoltageLevel; }
            set { Set(() => CurrentTTLVoltageLevel, ref _currentTtlVoltageLevel, value); }
        }

        /// <summary>
        /// The cached level changes only when the driver reports OK. After a failure it keeps the
        /// last good value while AdqError holds the failure code.
        /// </summary>
        public uint GetCurrentTtlVoltageLevel()
        {
            uint voltageLevel;
            AdqError = AdqDriver.adqGetBoardTTLVoltage(BoardIndex, out voltageLevel);
            if (_adqError == AdqStatus.ADQ_STATUS_OK)
            {
                CurrentTTLVoltageLevel = voltageLevel;
            }

            return _adqError;
        }

        /// <summary>
        /// As with reading, CurrentTTLVoltageLevel is updated only on success, so a rejected
        /// voltage leaves the old level in place.
        /// </summary>
        public uint SetTtlVoltageLevel(uint voltage)
        {
            AdqError = AdqDriver.adqSetBoardTTLVoltage(BoardIndex, voltage);
            if (_adqError == AdqStatus.ADQ_STATUS_OK)
            {
                CurrentTTLVoltageLevel = voltage;
            }
            return _adqError;
        }


        #endregion
    }
}
