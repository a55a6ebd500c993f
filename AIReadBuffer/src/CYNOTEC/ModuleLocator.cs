/*
 * Scans the boards and modules reported by the ADQ driver and turns each usable analog input
 * module into an AnalogInputModule in the caller's collection. FindModules opens the driver, asks
 * for the board count, then for each board's module count, then for each module's type; only the
 * AI module type goes on to a detailed info query. Driver errors are reported through
 * OnInfoTextChanged as hex numbers, and the scan skips that board or module instead of stopping.
 * The open result is kept so that CloseAdqDriver can tell whether a close is due after the scan.
 */
using ALLDAQ_DLL.Devices.Boards;
using AIReadBuffer.Utility;
using System;
using System.Diagnostics;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using AdqDriver = ALLDAQ_DLL.Devices.Boards.AdqDriver;

namespace AIReadBuffer.CYNOTEC
{
    public class ModuleLocator
    {
        /// <summary>
        /// Occurs when an information text should be shown to user
        /// </summary>
        /// <remarks>
        /// Error numbers are returned as hexadecimal numbers.
        /// </remarks>
        public event EventHandler<InfoTextChangedEventArgs> OnInfoTextChanged;
       
        /// <summary>
        /// The AI module code decides which modules are examined further; the other two initialise
        /// the info structs that the driver fills.
        /// </summary>
        private const uint _aiModuleType = 0x00030005;
        private const uint _generalModuleInfoType = 0x00030001;
        private const uint _basicBoardInfoType = 0x00020001;

        /// <summary>
        /// Caller-owned collection that is only appended to, so a second FindModules call adds the
        /// same modules again.
        /// </summary>
        private readonly ICollection<AnalogInputModule> _aiModules;
        /// <summary>
        /// Holds the adqOpen result: zero means the driver is open and CloseAdqDriver must close
        /// it, while NotOpen means there is nothing to close.
        /// </summary>
        private uint _adqOpenError = AdqCommon.NotOpen;

        /// <summary>
        /// Initializes an instance of the <see cref="ModuleLocator"/> class
        /// </summary>
        /// <param name="aiModules"> Collection that receives the found analog input modules </param>
        /// <param name="infoTextChangedEventHandler"> Event handler for information texts </param>
        public ModuleLocator(ICollection<AnalogInputModule> aiModules,
                             EventHandler<InfoTextChangedEventArgs> infoTextChangedEventHandler)
        {
            _aiModules = aiModules;
            OnInfoTextChanged += infoTextChangedEventHandler;
        }

        public void FindModules()
        {
            // Stored first so that CloseAdqDriver knows whether this instance opened the driver;
            // if the open fails, no board is scanned.
            _adqOpenError = OpenAdqDriver();
            if (_adqOpenError == 0)
            {
                // Zero when the board count query fails, so the loop body never runs.
                uint boardCount = GetNumberOfBoards();
                for (uint board = 0; board < boardCount; board++)
                {
                    // Get number of modules
                    uint error = AdqDriver.adqGetNumberOfModules(board, out uint moduleCount);
                    if (error != 0)
                    {
                        SetFunctionErrorInfo("adqGetNumberOfModules", error);
                        // A failing board is skipped, and later boards are still scanned.
                        continue;
                    }

                    GetModuleTypes(board, moduleCount);
                }
            }
        }


        private uint OpenAdqDriver()
        {
            uint error = AdqDriver.adqOpen();
            if (error != 0)
            {
                SetFunctionErrorInfo("adqOpen", error);
            }

            return error;
        }


        /// <summary>
        /// Get module types for all modules in a board
        /// </summary>
        private uint GetModuleTypes(uint boardIndex, uint numberOfModules)
        {
            // The returned value is the error of the last call made for the last module, and zero
            // when numberOfModules is zero.
            uint error = 0;
            for (uint module = 0; module < numberOfModules; module++)
            {
                error = AdqDriver.adqGetModuleType(boardIndex, module, out uint moduleType);
                if (error != 0)
                {
                    SetFunctionErrorInfo("adqGetModuleType", error);
                    continue;
                }
                switch (moduleType)
                {
                    // Only AI modules become objects; every other module type falls through and is
                    // ignored.
                    case _aiModuleType:
                        error = GetAiModuleInfo(boardIndex, module);
                        break;
                }
            }
            return error;
        }


