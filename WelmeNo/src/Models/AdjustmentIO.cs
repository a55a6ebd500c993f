/*
 * Runs the adjustment workflow for one analog module of a board, including the boot-time
 * adjustment id. Each public method pairs a driver request with copying values between the driver
 * and the module's stored value slots (Acquisition, Driver, Eeprom, Original). SetModule must be
 * called first, because every other method uses the module, its index and the board handle cached
 * there. Private wrappers send DeviceIoControl requests on the board handle with an overlapped
 * event, wait when the call reports error code 997, and return 0 on success or 1 on any failure.
 * Failures surface as a false result and as text in ErrorText, which bindings observe through
 * ObservableObject.
 */
using ALLDAQ_DLL.Devices.Boards;
using WelmeNo.Utility;
using GalaSoft.MvvmLight;
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace WelmeNo.Models
{
    public class AdjustmentIO : ObservableObject
    {
        /// <summary>
        /// Set by SetModule. AI methods cast it to AiModule and AO methods cast it to AoModule, so
        /// its runtime type decides which paths can succeed.
        /// </summary>
        private AnalogModule analogModule;
        /// <summary>
        /// Cached from the module's board at SetModule time. Every DeviceIoControl request in this
        /// class goes to this handle.
        /// </summary>
        private IntPtr boardHandle;
        /// <summary>
        /// Cached at SetModule. It is copied into each request's AdjustmentIoData and passed as the
        /// 4-byte input of the boot-id, reload and save requests.
        /// </summary>
        private uint moduleIndex;
        /// <summary>
        /// SetModule resets this backing field directly, so that reset raises no change
        /// notification.
        /// </summary>
        private string errorText;
        private string infoText;

        #region Public methods

        /// <summary>
        /// Must run before any other method. It caches the module index and board handle so later
        /// requests need not reach through the module. A null argument throws at the ModuleIndex
        /// access.
        /// </summary>
        public void SetModule(AnalogModule analogModule)
        {
            this.analogModule = analogModule;
            moduleIndex = analogModule.ModuleIndex;
            boardHandle = analogModule.Board.BoardHandle;
            errorText = string.Empty;
            infoText = string.Empty;
        }
        #endregion

        #region Protected methods
        /// <summary>
        /// Formats the code as eight uppercase hex digits, so a code of 26 appears as 0x0000001A
        /// after the function name.
        /// </summary>
        protected void SetErrorText(string functionName, uint adqError)
        {
            ErrorText = string.Format("API-function {0} returned Error code 0x{1:X8}", functionName, adqError);
        }
        #endregion

        #region Properties

        /// <summary>
        /// Successful calls never clear this text, so it keeps the last failure message until a
        /// later failure or SetModule replaces it.
        /// </summary>
        public string ErrorText
        {
            get { return errorText; }
            set
            {
                errorText = value;
                // Raised on every set, even when the text is unchanged, so a repeated identical
                // failure still notifies bindings.
                RaisePropertyChanged(() => ErrorText);
            }
        }

        public string InfoText
        {
            get { return infoText; }
            set
            {
                // Unlike ErrorText, this raises PropertyChanged only when the text actually
                // changes.
                if (infoText != value)
                {
                    infoText = value;
                    RaisePropertyChanged(() => InfoText);
                }
            }
        }


        #endregion

        //   ------------------- EEPROM and factory adjustments ------------------

        public void InitDefaultBootAdjustmentID()
        {
            // Reads this module's boot-time adjustment id from the driver.
            uint resultInt;
            uint adqError = AdqGetDefaultBootAdjustmentID(out resultInt);
            if (adqError != 0)
            {
                // On failure AdjustmentOnBoot keeps its previous value.
                ErrorText = string.Format("Error reading defaut boot adjustment. Error code 0x{0:X8}", adqError);
                return;
            }
            // The raw id is converted by AdqCommon.GetAdjustment before it is stored on the
            // module.
            analogModule.AdjustmentOnBoot = AdqCommon.GetAdjustment(resultInt);
        }

        /// <summary>
        /// Writes the boot-time adjustment id to the driver. The module's AdjustmentOnBoot is
        /// updated only after the driver accepted the write, so a rejected id is not shown on the
        /// module.
        /// </summary>
        public void SetDefaultBootAdjustmentID(uint adjustmentId)
        {
            uint adqError = AdqSetDefaultBootCalibrationID(adjustmentId);
            if (adqError != 0)
            {
                ErrorText = string.Format("Error writing defaut boot adjustment: {0}. Error code 0x{1:X8}", adjustmentId.ToString(), adqError);
                return;
            }
            analogModule.AdjustmentOnBoot = AdqCommon.GetAdjustment(adjustmentId);
        }


        //--------------------- Read / write current adjustment values

        public bool ApplyAiAdjustmentDataToDriver(uint channelIndex, uint selectedRangeIndex)
        {
            // Sends the module's Acquisition values for one channel and range to the driver, then
            // reads them back into the Driver slot so the module shows what the driver now holds.
            // Returns false without setting ErrorText when the module is not an AiModule.
            AiModule aiModule = analogModule as AiModule;
            if (aiModule != null)
            {
                AdjustmentIoData adjustmentIoData 
                    = aiModule.GetAiAdjustmentValues(AdjustmentValueType.Acquisition, moduleIndex, channelIndex, selectedRangeIndex);
                bool success = SetAdjustmentValuesToDriver(adjustmentIoData);
                if (success)
                {
                    // The read-back runs only after a successful write. Its own failure also sets
                    // ErrorText and yields false.
                    success = ReadAiModuleChannelAdjustmentValues(aiModule, channelIndex, selectedRangeIndex);
                }
                return success;
            }
            return false;
        }

        /// <summary>
        /// AO counterpart. GetAoAdjustmentValues is asked by module and range only, and the
        /// read-back request uses channel 0.
        /// </summary>
        public bool ApplyAoAdjustmentDataToDriver(uint selectedRangeIndex)
        {
            AoModule aoModule = analogModule as AoModule;
            if (aoModule != null)
            {
                AdjustmentIoData adjustmentIoData 
                    = aoModule.GetAoAdjustmentValues(AdjustmentValueType.Acquisition, moduleIndex, selectedRangeIndex);
                bool success = SetAdjustmentValuesToDriver(adjustmentIoData);
                if (success)
                {
                    success = ReadAoModuleChannelAdjustmentValues(aoModule, selectedRangeIndex);
                }
                return success;
            }
            return false;
        }

        /// <summary>
        /// Shared write path for applied values. The same wrapper also backs
        /// SetEepromValuesToDriver and SetUnadjustedValuesToDriver, which differ only in their
        /// message. The wrapper returns 1 on any failure, so this message reads Error code
        /// 0x00000001.
        /// </summary>
        private bool SetAdjustmentValuesToDriver(AdjustmentIoData adjustmentIoData)
        {
            uint adqError = ADQ_SetChannelCalibration(boardHandle, adjustmentIoData);
            if (adqError != 0)
            {
                ErrorText = string.Format("Error applying adjustment values. Error code 0x{0:X8}", adqError);
            }
            return (adqError == 0);
        }


        /// <summary>
        /// Restores one AI channel and range in the driver from the module's stored Eeprom values,
        /// then refreshes the Driver slot. No EEPROM request is made here.
        /// </summary>
        public bool ResetAiModuleChannelAdjustmentWithEepromValues(uint channelIndex, uint selectedRangeIndex)
        {
            AiModule aiModule = analogModule as AiModule;
            if (aiModule != null)
            {
                AdjustmentIoData adjustmentIoData 
                    = aiModule.GetAiAdjustmentValues(AdjustmentValueType.Eeprom, moduleIndex, channelIndex, selectedRangeIndex);
                bool success = SetEepromValuesToDriver(adjustmentIoData);
                if (success)
                {
                    success = ReadAiModuleChannelAdjustmentValues(aiModule, channelIndex, selectedRangeIndex);
                }
                return success;
            }
            return false;
        }

        /// <summary>
        /// Same request as SetAdjustmentValuesToDriver, with a message naming driver values.
        /// </summary>
        private bool SetEepromValuesToDriver(AdjustmentIoData adjustmentIoData)
        {
            uint adqError = ADQ_SetChannelCalibration(boardHandle, adjustmentIoData);
            if (adqError != 0)
            {
                ErrorText = string.Format("Error writing driver values. Error code 0x{0:X8}", adqError);
            }
            return (adqError == 0);
        }

        /// <summary>
        /// Nothing is sent to the driver here. Any module that is not an AiModule is cast to
        /// AoModule, so the module must be one of the two types or the cast throws.
        /// </summary>
        public void SetImportedAdjustmentValuesToAcquisition(List<AdjustmentIoData> adjustmentData, uint selectedRangeIndex)
        {
            // The imported values land in the Acquisition values, which the apply methods read.
            AdjustmentValueType[] valTypeArray = { AdjustmentValueType.Acquisition };
            if (analogModule is AiModule)
            {
                SetAiImportedAdjustmentValues((AiModule)analogModule, adjustmentData, valTypeArray, selectedRangeIndex);
            }
            else
            {
                SetAoImportedAdjustmentValues((AoModule)analogModule, adjustmentData, valTypeArray, selectedRangeIndex);
            }
        }
        /// <summary>
        /// Each entry is passed through with its own module, channel and range indexes, together
        /// with the selected range index. An empty list changes nothing.
        /// </summary>
        private void SetAiImportedAdjustmentValues(AiModule aiModule, 
            List<AdjustmentIoData> adjustmentData, AdjustmentValueType[] valTypeArray, uint selectedRangeIndex)
        {
            foreach (AdjustmentIoData adjustmentIoData in adjustmentData)
            {
                aiModule.SetAiAdjustmentValues(adjustmentIoData, valTypeArray, selectedRangeIndex);
            }
        }

        private void SetAoImportedAdjustmentValues(AoModule aoModule, 
            List<AdjustmentIoData> adjustmentData, AdjustmentValueType[] valTypeArray, uint selectedRangeIndex)
        {
            foreach (AdjustmentIoData adjustmentIoData in adjustmentData)
            {
                aoModule.SetAoAdjustmentValues(adjustmentIoData, valTypeArray, selectedRangeIndex);
            }
        }

        /// <summary>
        /// Reads factory values for the listed AI channels at one range into the Acquisition slot.
        /// The module is switched with ActivateFactoryAdjustment before reading. If that activation
        /// fails, no channel is read. Returns false without ErrorText for a non-AI module.
        /// </summary>
        public bool LoadAiFactoryAdjustmentValues(List<uint> channelIndexes, uint selectedRangeIndex)
        {
            bool success = false;
            if (analogModule is AiModule)
            {
                success = analogModule.ActivateFactoryAdjustment();
                if (success)
                {
                    success = LoadAiFactoryAdjustmentValues((AiModule)analogModule, channelIndexes, selectedRangeIndex);
                }
                // Runs whether activation or reading failed or not, so every path that called
                // ActivateFactoryAdjustment ends with this call.
                analogModule.ActivateSelectedUserAdjustment();
            }
            return success;
        }

        /// <summary>
        /// One AdjustmentIoData is reused for all channels, and each read resets its values first.
        /// The loop stops at the first failing read, leaving earlier channels already stored. An
        /// empty list returns true. For example, channels {0, 2} at range 1 issue two reads, (0,1)
        /// and then (2,1).
        /// </summary>
        private bool LoadAiFactoryAdjustmentValues(AiModule aiModule, List<uint> channelIndexes, uint selectedRangeIndex)
        {
            AdjustmentValueType[] valTypeArray = { AdjustmentValueType.Acquisition };
            AdjustmentIoData adjustmentIoData = new AdjustmentIoData(moduleIndex) { RangeIndex = selectedRangeIndex };
            foreach (uint channelIndex in channelIndexes)
            {
                adjustmentIoData.ChannelIndex = channelIndex;
                if (!ReadChannelAdjustmentValues(ref adjustmentIoData))
                {
                    return false;
                }
                aiModule.SetAiAdjustmentValues(adjustmentIoData, valTypeArray, selectedRangeIndex);
            }
            return true;
        }

        /// <summary>
        /// AO counterpart, wrapped in the same activate and restore calls. It makes a single read
        /// at channel 0 and the selected range.
        /// </summary>
        public bool LoadAoFactoryAdjustmentValues(uint selectedRangeIndex)
        {
            bool success = false;
            if (analogModule is AoModule)
            {
                success = analogModule.ActivateFactoryAdjustment();
                if (success)
                {
                    success = LoadAoFactoryAdjustmentValues((AoModule)analogModule, selectedRangeIndex);
                }
                analogModule.ActivateSelectedUserAdjustment();
            }
            return success;
        }

        private bool LoadAoFactoryAdjustmentValues(AoModule aoModule, uint selectedRangeIndex)
        {
            AdjustmentValueType[] valTypeArray = { AdjustmentValueType.Acquisition };
            AdjustmentIoData adjustmentIoData = new AdjustmentIoData(moduleIndex) { RangeIndex = selectedRangeIndex };
            if (!ReadChannelAdjustmentValues(ref adjustmentIoData))
            {
                return false;
            }
            aoModule.SetAoAdjustmentValues(adjustmentIoData, valTypeArray, selectedRangeIndex);
            return true;
        }


        /// <summary>
        /// Sends the values of a freshly constructed AdjustmentIoData for one channel and range to
        /// the driver, then refreshes the Driver slot. The read-back casts the module to AiModule,
        /// which throws for another type. The cast is reached only after a successful write.
        /// </summary>
        public bool InitAiModuleChannelAdjustmentValuesToUnadjusted(uint channelIndex, uint selectedRangeIndex)
        {
            AdjustmentIoData adjustmentIoData = new AdjustmentIoData(moduleIndex, channelIndex, selectedRangeIndex);
            bool success = SetUnadjustedValuesToDriver(adjustmentIoData);
            if (success)
            {
                success = ReadAiModuleChannelAdjustmentValues((AiModule)analogModule, channelIndex, selectedRangeIndex);
            }
            return success;
        }

        /// <summary>
        /// AO counterpart. ChannelIndex keeps its default of 0.
        /// </summary>
        public bool InitAoModuleChannelAdjustmentValuesToUnadjusted(uint selectedRangeIndex)
        {
            AdjustmentIoData adjustmentIoData = new AdjustmentIoData(moduleIndex) { RangeIndex = selectedRangeIndex };
            bool success = SetUnadjustedValuesToDriver(adjustmentIoData);
            if (success)
            {
                success = ReadAoModuleChannelAdjustmentValues((AoModule)analogModule, selectedRangeIndex);
            }
            return success;
        }

        /// <summary>
        /// Same request as SetAdjustmentValuesToDriver, with a message naming unadjusted values.
        /// </summary>
        private bool SetUnadjustedValuesToDriver(AdjustmentIoData adjustmentIoData)
        {
            uint adqError = ADQ_SetChannelCalibration(boardHandle, adjustmentIoData);
            if (adqError != 0)
            {
                ErrorText = string.Format("Error writing unadjusted values. Error code 0x{0:X8}", adqError);
            }
            return (adqError == 0);
        }

        /// <summary>
        /// Only the module index is sent. None of the module's stored slots change here.
        /// </summary>
        public bool SaveDriverAdjustmentsToEeprom()
        {
            uint adqError = ADQ_SaveCalibrationsToEEPROM();
            if (adqError != 0)
            {
                ErrorText = string.Format("Error writing to EEPROM. Error code 0x{0:X8}", adqError);
            }
            return (adqError == 0);
        }

        /// <summary>
        /// Fills DigitalAdjValues of the given object in place for its module, channel and range
        /// indexes. The loops below reuse one object and rely on this in-place update.
        /// </summary>
        private bool ReadChannelAdjustmentValues(ref AdjustmentIoData adjustmentIoData)
        {
            uint adqError = ADQ_AnalogChangeGetChannelCalibration(boardHandle, ref adjustmentIoData);
            if (adqError != 0)
            {
                ErrorText = string.Format("Error reading adjustment values. Error code 0x{0:X8}", adqError);
            }
            return (adqError == 0);
        }

        /// <summary>
        /// Sends a reload request for this module only. The module's stored slots are not refreshed
        /// here; ReadModuleAdjustmentValues does that.
        /// </summary>
        public bool ReloadAdjustmentDataFromEeprom()
        {
            uint adqError = ADQ_ReloadCalibrationFromEeprom(boardHandle, moduleIndex);
            if (adqError != 0)
            {
                ErrorText = string.Format("Error loading adjustment values from EEPROM. Error code 0x{0:X8}", adqError);
            }
            return (adqError == 0);
        }

        /// <summary>
        /// Dispatches by module type. A module that is neither AI nor AO yields false without
        /// ErrorText.
        /// </summary>
        public bool ReadInitialModuleAdjustmentValues(uint rangeIndex)
        {
            if (analogModule is AiModule)
            {
                return ReadInitialAiModuleAdjustmentValues((AiModule)analogModule, rangeIndex);
            }
            else if (analogModule is AoModule)
            {
                return ReadInitialAoModuleAdjustmentValues((AoModule)analogModule, rangeIndex);
            }
            return false;
        }

        /// <summary>
        /// Seeds every channel and range pair. The Acquisition slot gets unadjusted values, then
        /// the driver's current values go into Driver, Eeprom and Original. For example, 4 channels
        /// and 2 ranges give 8 reads in the order (0,0), (0,1), (1,0) and so on. A failure stops at
        /// that pair, with earlier pairs already stored.
        /// </summary>
        private bool ReadInitialAiModuleAdjustmentValues(AiModule aiModule, uint selectedRangeIndex)
        {
            AdjustmentIoData adjIoData = new AdjustmentIoData(moduleIndex);
            AdjustmentValueType[] unadjustedValType = { AdjustmentValueType.Acquisition };
            AdjustmentValueType[] valTypeArray = { AdjustmentValueType.Driver,
                                AdjustmentValueType.Eeprom, AdjustmentValueType.Original };
            for (uint channelCnt = 0; channelCnt < aiModule.NumberOfChannels; channelCnt++)
            {
                adjIoData.ChannelIndex = channelCnt;
                for (uint rangeCnt = 0; rangeCnt < aiModule.NumberOfRanges; rangeCnt++)
                {
                    // Must come before the Acquisition store, because the shared object still
                    // holds the previous pair's driver values.
                    adjIoData.SetToUnadjusted();
                    adjIoData.RangeIndex = rangeCnt;
                    // Stored before the read, because the read overwrites this same object in
                    // place.
                    aiModule.SetAiAdjustmentValues(adjIoData, unadjustedValType, selectedRangeIndex);
                    if (!ReadChannelAdjustmentValues(ref adjIoData))
                    {
                        return false;
                    }
                    aiModule.SetAiAdjustmentValues(adjIoData, valTypeArray, selectedRangeIndex);
                }
            }
            return true;
        }

        /// <summary>
        /// Same seeding for an AO module, over ranges only, with ChannelIndex fixed at 0.
        /// </summary>
        private bool ReadInitialAoModuleAdjustmentValues(AoModule aoModule, uint selectedRangeIndex)
        {
            AdjustmentIoData adjIoData = new AdjustmentIoData(moduleIndex);
            AdjustmentValueType[] unadjustedValType = { AdjustmentValueType.Acquisition };
            AdjustmentValueType[] valTypeArray = { AdjustmentValueType.Driver,
                                AdjustmentValueType.Eeprom, AdjustmentValueType.Original };
            adjIoData.ChannelIndex = 0;
            for (uint rangeCnt = 0; rangeCnt < aoModule.NumberOfRanges; rangeCnt++)
            {
                adjIoData.SetToUnadjusted();
                adjIoData.RangeIndex = rangeCnt;
                aoModule.SetAoAdjustmentValues(adjIoData, unadjustedValType, selectedRangeIndex);
                if (!ReadChannelAdjustmentValues(ref adjIoData))
                {
                    return false;
                }
                aoModule.SetAoAdjustmentValues(adjIoData, valTypeArray, selectedRangeIndex);
            }
            return true;
        }

        /// <summary>
        /// Refreshes only the Driver and Eeprom slots for all pairs. Acquisition and Original keep
        /// their values.
        /// </summary>
        public bool ReadModuleAdjustmentValues(uint rangeIndex)
        {
            if (analogModule is AiModule)
            {
                return ReadAiModuleAdjustmentValues((AiModule)analogModule, rangeIndex);
            }
            else if (analogModule is AoModule)
            {
                return ReadAoModuleAdjustmentValues((AoModule)analogModule, rangeIndex);
            }
            return false;
        }

        /// <summary>
        /// Unlike the initial read, there is no unadjusted reset here. Each read simply overwrites
        /// the shared object before it is stored.
        /// </summary>
        private bool ReadAiModuleAdjustmentValues(AiModule aiModule, uint selectedRangeIndex)
        {
            AdjustmentIoData adjIoData = new AdjustmentIoData(moduleIndex);
            AdjustmentValueType[] valTypeArray = { AdjustmentValueType.Driver, AdjustmentValueType.Eeprom };
            for (uint channelCnt = 0; channelCnt < aiModule.NumberOfChannels; channelCnt++)
            {
                adjIoData.ChannelIndex = channelCnt;
                for (uint rangeCnt = 0; rangeCnt < aiModule.NumberOfRanges; rangeCnt++)
                {
                    adjIoData.RangeIndex = rangeCnt;
                    if (!ReadChannelAdjustmentValues(ref adjIoData))
                    {
                        return false;
                    }
                    aiModule.SetAiAdjustmentValues(adjIoData, valTypeArray, selectedRangeIndex);
                }
            }
            return true;
        }

        /// <summary>
        /// ChannelIndex is never set here and keeps its default of 0.
        /// </summary>
        private bool ReadAoModuleAdjustmentValues(AoModule aoModule, uint selectedRangeIndex)
        {
            AdjustmentIoData adjIoData = new AdjustmentIoData(moduleIndex);
            AdjustmentValueType[] valTypeArray = { AdjustmentValueType.Driver, AdjustmentValueType.Eeprom };
            for (uint rangeCnt = 0; rangeCnt < aoModule.NumberOfRanges; rangeCnt++)
            {
                adjIoData.RangeIndex = rangeCnt;
                if (!ReadChannelAdjustmentValues(ref adjIoData))
                {
                    return false;
                }
                aoModule.SetAoAdjustmentValues(adjIoData, valTypeArray, selectedRangeIndex);
            }
            return true;
        }

        /// <summary>
        /// Refreshes only the Driver slot for one pair. It serves as the read-back after each
        /// channel write above.
        /// </summary>
        private bool ReadAiModuleChannelAdjustmentValues(AiModule aiModule, uint channelIndex, uint selectedRangeIndex)
        {
            AdjustmentIoData adjIoData = new AdjustmentIoData(moduleIndex, channelIndex, selectedRangeIndex);
            AdjustmentValueType[] valTypeArray = { AdjustmentValueType.Driver };
            bool success = ReadChannelAdjustmentValues(ref adjIoData);
            if (!success)
            {
                return false;
            }
            aiModule.SetAiAdjustmentValues(adjIoData, valTypeArray, selectedRangeIndex);
            return success;
        }

        /// <summary>
        /// AO counterpart at channel 0 and the selected range.
        /// </summary>
        private bool ReadAoModuleChannelAdjustmentValues(AoModule aoModule, uint selectedRangeIndex)
        {
            AdjustmentIoData adjIoData = new AdjustmentIoData(moduleIndex) { RangeIndex = selectedRangeIndex };
            AdjustmentValueType[] valTypeArray = { AdjustmentValueType.Driver };
            bool success = ReadChannelAdjustmentValues(ref adjIoData);
            if (!success)
            {
                return false;
            }
            aoModule.SetAoAdjustmentValues(adjIoData, valTypeArray, selectedRangeIndex);
            return success;
        }


        //-------------- Driver IOCTL functions -------
        private uint AdqGetDefaultBootAdjustmentID(out uint adjustmentId)
        {

            // Preset so the out parameter is assigned on every path and the output buffer starts
            // as four zero bytes.
            adjustmentId = 0;

            // The module index goes out as its 4-byte machine-order representation, and the reply
            // is read back the same way.
            byte[] inBytes = BitConverter.GetBytes(moduleIndex);
            byte[] outBytes = BitConverter.GetBytes(adjustmentId);

            AdqDriverInternal.OVERLAPPED overlapped = new AdqDriverInternal.OVERLAPPED();
            // Creates a manual-reset event that starts unsignaled and is attached to the
            // overlapped structure for this request.
            IntPtr eventHandle = AdqDriverInternal.CreateEvent(IntPtr.Zero, true, false, null);
            overlapped.hEvent = eventHandle;
            IntPtr ptrOverlapped = new StructMarshaller(overlapped).IntPointer;

            bool success = AdqDriverInternal.DeviceIoControl(boardHandle, AdqDriverInternal.IOCTL_ADQ_ANALOG_GET_DEFAULT_CALIBRATION,
                inBytes, 4, outBytes, 4, out int bytesReturned, ptrOverlapped);
            // On error code 997 the code waits on the event without a timeout, then takes the
            // final status from GetOverlappedResult. Any other failure skips the wait and stays a
            // failure.
            if (!success && 997 == Marshal.GetLastWin32Error())
            {
                AdqDriverInternal.WaitForSingleObject(eventHandle, -1);
                success = AdqDriverInternal.GetOverlappedResult(boardHandle, ptrOverlapped, out bytesReturned, true);
            }

            // Closed on both paths before the result is checked, so the event handle does not
            // outlive the call.
            AdqDriverInternal.CloseHandle(eventHandle);

            // Any failure maps to 1 and an id of 0, not to the Win32 error.
            if (!success)
            {
                adjustmentId = 0;
                return 1;
            }

            adjustmentId = BitConverter.ToUInt32(outBytes, 0);
            return 0;
        }

        private uint ADQ_AnalogChangeGetChannelCalibration(IntPtr handleBoard, ref AdjustmentIoData adjustmentIoData)
        {

            // Values are reset before the request. On failure the reply is not copied back, so the
            // caller's object keeps what SetValue(0) left.
            adjustmentIoData.DigitalAdjValues.SetValue(0);

            AdqDriverInternal.OVERLAPPED overlapped = new AdqDriverInternal.OVERLAPPED();
            AdqDriverInternal.IOCTLADQAnalogGetChannelCalibrationIn adqAnalogGetIn
                = new AdqDriverInternal.IOCTLADQAnalogGetChannelCalibrationIn();
            AdqDriverInternal.IOCTLADQAnalogGetChannelCalibrationOut adqAnalogGetOut
                = new AdqDriverInternal.IOCTLADQAnalogGetChannelCalibrationOut();

            adqAnalogGetIn.ModuleIndex = adjustmentIoData.ModuleIndex;
            adqAnalogGetIn.ChannelIndex = adjustmentIoData.ChannelIndex;
            adqAnalogGetIn.RangeIndex = adjustmentIoData.RangeIndex;
            // The input carries module, channel and range indexes. The output buffer receives two
            // nominal and actual value pairs.
            IntPtr pAdqAnalogGetIn = new StructMarshaller(adqAnalogGetIn).IntPointer;
            IntPtr pAdqAnalogGetOut = new StructMarshaller(adqAnalogGetOut).IntPointer;

            IntPtr eventHandle = AdqDriverInternal.CreateEvent(IntPtr.Zero, true, false, null);
            overlapped.hEvent = eventHandle;
            IntPtr ptrOverlapped = new StructMarshaller(overlapped).IntPointer;
            bool success
               = AdqDriverInternal.DeviceIoControl(handleBoard, AdqDriverInternal.IOCTL_ADQ_ANALOG_GET_CHANNEL_CALIBRATION,
                                                    pAdqAnalogGetIn, AdqDriverInternal.SizeOfIOCTLADQAnalogGetChannelCalibrationIn(),
                                                    pAdqAnalogGetOut, AdqDriverInternal.SizeOfIOCTLADQAnalogGetChannelCalibrationOut(),
                                                    out int bytesReturned, ptrOverlapped);
            if (!success && 997 == Marshal.GetLastWin32Error())
            {
                AdqDriverInternal.WaitForSingleObject(eventHandle, -1);
                success = AdqDriverInternal.GetOverlappedResult(handleBoard, ptrOverlapped, out bytesReturned, true);
            }

            AdqDriverInternal.CloseHandle(eventHandle);

            // The output is copied back from unmanaged memory before the success check, but its
            // values are used only when the call succeeded.
            adqAnalogGetOut = (AdqDriverInternal.IOCTLADQAnalogGetChannelCalibrationOut)Marshal
                     .PtrToStructure(pAdqAnalogGetOut, typeof(AdqDriverInternal.IOCTLADQAnalogGetChannelCalibrationOut));
            if (!success)
            {
                return 1;
            }

            // Copies both pairs into the caller's object in place, which is why callers can reuse
            // one instance.
            adjustmentIoData.DigitalAdjValues.Nominal1 = adqAnalogGetOut.NominalValue1;
            adjustmentIoData.DigitalAdjValues.Actual1 = adqAnalogGetOut.ActualValue1;
            adjustmentIoData.DigitalAdjValues.Nominal2 = adqAnalogGetOut.NominalValue2;
            adjustmentIoData.DigitalAdjValues.Actual2 = adqAnalogGetOut.ActualValue2;
            return 0;
        }

        /// <summary>
        /// The moduleIndex parameter shadows the field. It is passed by ref as the 4-byte input,
        /// with no output bytes expected.
        /// </summary>
        private uint ADQ_ReloadCalibrationFromEeprom(IntPtr handleBoard, uint moduleIndex)
        {

            AdqDriverInternal.OVERLAPPED overlapped = new AdqDriverInternal.OVERLAPPED();
            IntPtr eventHandle = AdqDriverInternal.CreateEvent(IntPtr.Zero, true, false, null);
            overlapped.hEvent = eventHandle;
            IntPtr ptrOverlapped = new StructMarshaller(overlapped).IntPointer;

            bool success = AdqDriverInternal.DeviceIoControl(handleBoard, AdqDriverInternal.IOCTL_ADQ_ANALOG_RELOAD_CALIBRATION_FROM_EEPROM,
                 ref moduleIndex, 4, out uint outBytes, 0, out int bytesReturned, ptrOverlapped);
            if (!success && 997 == Marshal.GetLastWin32Error())
            {
                AdqDriverInternal.WaitForSingleObject(eventHandle, -1);
                success = AdqDriverInternal.GetOverlappedResult(handleBoard, ptrOverlapped, out bytesReturned, true);
            }

            AdqDriverInternal.CloseHandle(eventHandle);

            if (!success)
            {
                return 1;
            }
            return 0;
        }


        private uint AdqSetDefaultBootCalibrationID(uint calibrationSet)
        {
            // The input struct holds the module index and the new id. No output buffer is passed,
            // only a zero pointer with length 0.
            AdqDriverInternal.IOCTLADQAnalogSetDefaultCalibrationIn adqSetDefaultCalIn
                = new AdqDriverInternal.IOCTLADQAnalogSetDefaultCalibrationIn();

            adqSetDefaultCalIn.ModuleIndex = moduleIndex;
            adqSetDefaultCalIn.Calibration = calibrationSet;
            IntPtr pAdqBuf = new StructMarshaller(adqSetDefaultCalIn).IntPointer;

            AdqDriverInternal.OVERLAPPED overlapped = new AdqDriverInternal.OVERLAPPED();
            IntPtr eventHandle = AdqDriverInternal.CreateEvent(IntPtr.Zero, true, false, null);
            overlapped.hEvent = eventHandle;
            IntPtr ptrOverlapped = new StructMarshaller(overlapped).IntPointer;
            IntPtr pData = IntPtr.Zero;

            bool success
                = AdqDriverInternal.DeviceIoControl(boardHandle, AdqDriverInternal.IOCTL_ADQ_ANALOG_SET_DEFAULT_CALIBRATION,
                     pAdqBuf, AdqDriverInternal.SizeOfIOCTLADQAnalogSetDefaultCalibrationIn(), pData, 0,
                                                out int bytesReturned, ptrOverlapped);
            if (!success && 997 == Marshal.GetLastWin32Error())
            {
                AdqDriverInternal.WaitForSingleObject(eventHandle, -1);
                success = AdqDriverInternal.GetOverlappedResult(boardHandle, ptrOverlapped, out bytesReturned, true);
            }

            AdqDriverInternal.CloseHandle(eventHandle);

            if (!success)
            {
                return 1;
            }
            return 0;
        }

        private uint ADQ_SetChannelCalibration(IntPtr handleBoard, AdjustmentIoData adjustmentIoData)
        {
            // Packs the object's indexes and both nominal and actual pairs into the input struct.
            // The driver returns no data.
            AdqDriverInternal.IOCTLADQAnalogSetChannelCalibrationIn adqSetCalIn
                = new AdqDriverInternal.IOCTLADQAnalogSetChannelCalibrationIn();

            adqSetCalIn.ModuleIndex = adjustmentIoData.ModuleIndex;
            adqSetCalIn.ChannelIndex = adjustmentIoData.ChannelIndex;
            adqSetCalIn.RangeIndex = adjustmentIoData.RangeIndex;
            adqSetCalIn.NominalValue1 = adjustmentIoData.DigitalAdjValues.Nominal1;
            adqSetCalIn.ActualValue1 = adjustmentIoData.DigitalAdjValues.Actual1;
            adqSetCalIn.NominalValue2 = adjustmentIoData.DigitalAdjValues.Nominal2;
            adqSetCalIn.ActualValue2 = adjustmentIoData.DigitalAdjValues.Actual2;
            IntPtr pAdqBuf = new StructMarshaller(adqSetCalIn).IntPointer;

            AdqDriverInternal.OVERLAPPED overlapped = new AdqDriverInternal.OVERLAPPED();
            IntPtr eventHandle = AdqDriverInternal.CreateEvent(IntPtr.Zero, true, false, null);
            overlapped.hEvent = eventHandle;
            IntPtr ptrOverlapped = new StructMarshaller(overlapped).IntPointer;
            IntPtr pData = IntPtr.Zero;

            bool success
                = AdqDriverInternal.DeviceIoControl(handleBoard, AdqDriverInternal.IOCTL_ADQ_ANALOG_SET_CHANNEL_CALIBRATION,
                     pAdqBuf, AdqDriverInternal.SizeOfIOCTLADQAnalogSetChannelCalibrationIn(), pData, 0,
                                                out int bytesReturned, ptrOverlapped);
            if (!success && 997 == Marshal.GetLastWin32Error())
            {
                AdqDriverInternal.WaitForSingleObject(eventHandle, -1);
                success = AdqDriverInternal.GetOverlappedResult(handleBoard, ptrOverlapped, out bytesReturned, true);
            }

            AdqDriverInternal.CloseHandle(eventHandle);

            if (!success)
            {
                return 1;
            }
            return 0;
        }


        private uint ADQ_SaveCalibrationsToEEPROM()
        {
            // Uses the moduleIndex field by ref as its 4-byte input. The output length is 0, so
            // outBytes receives nothing.
            AdqDriverInternal.OVERLAPPED overlapped = new AdqDriverInternal.OVERLAPPED();
            IntPtr eventHandle = AdqDriverInternal.CreateEvent(IntPtr.Zero, true, false, null);
            overlapped.hEvent = eventHandle;
            IntPtr ptrOverlapped = new StructMarshaller(overlapped).IntPointer;

            bool success = AdqDriverInternal.DeviceIoControl(boardHandle, AdqDriverInternal.IOCTL_ADQ_ANALOG_SAVE_CALIBRATIONS_TO_EEPROM,
                ref moduleIndex, 4, out uint outBytes, 0, out int bytesReturned, ptrOverlapped);
            if (!success && 997 == Marshal.GetLastWin32Error())
            {
                AdqDriverInternal.WaitForSingleObject(eventHandle, -1);
                success = AdqDriverInternal.GetOverlappedResult(boardHandle, ptrOverlapped, out bytesReturned, true);
            }

            AdqDriverInternal.CloseHandle(eventHandle);

            if (!success)
            {
                return 1;
            }

            return 0;
        }
    }
}
