// Stand-in for the Win32 calls that locate the ADQ driver library in the process. The library is
// this stand-in assembly: it counts as loaded once the driver has been opened, and its file is
// the stand-in's own assembly file.
using System;
using System.Text;
using ALLDAQ_DLL.Simulation;

namespace ALLDAQ_DLL.Devices.Boards
{
    /// <summary>
    /// Module handle and file name of the driver library.
    /// </summary>
    public static class AdqInterop
    {
        private const string LibraryName = "adqDevice_64.dll";
        private static readonly IntPtr LibraryHandle = new IntPtr(0x10000000);

        /// <summary>
        /// Gives the handle of the driver library when it is loaded; false for other names.
        /// </summary>
        public static bool GetModuleHandleEx(uint flags, string moduleName, out IntPtr moduleHandle)
        {
            moduleHandle = IntPtr.Zero;
            if (!SimBench.Instance.LibraryLoaded || !string.Equals(moduleName, LibraryName, StringComparison.OrdinalIgnoreCase)) return false;
            moduleHandle = LibraryHandle;
            return true;
        }

        /// <summary>
        /// Writes the library's path, cut to size - 1 characters; returns its length (0: unknown handle).
        /// </summary>
        public static uint GetModuleFileName(IntPtr module, StringBuilder fileName, int size)
        {
            if (module != LibraryHandle || fileName == null || size <= 0) return 0;
            string path = typeof(SimBench).Assembly.Location;
            if (path.Length >= size) path = path.Substring(0, size - 1);
            fileName.Clear().Append(path);
            return (uint)path.Length;
        }
    }
}
