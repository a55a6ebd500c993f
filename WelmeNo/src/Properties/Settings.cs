/*
 * Holds the main window's top, left, height, width and state as user-scoped settings through
 * ApplicationSettingsBase; each property reads and writes the base indexer under its own name.
 * Until a value is saved, the defaults 100, 100, 600, 900 and Normal apply.
 */
using System.Configuration;
using System.Windows;

namespace WelmeNo.Properties
{
    /// <summary>
    /// The user settings: the main window's placement, saved between runs.
    /// </summary>
    internal sealed class Settings : ApplicationSettingsBase
    {
        /// <summary>
        /// One shared instance, wrapped by Synchronized for use from more than one thread.
        /// </summary>
        public static Settings Default { get; } = (Settings)Synchronized(new Settings());

        [UserScopedSetting]
        [DefaultSettingValue("100")]
        public double WindowTop
        {
            // The key is the property name, so renaming a property means a value saved under the
            // old name is no longer read.
            get { return (double)this[nameof(WindowTop)]; }
            set { this[nameof(WindowTop)] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("100")]
        public double WindowLeft
        {
            get { return (double)this[nameof(WindowLeft)]; }
            set { this[nameof(WindowLeft)] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("600")]
        public double WindowHeight
        {
            get { return (double)this[nameof(WindowHeight)]; }
            set { this[nameof(WindowHeight)] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("900")]
        public double WindowWidth
        {
            get { return (double)this[nameof(WindowWidth)]; }
            set { this[nameof(WindowWidth)] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("Normal")]
        public WindowState WindowState
        {
            // The default "Normal" is a string that the settings system converts to the
            // WindowState enum.
            get { return (WindowState)this[nameof(WindowState)]; }
            set { this[nameof(WindowState)] = value; }
        }
    }
}
