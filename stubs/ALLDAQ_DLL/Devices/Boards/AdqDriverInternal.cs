// Stand-in for the ADQ driver's internal layer: board handles, the device I/O controls of the
// analog modules' adjustment storage, and the Win32 event and overlapped calls around them. The
// I/O controls act on the simulated bench (ALLDAQ_DLL.Simulation.SimAdjustmentStorage) and
// complete at once: DeviceIoControl returns true, or false when it fails, never "pending".
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using ALLDAQ_DLL.Simulation;

namespace ALLDAQ_DLL.Devices.Boards
{
    /// <summary>
    /// The driver's board handles and I/O controls.
    /// </summary>
    public static class AdqDriverInternal
    {
        private const uint FileDeviceUnknown = 0x22;

        /// <summary>In: module index (uint). Out: the boot adjustment id (uint).</summary>
        public const uint IOCTL_ADQ_ANALOG_GET_DEFAULT_CALIBRATION = FileDeviceUnknown << 16 | 0x900 << 2;
        /// <summary>In: IOCTLADQAnalogSetDefaultCalibrationIn.</summary>
        public const uint IOCTL_ADQ_ANALOG_SET_DEFAULT_CALIBRATION = FileDeviceUnknown << 16 | 0x901 << 2;
        /// <summary>In: IOCTLADQAnalogGetChannelCalibrationIn. Out: IOCTLADQAnalogGetChannelCalibrationOut.</summary>
        public const uint IOCTL_ADQ_ANALOG_GET_CHANNEL_CALIBRATION = FileDeviceUnknown << 16 | 0x902 << 2;
        /// <summary>In: IOCTLADQAnalogSetChannelCalibrationIn.</summary>
        public const uint IOCTL_ADQ_ANALOG_SET_CHANNEL_CALIBRATION = FileDeviceUnknown << 16 | 0x903 << 2;
        /// <summary>In: module index (uint). Copies the module's EEPROM sets to the driver.</summary>
        public const uint IOCTL_ADQ_ANALOG_RELOAD_CALIBRATION_FROM_EEPROM = FileDeviceUnknown << 16 | 0x904 << 2;
        /// <summary>In: module index (uint). Copies the module's driver sets to the EEPROM.</summary>
        public const uint IOCTL_ADQ_ANALOG_SAVE_CALIBRATIONS_TO_EEPROM = FileDeviceUnknown << 16 | 0x905 << 2;

        private const long BoardHandleBase = 0x0ADB0000;
        private const long EventHandleBase = 0x0E7E0000;
        private const uint WaitObject0 = 0x00000000;
        private const uint WaitTimeout = 0x00000102;
        private const uint WaitFailed = 0xFFFFFFFF;

        private static readonly object Sync = new object();
        private static readonly Dictionary<IntPtr, bool> EventSignaled = new Dictionary<IntPtr, bool>();
        private static readonly Dictionary<IntPtr, int> CompletedBytes = new Dictionary<IntPtr, int>();
        private static long _nextEvent;

        [StructLayout(LayoutKind.Sequential)]
        public struct OVERLAPPED
        {
            public IntPtr hEvent;
        }

        /// <summary>The channel adjustment to read: the driver copy in the selected set.</summary>
        [StructLayout(LayoutKind.Sequential)]
        public struct IOCTLADQAnalogGetChannelCalibrationIn
        {
            public uint ModuleIndex;
            public uint ChannelIndex;
            public uint RangeIndex;
        }

        [StructLayout(LayoutKind.Sequential)]
        public struct IOCTLADQAnalogGetChannelCalibrationOut
        {
            public uint NominalValue1;
            public uint ActualValue1;
            public uint NominalValue2;
            public uint ActualValue2;
        }

        /// <summary>The channel adjustment to write: the driver copy in the selected set.</summary>
        [StructLayout(LayoutKind.Sequential)]
        public struct IOCTLADQAnalogSetChannelCalibrationIn
        {
            public uint ModuleIndex;
            public uint ChannelIndex;
            public uint RangeIndex;
            public uint NominalValue1;
            public uint ActualValue1;
            public uint NominalValue2;
            public uint ActualValue2;
        }

        [StructLayout(LayoutKind.Sequential)]
        public struct IOCTLADQAnalogSetDefaultCalibrationIn
        {
            public uint ModuleIndex;
            public uint Calibration;
        }

        public static uint SizeOfIOCTLADQAnalogGetChannelCalibrationIn() => (uint)Marshal.SizeOf(typeof(IOCTLADQAnalogGetChannelCalibrationIn));
        public static uint SizeOfIOCTLADQAnalogGetChannelCalibrationOut() => (uint)Marshal.SizeOf(typeof(IOCTLADQAnalogGetChannelCalibrationOut));
        public static uint SizeOfIOCTLADQAnalogSetChannelCalibrationIn() => (uint)Marshal.SizeOf(typeof(IOCTLADQAnalogSetChannelCalibrationIn));
        public static uint SizeOfIOCTLADQAnalogSetDefaultCalibrationIn() => (uint)Marshal.SizeOf(typeof(IOCTLADQAnalogSetDefaultCalibrationIn));