        /// <summary>
        /// Stores an AI module
        /// </summary>
        private uint GetAiModuleInfo(uint boardIndex, uint moduleIndex)
        {
            AdqDriver.ADQGeneralModuleInfo generalInfo =
                new AdqDriver.ADQGeneralModuleInfo(_generalModuleInfoType);

            const uint aiInfoType = 0x00060000;
            AdqDriver.ADQAIModuleInfo aiModuleInfo =
                new AdqDriver.ADQAIModuleInfo(aiInfoType);

            // Allocate unmanaged memory for the ADQAIModuleInfo-struct, which might contain a large number of ranges
            IntPtr aiModuleInfoPtr = Marshal.AllocHGlobal((int)aiModuleInfo.Size);
            // The constructed struct is copied into the buffer first, so the buffer holds the info
            // type set by its constructor rather than uninitialised memory.
            Marshal.StructureToPtr(aiModuleInfo, aiModuleInfoPtr, false);
            
            uint error =
                AdqDriver.adqGetModuleInfo(boardIndex, moduleIndex, ref generalInfo, aiModuleInfo.Size,
                                           aiModuleInfoPtr, out uint returnedSize);

            // Marshal unmanaged data back to managed struct
            aiModuleInfo = (AdqDriver.ADQAIModuleInfo)Marshal.PtrToStructure(aiModuleInfoPtr, typeof(AdqDriver.ADQAIModuleInfo));
            // The buffer is freed before the error check, so it is released on both the failing
            // and the succeeding path; only the managed copy is used afterwards.
            Marshal.FreeHGlobal(aiModuleInfoPtr);

            if (error != 0)
            {
                SetFunctionErrorInfo("adqGetModuleInfo", error);
                return error;
            }
            
            // Active in debug builds only, and reached only after the call succeeded.
            Debug.Assert(aiModuleInfo.Size == returnedSize, 
                         $"Board {boardIndex}, Module {moduleIndex}: API-function adqGetModuleInfo info size does not match - " +
                         $"expected {aiModuleInfo.Size}, returned {returnedSize}");

            string boardName = GetBoardName(boardIndex);
            // Modules with a range table per channel are reported and skipped, because
            // AnalogInputModule builds one range list shared by all channels; error is zero here,
            // so the return signals success.
            if (aiModuleInfo.RangeInfoPerChannel)
            {
                UpdateInfoText($"{boardName}, Board {boardIndex}, Module {moduleIndex} has individual ranges.{Environment.NewLine}" +
                               $"Please update to a newer version of this program.");

                return error;
            }

            // Only modules with one of the two clock types accepted by IsClockControlledModule are
            // added; other modules are dropped without a message.
            if (IsClockControlledModule(generalInfo.ClockType))
            {
                // AnalogInputModule divides ClockBaseFrequencyHz by this value to compute
                // MaxFrequencyHz.
                Debug.Assert(generalInfo.ClockMinimumDivider != 0, 
                             $"Board {boardIndex}: The ClockMinimumDivider of the module {moduleIndex} is zero");

                // The constructor reads the channel count, the ranges and the clock values from
                // both structs.
                AnalogInputModule aiModule = new AnalogInputModule(boardName, boardIndex, moduleIndex,
                    ref generalInfo, ref aiModuleInfo);

                _aiModules.Add(aiModule);
            }

            return error;
        }
        
        private bool IsClockControlledModule(uint clockType)
        {
            // Any clock type code other than these two returns false.
            return clockType == 0x00080002
                   || clockType == 0x00080001;
        }


        private string GetBoardName(uint boardIndex)
        {
            AdqDriver.ADQBoardInfo adqBoardInfo =
                new AdqDriver.ADQBoardInfo(_basicBoardInfoType);
            uint error = AdqDriver.adqGetBoardInfo(boardIndex, ref adqBoardInfo);
            if (error != 0)
            {
                SetFunctionErrorInfo("adqGetBoardInfo", error);
                // On failure the board name is empty, and modules on that board are still created
                // with it.
                return "";
            }

            return adqBoardInfo.BoardName;
        }


        /// <summary>
        /// Closes connection to ADQ ADQAPI driver.
        /// </summary>
        /// <remarks>
        /// The method only closes the connection if it was opened by this class. If not connected to
        /// ADQAPI driver, the method exits without doing anything. 
        /// </remarks>
        public void CloseAdqDriver()
        {
            // Resetting to NotOpen afterwards makes a second call, or a call after a failed open,
            // do nothing.
            if (_adqOpenError == 0)
            {
                AdqDriver.adqClose();
                _adqOpenError = AdqCommon.NotOpen;
            }
        }


        private uint GetNumberOfBoards()
        {
            uint error = AdqDriver.adqGetNumberOfBoards(out uint boardCount);
            if (error != 0)
            {
                SetFunctionErrorInfo("adqGetNumberOfBoards", error);
                // Returning zero on failure lets FindModules skip the board loop without a
                // separate error path.
                return 0;
            }
            return boardCount;
        }


        private void SetFunctionErrorInfo(string functionName, uint adqError)
        {
            // Example: error 255 is shown as 0xFF, in uppercase hex without padding.
            UpdateInfoText($"API-function {functionName} returned Error number: 0x{adqError:X}");
        }


        private void UpdateInfoText(string text)
        {
            // Unlike AnalogInputModule.InfoText, this does not compare with the previous text, so
            // repeated identical messages each raise the event.
            InfoTextChangedEventArgs e = new InfoTextChangedEventArgs { InfoText = text };
            RaiseOnModuleInfoTextChanged(e);
        }


        /// <summary>
        /// Raises event OnInfoTextChanged
        /// </summary>
        protected virtual void RaiseOnModuleInfoTextChanged(InfoTextChangedEventArgs e)
        {
            // Does nothing when no handler is subscribed.
            OnInfoTextChanged?.Invoke(this, e);
        }
    }
}
