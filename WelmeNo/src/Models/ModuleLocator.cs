/*
 * Opens the ADQ driver, finds where its native library was loaded from, and builds a model of each
 * installed board and its modules. Control runs in this order: InitModuleLocator calls
 * OpenAdqDriver, then GetDllPath, then GetAdqSystemInfo. The system-info step calls GetBoards,
 * which calls GetBoardInfo for each board. That calls GetModules, which calls GetModuleTypes,
 * which hands each module to a type-specific Get*ModuleInfo method. Those methods may call
 * GetIrqInfo. Each failed driver call adds a text line to _errorList, which DataErrorText exposes.
 * _adqOpenError tracks whether the driver is open, so Refresh, CloseAdqDriver and Dispose know
 * whether adqClose is needed.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;
using ALLDAQ_DLL.Devices.Boards;
using WelmeNo.Utility;

namespace WelmeNo.Models
{
   /// <summary>
   /// Derives from the MvvmLight ObservableObject so it can be bound in views, and implements
   /// IDisposable so the driver opened in InitModuleLocator can be closed deterministically.
   /// </summary>
   public class ModuleLocator : GalaSoft.MvvmLight.ObservableObject, IDisposable
    {
      #region Attributes

      /// <summary>
      /// Holds NotOpen until adqOpen succeeds, then Ok. CloseAdqDriver only calls adqClose when
      /// this is Ok, and resets it to NotOpen afterwards.
      /// </summary>
      private uint _adqOpenError = AdqCommon.NotOpen;
      /// <summary>
      /// Collects readable error messages from every stage of the scan. Only Refresh clears it, so
      /// repeated InitModuleLocator calls without Refresh append to earlier messages.
      /// </summary>
      private readonly List<string> _errorList = new List<string>();
      /// <summary>
      /// Used only to supply DotNetVersion.
      /// </summary>
      readonly SystemInfo _systemInfo = new SystemInfo();
      private AdjustmentIO _adjustmentIo;

      public void InitModuleLocator()
      {
         // Only DllNotFoundException is caught, which the runtime raises when a P/Invoke target
         // library cannot be loaded. Driver status codes are reported through AddErrorInfo instead
         // of exceptions.
         try
         {
            // If the driver does not open, OpenAdqDriver has already recorded the error, and no
            // path, version or boards are read.
            _adqOpenError = OpenAdqDriver();
            if (_adqOpenError != AdqCommon.Ok)
            {
               return;
            }

            GetDllPath();
            GetAdqSystemInfo();
         }
         catch (DllNotFoundException exception)
         {
            // If the exception comes from adqOpen itself, the assignment above never runs, so
            // _adqOpenError keeps its previous value (NotOpen on a fresh instance or after
            // Refresh).
            _errorList.Add("The CYNOTEC device driver is not properly installed." + Environment.NewLine + exception.Message);
         }
      }

      /// <summary>
      /// Filled by GetBoardInfo in board-index order. The list instance never changes; Refresh only
      /// clears its contents.
      /// </summary>
      public List<Board> Boards { get; } = new List<Board>();

      /// <summary>
      /// Created on first access and then reused for the life of this object. Refresh does not
      /// replace it.
      /// </summary>
      public AdjustmentIO AdjustmentIo
      {
         get
         {
            if (_adjustmentIo == null)
            {
               _adjustmentIo = new AdjustmentIO();
            }

            return _adjustmentIo;
         }
      }

      /// <summary>
      /// Resets state before rescanning, so that Boards and the error text reflect only the new
      /// scan.
      /// </summary>
      public void Refresh()
      {
         Boards.Clear();
         _errorList.Clear();
         // adqClose is called here without checking _adqOpenError, unlike CloseAdqDriver. Setting
         // NotOpen right after lets InitModuleLocator reopen from a known state.
         ALLDAQ_DLL.Devices.Boards.AdqDriver.adqClose();
         _adqOpenError = AdqCommon.NotOpen;
         InitModuleLocator();
      }

      /// <summary>
      /// Gives one message per line, or an empty string when no error was recorded.
      /// </summary>
      public string DataErrorText => string.Join(Environment.NewLine, _errorList.ToArray());

      private void GetDllPath()
      {
         // Reset first, so a path found by an earlier scan does not survive a scan in which
         // neither lookup succeeds.
         LibraryPath = string.Empty;
         
         // Use this path on 64 bit OS and 32 bit mode
         if (Environment.Is64BitOperatingSystem && !Environment.Is64BitProcess)
         {
            // On a 64-bit OS, SpecialFolder.SystemX86 resolves to the 32-bit system folder. A
            // 32-bit process looks for the library file there directly.
            string path = System.IO.Path.Combine( Environment.GetFolderPath(Environment.SpecialFolder.SystemX86), "adqDevice_64.dll");
            if (File.Exists(path))
            {
               LibraryPath = path;
            }
         }

         // Reached in a 64-bit process, or when the file was not found above. In that case the
         // path is read from the module already loaded into this process.
         if (String.IsNullOrEmpty(LibraryPath))
         {
            IntPtr handle;
            // Looks up the already loaded library by name. If it is not loaded, retVal is false
            // and LibraryPath stays empty.
            bool retVal = AdqInterop.GetModuleHandleEx(0x00000002, "adqDevice_64.dll", out handle);
            if (retVal)
            {
               // The buffer capacity and the size passed to GetModuleFileName are both MAX_PATH,
               // so the returned name is limited to that many characters.
               StringBuilder path = new StringBuilder(MAX_PATH);
               AdqInterop.GetModuleFileName(handle, path, MAX_PATH);
               LibraryPath = path.ToString();
            }
         }
      }
      const int MAX_PATH = 260;

      private uint OpenAdqDriver()
      {
         // Every other driver call in this class needs this to have succeeded first;
         // InitModuleLocator returns early otherwise.
         uint error = ALLDAQ_DLL.Devices.Boards.AdqDriver.adqOpen();
         if (error != AdqCommon.Ok)
         {
            AddErrorInfo("adqOpen", error);
         }

         return error;
      }

      private uint GetAdqSystemInfo()
      {
         // The struct is created with its info id (ADQ_INFO_SYSTEM_INFO) and passed by ref for the
         // driver to fill in. The same pattern is used for the board, module and IRQ info structs
         // below.
         ALLDAQ_DLL.Devices.Boards.AdqDriver.ADQSystemInfo systemInfo = new ALLDAQ_DLL.Devices.Boards.AdqDriver.ADQSystemInfo((uint) ALLDAQ_DLL.Devices.Boards.AdqDriver.ADQInfoId.ADQ_INFO_SYSTEM_INFO);
         uint error = ALLDAQ_DLL.Devices.Boards.AdqDriver.adqGetSystemInfo(ref systemInfo);
         if (error == AdqCommon.Ok)
         {
            // LibraryVersion and the board list are only updated on success. After a failed call,
            // LibraryVersion keeps whatever an earlier scan set.
            LibraryVersion = systemInfo.DLLVersion;
            GetBoards(systemInfo.NumberOfBoards);
         }
         else
         {
            AddErrorInfo("adqGetSystemInfo", error);
         }

         return error;
      }

      private void AddErrorInfo(string functionName, uint adqError)
      {
         // Formats the code as uppercase hex without padding. For example, the code 11 set in
         // GetAiModuleInfo gives "API-function GetAiModuleInfo returned Error number: 0xB".
         string errorText = $"API-function {functionName} returned Error number: 0x{adqError:X}";
         _errorList.Add(errorText);
      }

      private void GetBoards(uint numberOfBoards)
      {
         // A single struct is reused for every board, and adqGetBoardInfo overwrites it each time.
         // Board receives it by ref during construction.
         ALLDAQ_DLL.Devices.Boards.AdqDriver.ADQBoardInfo boardInfo = new ALLDAQ_DLL.Devices.Boards.AdqDriver.ADQBoardInfo((uint) ALLDAQ_DLL.Devices.Boards.AdqDriver.ADQInfoId.ADQ_INFO_BOARD_INFO);
         // Boards are indexed 0 to numberOfBoards-1; a count of 0 adds no boards. Per-board status
         // codes are not passed back to GetAdqSystemInfo and only appear in _errorList.
         for (uint boardIndex = 0; boardIndex < numberOfBoards; boardIndex++)
         {
            GetBoardInfo(boardIndex, ref boardInfo);
         }
      }

      private uint GetBoardInfo(uint boardIndex, ref ALLDAQ_DLL.Devices.Boards.AdqDriver.ADQBoardInfo boardInfo)
      {
         uint error;
         IntPtr boardHandle;
         // The handle must be obtained before the board info is read. If either call fails, that
         // board is skipped and the loop in GetBoards moves on to the next index.
         if ((error = AdqDriverInternal.adqGetBoardHandle(boardIndex, out boardHandle)) == AdqCommon.Ok)
         {
            if ((error = ALLDAQ_DLL.Devices.Boards.AdqDriver.adqGetBoardInfo(boardIndex, ref boardInfo)) == AdqCommon.Ok)
            {
               // The board is added to Boards before its modules are queried. A board whose module
               // enumeration fails is still listed, with whatever modules were added before the
               // failure.
               Board board = new Board(this, boardHandle, boardIndex, ref boardInfo);
               Boards.Add(board);
               error = GetModules(board);
            }
            else
            {
               AddErrorInfo("adqGetBoardInfo", error);
            }
         }
         else
         {
            AddErrorInfo("adqGetBoardHandle", error);
         }

         return error;
      }

      // Modules index 0..N given by GetNumberOfModules()
      private uint GetModules(Board board)
      {
         uint error;

         // If the module count cannot be read, the board keeps no modules and the driver code is
         // returned to GetBoardInfo.
         if ((error = ALLDAQ_DLL.Devices.Boards.AdqDriver.adqGetNumberOfModules(board.BoardIndex, out uint numberOfModules)) != AdqCommon.Ok)
         {
            AddErrorInfo("adqGetNumberOfModules", error);
            return error;
         }

         error = GetModuleTypes(board, numberOfModules);
         return error;
      }

      private uint GetModuleTypes(Board board, uint numberOfModules)
      {
         // Starts at 0, so a board with no modules returns 0 without any driver call.
         uint error = 0;
         // The value returned after the loop is the status of the last module index handled. Each
         // failure along the way is still recorded in _errorList.
         for (uint moduleIndex = 0; moduleIndex < numberOfModules; moduleIndex++)
         {
            // A module type that matches none of the branches below gets no object and no error
            // message, and error keeps the value from the previous index.
            if ((error = ALLDAQ_DLL.Devices.Boards.AdqDriver.adqGetModuleType(board.BoardIndex, moduleIndex , out uint moduleType)) != AdqCommon.Ok)
            {
               AddErrorInfo("adqGetModuleType", error);
            }
            else if (moduleType == (uint)ALLDAQ_DLL.Devices.Boards.AdqDriver.ADQModuleID.DIO)
            {
               error = GetDioModuleInfo(board, moduleIndex);
            }
            else if (moduleType == (uint)ALLDAQ_DLL.Devices.Boards.AdqDriver.ADQModuleID.DO)
            {
               error = GetDoModuleInfo(board, moduleIndex);
            }
            else if (moduleType == (uint)ALLDAQ_DLL.Devices.Boards.AdqDriver.ADQModuleID.DI)
            {
               error = GetDiModuleInfo(board, moduleIndex);
            }
            else if (moduleType == (uint)ALLDAQ_DLL.Devices.Boards.AdqDriver.ADQModuleID.AI)
            {
               error = GetAiModuleInfo(board, moduleIndex);
            }
            else if (moduleType == (uint)ALLDAQ_DLL.Devices.Boards.AdqDriver.ADQModuleID.AO)
            {
               error = GetAoModuleInfo(board, moduleIndex);
            }
            else if (moduleType == (uint)ALLDAQ_DLL.Devices.Boards.AdqDriver.ADQModuleID.CNTR)
            {
               error = GetCntrModuleInfo(board, moduleIndex);
            }
            else if (moduleType == (uint)ALLDAQ_DLL.Devices.Boards.AdqDriver.ADQModuleID.IRQ)
            {
               error = GetExtIrqModuleInfo(board, moduleIndex);
            }
            else if (moduleType == (uint)ALLDAQ_DLL.Devices.Boards.AdqDriver.ADQModuleID.I2C)
            {
               error = GetI2cModuleInfo(board, moduleIndex);
            }
            else if (moduleType == (uint)ALLDAQ_DLL.Devices.Boards.AdqDriver.ADQModuleID.PWM)
            {
               error = GetPwmModuleInfo(board, moduleIndex);
            }
            else if (moduleType == (uint)ALLDAQ_DLL.Devices.Boards.AdqDriver.ADQModuleID.FIN)
            {
               error = GetFinModuleInfo(board, moduleIndex);
            }
            else if (moduleType == (uint)ALLDAQ_DLL.Devices.Boards.AdqDriver.ADQModuleID.I2SO)
            {
               error = GetI2soModuleInfo(board, moduleIndex);
            }
         }

         return error;
      }

      private uint GetDioModuleInfo(Board board, uint moduleIndex)
      {
         uint error;
         ALLDAQ_DLL.Devices.Boards.AdqDriver.ADQGeneralModuleInfo generalModuleInfo = new ALLDAQ_DLL.Devices.Boards.AdqDriver.ADQGeneralModuleInfo((uint)ALLDAQ_DLL.Devices.Boards.AdqDriver.ADQInfoId.ADQ_INFO_MODULE_INFO);
         ALLDAQ_DLL.Devices.Boards.AdqDriver.ADQDIOModuleInfo digitalModuleInfo = new ALLDAQ_DLL.Devices.Boards.AdqDriver.ADQDIOModuleInfo((uint)ALLDAQ_DLL.Devices.Boards.AdqDriver.ADQInfoId.ADQ_INFO_MODULE_DIO_INFO);
         // structMarshaller supplies an unmanaged buffer that the driver fills with the
         // type-specific info block. Its Size tells the driver how many bytes it may write.
         using (StructMarshaller structMarshaller = new StructMarshaller(digitalModuleInfo))
         {
            IntPtr moduleInfoBuffer = structMarshaller.IntPointer;
            uint numInfo;
            error = ALLDAQ_DLL.Devices.Boards.AdqDriver.adqGetModuleInfo(board.BoardIndex, moduleIndex, ref generalModuleInfo, digitalModuleInfo.Size, moduleInfoBuffer, out numInfo);
            // The buffer is copied back into the managed struct while structMarshaller is still in
            // scope, before its using block disposes it. The copy is made even when the call
            // failed, but then the early return below discards it.
            digitalModuleInfo = (ALLDAQ_DLL.Devices.Boards.AdqDriver.ADQDIOModuleInfo)Marshal.PtrToStructure(moduleInfoBuffer, typeof(ALLDAQ_DLL.Devices.Boards.AdqDriver.ADQDIOModuleInfo));
         }

         if (error != AdqCommon.Ok)
         {
            AddErrorInfo("GetDigitalModuleInfo", error);
            return error;
         }

         DioModule module = new DioModule(board, moduleIndex, ref generalModuleInfo, ref digitalModuleInfo);
         // Only modules that report themselves as IRQ sources get their interrupt details.
         // GetIrqInfo's status is ignored here; on failure the module is added without SetIrq
         // having been called.
         if (generalModuleInfo.IsIRQSource)
         {
            GetIrqInfo(board.BoardIndex, module);
         }

         board.AddModule(module);
         return error;
      }

      private uint GetDoModuleInfo(Board board, uint moduleIndex)
      {
         uint error;
         ALLDAQ_DLL.Devices.Boards.AdqDriver.ADQGeneralModuleInfo generalModuleInfo = new ALLDAQ_DLL.Devices.Boards.AdqDriver.ADQGeneralModuleInfo((uint)ALLDAQ_DLL.Devices.Boards.AdqDriver.ADQInfoId.ADQ_INFO_MODULE_INFO);
         ALLDAQ_DLL.Devices.Boards.AdqDriver.ADQDIOModuleInfo digitalModuleInfo = new ALLDAQ_DLL.Devices.Boards.AdqDriver.ADQDIOModuleInfo((uint)ALLDAQ_DLL.Devices.Boards.AdqDriver.ADQInfoId.ADQ_INFO_MODULE_DIO_INFO);
       
         // Output-only modules reuse the DIO info struct and its ADQ_INFO_MODULE_DIO_INFO id, so
         // the layout and driver query are the same as in GetDioModuleInfo.
         using (StructMarshaller structMarshaller = new StructMarshaller(digitalModuleInfo))
         {
            IntPtr moduleInfoBuffer = structMarshaller.IntPointer;
            uint numInfo;
            error = ALLDAQ_DLL.Devices.Boards.AdqDriver.adqGetModuleInfo(board.BoardIndex, moduleIndex, ref generalModuleInfo, digitalModuleInfo.Size, moduleInfoBuffer, out numInfo);
            digitalModuleInfo = (ALLDAQ_DLL.Devices.Boards.AdqDriver.ADQDIOModuleInfo)Marshal.PtrToStructure(moduleInfoBuffer, typeof(ALLDAQ_DLL.Devices.Boards.AdqDriver.ADQDIOModuleInfo));
         }

         if (error != AdqCommon.Ok)
         {
            // The message label names this method, which lets a DO failure be told apart from a
            // DIO failure in DataErrorText.
            AddErrorInfo("GetDoModuleInfo", error);
            return error;
         }

         DoModule module = new DoModule(board, moduleIndex, ref generalModuleInfo, ref digitalModuleInfo);
         if (generalModuleInfo.IsIRQSource)
         {
            GetIrqInfo(board.BoardIndex, module);
         }

         board.AddModule(module);
         return error;
      }

      private uint GetDiModuleInfo(Board board, uint moduleIndex)
      {
         ALLDAQ_DLL.Devices.Boards.AdqDriver.ADQGeneralModuleInfo generalModuleInfo = new ALLDAQ_DLL.Devices.Boards.AdqDriver.ADQGeneralModuleInfo((uint)ALLDAQ_DLL.Devices.Boards.AdqDriver.ADQInfoId.ADQ_INFO_MODULE_INFO);
         ALLDAQ_DLL.Devices.Boards.AdqDriver.ADQDIModuleInfo digitalInputModuleInfo = new ALLDAQ_DLL.Devices.Boards.AdqDriver.ADQDIModuleInfo((uint)ALLDAQ_DLL.Devices.Boards.AdqDriver.ADQInfoId.ADQ_INFO_MODULE_DI_INFO);
         uint error;
         using (StructMarshaller structMarshaller = new StructMarshaller(digitalInputModuleInfo))
         {
            IntPtr moduleInfoBuffer = structMarshaller.IntPointer;
            uint numInfo;
            error = ALLDAQ_DLL.Devices.Boards.AdqDriver.adqGetModuleInfo(board.BoardIndex, moduleIndex, ref generalModuleInfo, digitalInputModuleInfo.Size, moduleInfoBuffer, out numInfo);
            digitalInputModuleInfo = (ALLDAQ_DLL.Devices.Boards.AdqDriver.ADQDIModuleInfo)Marshal.PtrToStructure(moduleInfoBuffer, typeof(ALLDAQ_DLL.Devices.Boards.AdqDriver.ADQDIModuleInfo));
         }

         if (error != AdqCommon.Ok)
         {
            AddErrorInfo("GetDiModuleInfo", error);
            return error;
         }

         DiModule module = new DiModule(board, moduleIndex, ref generalModuleInfo, ref digitalInputModuleInfo);
         if (generalModuleInfo.IsIRQSource)
         {
            GetIrqInfo(board.BoardIndex, module);
         }

         // The current filter time is read only when the module reports at least one filter. That
         // call's status becomes this method's return value, and CurrentFilterTimePs is assigned
         // whatever the out value holds, whatever the status.
         if (digitalInputModuleInfo.NumberOfFilters > 0)
         {
            ulong currentFilterTime;
            error = ALLDAQ_DLL.Devices.Boards.AdqDriver.adqDIOGetFilterPicoseconds(board.BoardIndex, moduleIndex, out currentFilterTime);
            module.CurrentFilterTimePs = currentFilterTime;
         }

         board.AddModule(module);
         return error;
      }

      private uint GetAiModuleInfo(Board board, uint moduleIndex)
      {
         ALLDAQ_DLL.Devices.Boards.AdqDriver.ADQGeneralModuleInfo generalModuleInfo = new ALLDAQ_DLL.Devices.Boards.AdqDriver.ADQGeneralModuleInfo((uint)ALLDAQ_DLL.Devices.Boards.AdqDriver.ADQInfoId.ADQ_INFO_MODULE_INFO);
         ALLDAQ_DLL.Devices.Boards.AdqDriver.ADQAIModuleInfo analogInputModuleInfo = new ALLDAQ_DLL.Devices.Boards.AdqDriver.ADQAIModuleInfo((uint)ALLDAQ_DLL.Devices.Boards.AdqDriver.ADQInfoId.ADQ_INFO_MODULE_AI_INFO);
         uint error;
         using (StructMarshaller structMarshaller = new StructMarshaller(analogInputModuleInfo))
         {
            IntPtr moduleInfoBuffer = structMarshaller.IntPointer;
            uint numInfo;
            error = ALLDAQ_DLL.Devices.Boards.AdqDriver.adqGetModuleInfo(board.BoardIndex, moduleIndex, ref generalModuleInfo, analogInputModuleInfo.Size, moduleInfoBuffer, out numInfo);
            analogInputModuleInfo = (ALLDAQ_DLL.Devices.Boards.AdqDriver.ADQAIModuleInfo)Marshal.PtrToStructure(moduleInfoBuffer, typeof(ALLDAQ_DLL.Devices.Boards.AdqDriver.ADQAIModuleInfo));
         }

         if (error != AdqCommon.Ok)
         {
            AddErrorInfo("GetAiModuleInfo", error);
            return error;
         }

         // AI modules that report range info per channel are rejected. No AiModule is created or
         // added to the board, and two messages are recorded: the explanatory text, then the
         // formatted code 0xB.
         if (analogInputModuleInfo.RangeInfoPerChannel)
         {
            // Status 11 is this method's own code, labelled ADQ_EINVAL by the existing comment; it
            // does not come from a driver call.
            error = 11; // Invalid configuration - [ADQ_EINVAL] 
            string errorText = $"Board {board.BoardIndex}, Module {moduleIndex} has different ranges per channel." +
                               "Please update to a newer version of this program. ";
            _errorList.Add(errorText);
            AddErrorInfo("GetAiModuleInfo", error);
            return error;
         }

         AiModule module = new AiModule(board, moduleIndex, ref generalModuleInfo, ref analogInputModuleInfo);
         if (generalModuleInfo.IsIRQSource)
         {
            GetIrqInfo(board.BoardIndex, module);
         }

         board.AddModule(module);
         return error;
      }

      private uint GetAoModuleInfo(Board board, uint moduleIndex)
      {
         ALLDAQ_DLL.Devices.Boards.AdqDriver.ADQGeneralModuleInfo generalModuleInfo = new ALLDAQ_DLL.Devices.Boards.AdqDriver.ADQGeneralModuleInfo((uint)ALLDAQ_DLL.Devices.Boards.AdqDriver.ADQInfoId.ADQ_INFO_MODULE_INFO);
         ALLDAQ_DLL.Devices.Boards.AdqDriver.ADQAOModuleInfo analogOutputModuleInfo = new ALLDAQ_DLL.Devices.Boards.AdqDriver.ADQAOModuleInfo((uint)ALLDAQ_DLL.Devices.Boards.AdqDriver.ADQInfoId.ADQ_INFO_MODULE_AO_INFO);
         uint error;
         using (StructMarshaller structMarshaller = new StructMarshaller(analogOutputModuleInfo))
         {
            IntPtr moduleInfoBuffer = structMarshaller.IntPointer;
            uint numInfo;
            error = ALLDAQ_DLL.Devices.Boards.AdqDriver.adqGetModuleInfo(board.BoardIndex, moduleIndex, ref generalModuleInfo, analogOutputModuleInfo.Size, moduleInfoBuffer, out numInfo);
            analogOutputModuleInfo = (ALLDAQ_DLL.Devices.Boards.AdqDriver.ADQAOModuleInfo)Marshal.PtrToStructure(moduleInfoBuffer, typeof(ALLDAQ_DLL.Devices.Boards.AdqDriver.ADQAOModuleInfo));
         }

         if (error != AdqCommon.Ok)
         {
            AddErrorInfo("GetAoModuleInfo", error);
            return error;
         }

         // The AO info struct is passed to AoModule by ref, in the same order as the other module
         // types, before any IRQ details are attached.
         AoModule module = new AoModule(board, moduleIndex, ref generalModuleInfo, ref analogOutputModuleInfo);

         if (generalModuleInfo.IsIRQSource)
         {
            GetIrqInfo(board.BoardIndex, module);
         }

         board.AddModule(module);
         return error;
      }

      private uint GetCntrModuleInfo(Board board, uint moduleIndex)
      {
         ALLDAQ_DLL.Devices.Boards.AdqDriver.ADQGeneralModuleInfo generalModuleInfo = new ALLDAQ_DLL.Devices.Boards.AdqDriver.ADQGeneralModuleInfo((uint)ALLDAQ_DLL.Devices.Boards.AdqDriver.ADQInfoId.ADQ_INFO_MODULE_INFO);
         ALLDAQ_DLL.Devices.Boards.AdqDriver.ADQCNTRModuleInfo counterModuleInfo = new ALLDAQ_DLL.Devices.Boards.AdqDriver.ADQCNTRModuleInfo((uint)ALLDAQ_DLL.Devices.Boards.AdqDriver.ADQInfoId.ADQ_INFO_MODULE_CNTR_INFO);

         uint error;
         using (StructMarshaller structMarshaller = new StructMarshaller(counterModuleInfo))
         {
            IntPtr moduleInfoBuffer = structMarshaller.IntPointer;
            uint numInfo;
            // Same buffer round trip as the other typed modules. Here the driver writes the
            // counter-specific block into the buffer.
            error = ALLDAQ_DLL.Devices.Boards.AdqDriver.adqGetModuleInfo(board.BoardIndex, moduleIndex, ref generalModuleInfo, counterModuleInfo.Size, moduleInfoBuffer, out numInfo);
            counterModuleInfo = (ALLDAQ_DLL.Devices.Boards.AdqDriver.ADQCNTRModuleInfo)Marshal.PtrToStructure(moduleInfoBuffer, typeof(ALLDAQ_DLL.Devices.Boards.AdqDriver.ADQCNTRModuleInfo));
         }

         if (error != AdqCommon.Ok)
         {
            AddErrorInfo("GetCntrModuleInfo", error);
            return error;
         }

         CntrModule module = new CntrModule(board, moduleIndex, ref generalModuleInfo, ref counterModuleInfo);
         if (generalModuleInfo.IsIRQSource)
         {
            GetIrqInfo(board.BoardIndex, module);
         }

         board.AddModule(module);
         return error;
      }

      private uint GetExtIrqModuleInfo(Board board, uint moduleIndex)
      {
         ALLDAQ_DLL.Devices.Boards.AdqDriver.ADQGeneralModuleInfo generalModuleInfo = new ALLDAQ_DLL.Devices.Boards.AdqDriver.ADQGeneralModuleInfo((uint)ALLDAQ_DLL.Devices.Boards.AdqDriver.ADQInfoId.ADQ_INFO_MODULE_INFO);

         // External interrupt modules have no type-specific block, so a size of 0 and a null
         // buffer are passed and only the general info is filled in.
         uint error = ALLDAQ_DLL.Devices.Boards.AdqDriver.adqGetModuleInfo(board.BoardIndex, moduleIndex, ref generalModuleInfo, 0, IntPtr.Zero, out uint numInfo);
         if (error != AdqCommon.Ok)
         {
            AddErrorInfo("GetExtIrqModuleInfo", error);
            return error;
         }

         ExtIrqModule module = new ExtIrqModule(board, moduleIndex, ref generalModuleInfo);
         // Unlike the other module types, the interrupt query here is unconditional and does not
         // check IsIRQSource, because this module type exists to provide interrupts.
         GetIrqInfo(board.BoardIndex, module);

         board.AddModule(module);
         return error;
      }

      /// <summary>
      /// Fills an IRQ info struct for the given board and module index and passes it to the module
      /// through SetIrq only on success. The returned status is never used by the callers in this
      /// class.
      /// </summary>
      private uint GetIrqInfo(uint boardIndex, Module module)
      {
         ALLDAQ_DLL.Devices.Boards.AdqDriver.ADQIRQInfo irqInfo = new ALLDAQ_DLL.Devices.Boards.AdqDriver.ADQIRQInfo((uint)ALLDAQ_DLL.Devices.Boards.AdqDriver.ADQInfoId.ADQ_INFO_MODULE_IRQ);
         uint error = ALLDAQ_DLL.Devices.Boards.AdqDriver.adqGetIRQInfo(boardIndex, module.ModuleIndex, ref irqInfo);
         if (error == AdqCommon.Ok)
         {
            module.SetIrq(ref irqInfo);
         }

         return error;
      }

      private uint GetI2cModuleInfo(Board board, uint moduleIdx)
      {
         ALLDAQ_DLL.Devices.Boards.AdqDriver.ADQGeneralModuleInfo generalModuleInfo = new ALLDAQ_DLL.Devices.Boards.AdqDriver.ADQGeneralModuleInfo((uint)ALLDAQ_DLL.Devices.Boards.AdqDriver.ADQInfoId.ADQ_INFO_MODULE_INFO);
         ALLDAQ_DLL.Devices.Boards.AdqDriver.ADQI2CModuleInfo i2cModuleInfo = new ALLDAQ_DLL.Devices.Boards.AdqDriver.ADQI2CModuleInfo((uint)ALLDAQ_DLL.Devices.Boards.AdqDriver.ADQInfoId.ADQ_INFO_MODULE_I2C_INFO);
         uint error;
         using (StructMarshaller structMarshaller = new StructMarshaller(i2cModuleInfo))
         {
            IntPtr moduleInfoBuffer = structMarshaller.IntPointer;
            uint numInfo;
            error = ALLDAQ_DLL.Devices.Boards.AdqDriver.adqGetModuleInfo(board.BoardIndex, moduleIdx, ref generalModuleInfo, i2cModuleInfo.Size, moduleInfoBuffer, out numInfo);
            i2cModuleInfo = (ALLDAQ_DLL.Devices.Boards.AdqDriver.ADQI2CModuleInfo)Marshal.PtrToStructure(moduleInfoBuffer, typeof(ALLDAQ_DLL.Devices.Boards.AdqDriver.ADQI2CModuleInfo));
         }

         if (error != AdqCommon.Ok)
         {
            AddErrorInfo("GetI2cModuleInfo", error);
            return error;
         }

         // I2C modules are added without an IRQ query, even if the general info marks them as an
         // IRQ source.
         I2cModule module = new I2cModule(board, moduleIdx, ref generalModuleInfo, ref i2cModuleInfo);
         board.AddModule(module);

         return error;
      }

      private uint GetPwmModuleInfo(Board board, uint moduleIndex)
      {
         ALLDAQ_DLL.Devices.Boards.AdqDriver.ADQGeneralModuleInfo generalModuleInfo = new ALLDAQ_DLL.Devices.Boards.AdqDriver.ADQGeneralModuleInfo((uint)ALLDAQ_DLL.Devices.Boards.AdqDriver.ADQInfoId.ADQ_INFO_MODULE_INFO);
         ALLDAQ_DLL.Devices.Boards.AdqDriver.ADQPWMModuleInfo pwmModuleInfo = new ALLDAQ_DLL.Devices.Boards.AdqDriver.ADQPWMModuleInfo((uint)ALLDAQ_DLL.Devices.Boards.AdqDriver.ADQInfoId.ADQ_INFO_MODULE_PWM_INFO);

         uint error;
         using (StructMarshaller structMarshaller = new StructMarshaller(pwmModuleInfo))
         {
            IntPtr moduleInfoBuffer = structMarshaller.IntPointer;
            uint numInfo;
            error = ALLDAQ_DLL.Devices.Boards.AdqDriver.adqGetModuleInfo(board.BoardIndex, moduleIndex, ref generalModuleInfo, pwmModuleInfo.Size, moduleInfoBuffer, out numInfo);
            pwmModuleInfo = (ALLDAQ_DLL.Devices.Boards.AdqDriver.ADQPWMModuleInfo)Marshal.PtrToStructure(moduleInfoBuffer, typeof(ALLDAQ_DLL.Devices.Boards.AdqDriver.ADQPWMModuleInfo));
         }

         if (error != AdqCommon.Ok)
         {
            AddErrorInfo("GetPWMModuleInfo", error);
            return error;
         }

         // PWM modules, like I2C, get no IRQ query.
         PwmModule module = new PwmModule(board, moduleIndex, ref generalModuleInfo, ref pwmModuleInfo);
         board.AddModule(module);
         return error;
      }

      private uint GetFinModuleInfo(Board board, uint moduleIndex)
      {
         ALLDAQ_DLL.Devices.Boards.AdqDriver.ADQGeneralModuleInfo generalModuleInfo = new ALLDAQ_DLL.Devices.Boards.AdqDriver.ADQGeneralModuleInfo((uint)ALLDAQ_DLL.Devices.Boards.AdqDriver.ADQInfoId.ADQ_INFO_MODULE_INFO);

         // Frequency-input modules carry only general info: zero size, null buffer, and no IRQ
         // query.
         uint error = ALLDAQ_DLL.Devices.Boards.AdqDriver.adqGetModuleInfo(board.BoardIndex, moduleIndex, ref generalModuleInfo, 0, IntPtr.Zero, out uint numInfo);
         if (error != AdqCommon.Ok)
         {
            AddErrorInfo("GetFinModuleInfo", error);
            return error;
         }

         FinModule module = new FinModule(board, moduleIndex, ref generalModuleInfo);

         board.AddModule(module);
         return error;
      }

      private uint GetI2soModuleInfo(Board board, uint moduleIndex)
      {
         ALLDAQ_DLL.Devices.Boards.AdqDriver.ADQGeneralModuleInfo generalModuleInfo = new ALLDAQ_DLL.Devices.Boards.AdqDriver.ADQGeneralModuleInfo((uint)ALLDAQ_DLL.Devices.Boards.AdqDriver.ADQInfoId.ADQ_INFO_MODULE_INFO);

         // Handled the same way as the frequency-input module: general info only, no IRQ query.
         uint error = ALLDAQ_DLL.Devices.Boards.AdqDriver.adqGetModuleInfo(board.BoardIndex, moduleIndex, ref generalModuleInfo, 0, IntPtr.Zero, out uint numInfo);
         if (error != AdqCommon.Ok)
         {
            AddErrorInfo("GetI2soModuleInfo", error);
            return error;
         }

         I2soModule module = new I2soModule(board, moduleIndex, ref generalModuleInfo);

         board.AddModule(module);
         return error;
      }

      /// <summary>
      /// Holds null until GetDllPath first runs, and an empty string when neither lookup found the
      /// library.
      /// </summary>
      public string LibraryPath { get; private set; }

      /// <summary>
      /// Holds 0 until adqGetSystemInfo first succeeds.
      /// </summary>
      public uint LibraryVersion { get; private set; }

      /// <summary>
      /// Comes from SystemInfo and does not depend on the driver being open.
      /// </summary>
      public string DotNetVersion => _systemInfo.DotNetVersion;

      #endregion Attributes


      #region Close
      private void CloseAdqDriver()
      {
         // The guard means adqClose runs only after a successful adqOpen. Resetting to NotOpen
         // right after makes a second call do nothing.
         if (_adqOpenError == AdqCommon.Ok)
         {
            ALLDAQ_DLL.Devices.Boards.AdqDriver.adqClose();
            _adqOpenError = AdqCommon.NotOpen;
         }
      }

      #endregion Close


      #region Dispose
      /// <summary>
      /// Need this destructor for closing the ADQ driver!
      /// </summary>
      ~ModuleLocator()
      {
         // Passing false signals a call from the finalizer, but Dispose(bool) treats both paths
         // the same. The driver is closed even if Dispose was never called.
         Dispose(false);
      }

      /// <summary>
      /// IDisposable interface
      /// </summary>
      public void Dispose()
      {
         // GC.SuppressFinalize is not called, so the finalizer still runs later; the _disposed
         // flag turns that second Dispose(false) into a no-op.
         Dispose(true);
      }

      #region Implementation
      /// <summary>
      /// Once set, it stays true for the life of the object; nothing in this class resets it.
      /// </summary>
      bool _disposed;

      protected virtual void Dispose(bool disposing)
      {
         if (!_disposed)
         {
            // The flag is set before closing, so any later call skips CloseAdqDriver even if this
            // call is interrupted.
            _disposed = true;
            CloseAdqDriver();
         }
      }

      #endregion Implementation
      #endregion //Dispose
   }
}