        /// <summary>
        /// The handle of an open board, for DeviceIoControl.
        /// </summary>
        public static uint adqGetBoardHandle(uint boardIndex, out IntPtr boardHandle)
        {
            boardHandle = IntPtr.Zero;
            uint error = SimBench.Instance.GetBoard(boardIndex, out SimBoard _);
            if (error != SimErrors.Ok) return error;
            boardHandle = new IntPtr(BoardHandleBase + boardIndex);
            return SimErrors.Ok;
        }

        /// <summary>
        /// The attributes, manualReset and name are ignored here: every call gives a new handle,
        /// and a signaled event stays signaled. In Win32, a name already in use opens that existing
        /// event, and an auto-reset event (manualReset false) resets when a wait releases on it.
        /// </summary>
        public static IntPtr CreateEvent(IntPtr eventAttributes, bool manualReset, bool initialState, string name)
        {
            lock (Sync)
            {
                IntPtr handle = new IntPtr(EventHandleBase + ++_nextEvent);
                EventSignaled[handle] = initialState;
                return handle;
            }
        }

        /// <summary>
        /// Returns at once: WAIT_OBJECT_0 for a signaled event (a completed I/O control signals
        /// its event), WAIT_TIMEOUT for one nothing has signaled, WAIT_FAILED for an unknown handle.
        /// </summary>
        public static uint WaitForSingleObject(IntPtr handle, int milliseconds)
        {
            lock (Sync)
            {
                if (!EventSignaled.TryGetValue(handle, out bool signaled)) return WaitFailed;
                return signaled ? WaitObject0 : WaitTimeout;
            }
        }

        /// <summary>
        /// The byte count of the I/O control last completed with this OVERLAPPED.
        /// </summary>
        public static bool GetOverlappedResult(IntPtr device, IntPtr overlapped, out int bytesTransferred, bool wait)
        {
            lock (Sync)
            {
                return CompletedBytes.TryGetValue(overlapped, out bytesTransferred);
            }
        }

        /// <summary>
        /// Only handles made by CreateEvent are known here, so closing a board handle or any other
        /// handle gives false. Win32 closes any valid handle.
        /// </summary>
        public static bool CloseHandle(IntPtr handle)
        {
            lock (Sync)
            {
                return EventSignaled.Remove(handle);
            }
        }

        public static bool DeviceIoControl(IntPtr device, uint ioControlCode, byte[] inBuffer, uint inBufferSize,
                                           byte[] outBuffer, uint outBufferSize, out int bytesReturned, IntPtr overlapped)
        {
            bytesReturned = 0;
            if (inBufferSize > (inBuffer?.Length ?? 0) || outBufferSize > (outBuffer?.Length ?? 0)) return false;
            GCHandle pinnedIn = GCHandle.Alloc(inBuffer ?? new byte[0], GCHandleType.Pinned);
            GCHandle pinnedOut = GCHandle.Alloc(outBuffer ?? new byte[0], GCHandleType.Pinned);
            try
            {
                return DeviceIoControl(device, ioControlCode, inBuffer == null ? IntPtr.Zero : pinnedIn.AddrOfPinnedObject(), inBufferSize,
                                       outBuffer == null ? IntPtr.Zero : pinnedOut.AddrOfPinnedObject(), outBufferSize, out bytesReturned, overlapped);
            }
            finally
            {
                pinnedIn.Free();
                pinnedOut.Free();
            }
        }

        public static bool DeviceIoControl(IntPtr device, uint ioControlCode, ref uint inBuffer, uint inBufferSize,
                                           out uint outBuffer, uint outBufferSize, out int bytesReturned, IntPtr overlapped)
        {
            byte[] inBytes = BitConverter.GetBytes(inBuffer);
            byte[] outBytes = new byte[sizeof(uint)];
            bool success = DeviceIoControl(device, ioControlCode, inBytes, inBufferSize, outBytes, outBufferSize, out bytesReturned, overlapped);
            outBuffer = BitConverter.ToUInt32(outBytes, 0);
            return success;
        }

