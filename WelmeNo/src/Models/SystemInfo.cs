/*
 * Reports the installed .NET Framework 4.5 or later version as text, read once in the constructor
 * from the Release value under the NDP v4 Full key in the local machine registry.
 */
using System;
using Microsoft.Win32; 

namespace WelmeNo.Models
{
    public class SystemInfo
    { 
        public SystemInfo()
        {
            DotNetVersion = GetDotNet45PlusFromRegistry();
        }

        public string DotNetVersion
        {
            get;
        }

        private static string GetDotNet45PlusFromRegistry()
        {
            string versionstring;
            // Opens the 32-bit registry view of the local machine hive explicitly, whatever the
            // process bitness.
            using (RegistryKey ndpKey = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry32).OpenSubKey(
                            "SOFTWARE\\Microsoft\\NET Framework Setup\\NDP\\v4\\Full\\"))
            {
                // A missing key or a missing Release value gives a fixed message instead of a
                // version.
                if (ndpKey != null && ndpKey.GetValue("Release") != null)
                {
                    versionstring = CheckFor45PlusVersion((int)ndpKey.GetValue("Release"));
                }
                else
                {
                    versionstring = ".NET Framework Version 4.5 or later is not detected.";
                }
            }

            return versionstring;
        }

        // Checking the version using >= will enable forward compatibility.
        private static string CheckFor45PlusVersion(int releaseKey)
        {
            if (releaseKey >= 528040)
                return "4.8 or later";
            if (releaseKey >= 461808)
                return "4.7.2";
            if (releaseKey >= 461308)
                return "4.7.1";
            if (releaseKey >= 460798)
                return "4.7";
            if (releaseKey >= 394802)
                return "4.6.2";
            if (releaseKey >= 394254)
                return "4.6.1";
            if (releaseKey >= 393295)
                return "4.6";
            if (releaseKey >= 379893)
                return "4.5.2";
            if (releaseKey >= 378675)
                return "4.5.1";
            if (releaseKey >= 378389)
                return "4.5";
            // A non-null release key should mean that 4.5 or later is installed.
            return "No 4.5 or later version detected";
        }
    }
}
