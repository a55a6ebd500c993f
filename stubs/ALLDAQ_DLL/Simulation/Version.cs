// Stand-in for the ADQ driver library's version: the version of this stand-in assembly, which the
// simulated driver reports as its library and driver version.
using System;
using System.Reflection;

[assembly: AssemblyVersion("2.4.1.0")]
[assembly: AssemblyFileVersion("2.4.1.0")]

namespace ALLDAQ_DLL.Simulation
{
    /// <summary>
    /// The stand-in's version as the driver reports it.
    /// </summary>
    public static class SimVersion
    {
        /// <summary>The assembly version, one byte per part: major.minor.build.revision.</summary>
        public static uint Packed
        {
            get
            {
                Version v = typeof(SimVersion).Assembly.GetName().Version;
                return ((uint)v.Major & 0xFF) << 24 | ((uint)v.Minor & 0xFF) << 16 | ((uint)v.Build & 0xFF) << 8 | ((uint)v.Revision & 0xFF);
            }
        }
    }
}