        /// <summary>
        /// Carries out an I/O control on a board at once. The in-struct is read from inBuffer, the
        /// out-struct written to outBuffer; the OVERLAPPED's event is signaled on success.
        /// </summary>
        public static bool DeviceIoControl(IntPtr device, uint ioControlCode, IntPtr inBuffer, uint inBufferSize,
                                           IntPtr outBuffer, uint outBufferSize, out int bytesReturned, IntPtr overlapped)
        {
            // A failure here sets no Win32 last error, unlike Win32's DeviceIoControl, which
            // records one for GetLastError.
            bool success = Control(device, ioControlCode, inBuffer, inBufferSize, outBuffer, outBufferSize, out bytesReturned);
            if (success && overlapped != IntPtr.Zero)
            {
                IntPtr eventHandle = Marshal.PtrToStructure<OVERLAPPED>(overlapped).hEvent;
                lock (Sync)
                {
                    CompletedBytes[overlapped] = bytesReturned;
                    if (EventSignaled.ContainsKey(eventHandle)) EventSignaled[eventHandle] = true;
                }
            }
            return success;
        }

        private static bool Control(IntPtr device, uint ioControlCode, IntPtr inBuffer, uint inBufferSize,
                                    IntPtr outBuffer, uint outBufferSize, out int bytesReturned)
        {
            bytesReturned = 0;
            long boardIndex = device.ToInt64() - BoardHandleBase;
            if (boardIndex < 0 || boardIndex > uint.MaxValue) return false;
            if (SimBench.Instance.GetBoard((uint)boardIndex, out SimBoard board) != SimErrors.Ok) return false;
            if (inBuffer == IntPtr.Zero || inBufferSize < sizeof(uint)) return false;
            uint moduleIndex = (uint)Marshal.ReadInt32(inBuffer);
            if (moduleIndex >= board.Modules.Count) return false;
            SimAdjustmentStorage adjustments = board.Modules[(int)moduleIndex].Adjustments;
            if (adjustments == null) return false;

            switch (ioControlCode)
            {
                case IOCTL_ADQ_ANALOG_GET_DEFAULT_CALIBRATION:
                    if (outBuffer == IntPtr.Zero || outBufferSize < sizeof(uint)) return false;
                    Marshal.WriteInt32(outBuffer, (int)adjustments.BootId);
                    bytesReturned = sizeof(uint);
                    return true;
                case IOCTL_ADQ_ANALOG_SET_DEFAULT_CALIBRATION:
                    if (inBufferSize < SizeOfIOCTLADQAnalogSetDefaultCalibrationIn()) return false;
                    IOCTLADQAnalogSetDefaultCalibrationIn setDefault = Marshal.PtrToStructure<IOCTLADQAnalogSetDefaultCalibrationIn>(inBuffer);
                    return adjustments.SetBootId(setDefault.Calibration) == SimErrors.Ok;
                case IOCTL_ADQ_ANALOG_GET_CHANNEL_CALIBRATION:
                    if (inBufferSize < SizeOfIOCTLADQAnalogGetChannelCalibrationIn()) return false;
                    if (outBuffer == IntPtr.Zero || outBufferSize < SizeOfIOCTLADQAnalogGetChannelCalibrationOut()) return false;
                    IOCTLADQAnalogGetChannelCalibrationIn get = Marshal.PtrToStructure<IOCTLADQAnalogGetChannelCalibrationIn>(inBuffer);
                    if (!adjustments.IsValid(get.ChannelIndex, get.RangeIndex)) return false;
                    SimChannelAdjustment adjustment = adjustments.Get(get.ChannelIndex, get.RangeIndex);
                    Marshal.StructureToPtr(new IOCTLADQAnalogGetChannelCalibrationOut
                    {
                        NominalValue1 = adjustment.Nominal1,
                        ActualValue1 = adjustment.Actual1,
                        NominalValue2 = adjustment.Nominal2,
                        ActualValue2 = adjustment.Actual2,
                    }, outBuffer, false);
                    bytesReturned = (int)SizeOfIOCTLADQAnalogGetChannelCalibrationOut();
                    return true;
                case IOCTL_ADQ_ANALOG_SET_CHANNEL_CALIBRATION:
                    if (inBufferSize < SizeOfIOCTLADQAnalogSetChannelCalibrationIn()) return false;
                    IOCTLADQAnalogSetChannelCalibrationIn set = Marshal.PtrToStructure<IOCTLADQAnalogSetChannelCalibrationIn>(inBuffer);
                    if (!adjustments.IsValid(set.ChannelIndex, set.RangeIndex)) return false;
                    adjustments.Set(set.ChannelIndex, set.RangeIndex, new SimChannelAdjustment
                    {
                        Nominal1 = set.NominalValue1,
                        Actual1 = set.ActualValue1,
                        Nominal2 = set.NominalValue2,
                        Actual2 = set.ActualValue2,
                    });
                    return true;
                case IOCTL_ADQ_ANALOG_RELOAD_CALIBRATION_FROM_EEPROM:
                    adjustments.ReloadFromEeprom();
                    return true;
                case IOCTL_ADQ_ANALOG_SAVE_CALIBRATIONS_TO_EEPROM:
                    adjustments.SaveToEeprom();
                    return true;
                default:
                    return false;
            }
        }
    }
}
