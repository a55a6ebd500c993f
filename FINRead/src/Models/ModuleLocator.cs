/*
 * Opens the AdqDriver API, asks it for the number of boards and each board's modules, and keeps
 * every module with one fixed type code as a FinModule tagged with its board name and its board
 * and module indices. InitModuleLocator must be called after construction. It stops early if the
 * open fails, and it turns a missing native library into a message. Each driver error is written
 * to InfoText, which raises PropertyChanged, so a later message replaces an earlier one. Dispose
 * or the finalizer closes the driver once, and only when the open succeeded.
 */
using ALLDAQ_DLL.Devices.Boards;
using FINRead.Utility;
using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace FINRead.Models
{
    public class ModuleLocator : IDisposable, INotifyPropertyChanged
    {
        //callback to notify listeners on the PropertyChanged event
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// The handler is subscribed here, before InitModuleLocator runs, so messages set during
        /// the scan reach it.
        /// </summary>
        public ModuleLocator(PropertyChangedEventHandler eventHandler) => this.PropertyChanged += eventHandler;

        public void InitModuleLocator()
        {
            try
            {
                _adqOpenError = OpenAdqDriver();
                // InfoText already holds the open error, so no scan is attempted.
                if (_adqOpenError != 0) return;

                FindFinModules();
                // An error from the scan followed by zero matches is replaced by this message.
                if (FinModules.Count == 0)
                {
                    InfoText = "No FIN modules found.";
                }
            }
            catch (DllNotFoundException ex)
            {
                // Any driver call in the try block can raise this when the native library cannot
                // be loaded.
                InfoText = "The device driver is not properly installed." +
                    Environment.NewLine + ex.Message;
            }
        }

        private uint OpenAdqDriver()
        {
            uint adqError = AdqDriver.adqOpen();

            if (adqError != 0)
            {
                SetFunctionErrorInfo("adqOpen", adqError);
            }
            return adqError;
        }

        private void FindFinModules()
        {
            uint numberOfBoards = GetNumberOfBoards();
            for (uint boardIndex = 0; boardIndex < numberOfBoards; boardIndex++)
            {
                uint adqError = AdqDriver.adqGetNumberOfModules(boardIndex, out uint numberOfModules);
                if (adqError != 0)
                {
                    SetFunctionErrorInfo("adqGetNumberOfModules", adqError);
                    // A failing board is skipped and the remaining boards are still scanned.
                    continue;
                }
                GetFinModuleTypes(boardIndex, numberOfModules);
            }
        }

        /// <summary>
        /// Returns only the last module's code: a failure followed by a successful query returns 0.
        /// </summary>
        private uint GetFinModuleTypes(uint boardIndex, uint numberOfModules)
        {
            uint adqError = 0;
            for (uint moduleIndex = 0; moduleIndex < numberOfModules; moduleIndex++)
            {
                adqError = AdqDriver.adqGetModuleType(boardIndex, moduleIndex, out uint moduleType);
                if (adqError != 0)
                {
                    SetFunctionErrorInfo("adqGetModuleType", adqError);
                    continue;
                }
                // Only modules reporting exactly this type code are collected.
                if (moduleType == 196617)
                {
                    var finModule = new FinModule(GetBoardName(boardIndex), boardIndex, moduleIndex);
                    FinModules.Add(finModule);
                }
            }
            return adqError;
        }

        private uint GetNumberOfBoards()
        {
            uint adqError = AdqDriver.adqGetNumberOfBoards(out uint numberOfBoards);
            if (adqError != 0)
            {
                SetFunctionErrorInfo("adqGetNumberOfBoards", adqError);
                // Returning zero makes the scan loop in FindFinModules run no iterations.
                return 0;
            }
            return numberOfBoards;
        }

        private string GetBoardName(uint boardIndex)
        {
            string boardName = string.Empty;
            // If the info query fails, the board name stays an empty string.
            var adqBoardInfo = new AdqDriver.ADQBoardInfo(131073);
            if (AdqDriver.adqGetBoardInfo(boardIndex, ref adqBoardInfo) == 0)
            {
                boardName = adqBoardInfo.BoardName;
            }
            return boardName;
        }

        private void CloseAdqDriver()
        {
            if (_adqOpenError == 0)
            {
                AdqDriver.adqClose();
                // Resetting to NotOpen makes any later call skip adqClose.
                _adqOpenError = AdqCommon.NotOpen;
            }
        }

        private void SetFunctionErrorInfo(string functionName, uint adqError)
        {
            // For example, error 255 produces "returned Error number: 0xFF".
            InfoText = string.Format("API-function {0} returned Error number: 0x{1:X}", functionName, adqError);
        }

        /// <summary>
        /// Starts as NotOpen, so disposing before InitModuleLocator closes nothing.
        /// </summary>
        private uint _adqOpenError = AdqCommon.NotOpen;
        public List<FinModule> FinModules { get; } = new List<FinModule>();

        private string _infoText;
        public string InfoText
        {
            get { return _infoText; }
            private set
            {
                _infoText = value;
                NotifyPropertyChanged("InfoText");
            }
        }

        private void NotifyPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        ~ModuleLocator()
        {
            Dispose(false);
        }
        public void Dispose()
        {
            Dispose(true);
        }

        protected virtual void Dispose(bool disposing)
        {
            if (!this._disposed)
            {
                // The flag is set first, so repeated Dispose calls or a later finalizer run skip
                // the close.
                _disposed = true;
                CloseAdqDriver();
            }
        }
        private bool _disposed = false;
    }
}
