using System.Windows;

namespace WelmeNo.ViewModels
{
    /// <summary>
    /// Properties to be stored before View closes.
    /// </summary>
    public interface IWindowProperties
    {
        /// <summary>
        /// Values in WPF device-independent units, saved on close and restored on open.
        /// </summary>
        double WindowTop { get; set; }
        double WindowLeft { get; set; }
        double WindowHeight { get; set; }
        double WindowWidth { get; set; }
        WindowState WindowState { get; set; }
    }
}
