/*
 * Holds a window's top and left position, its height and width, and its WindowState as settable
 * values that are stored unchecked.
 */
using System.Windows;

namespace WelmeNo.ViewModels
{
    /// <summary>
    /// The placement of a window.
    /// </summary>
    public class WindowProperties : IWindowProperties
    {
        public double WindowTop { get; set; }
        public double WindowLeft { get; set; }
        public double WindowHeight { get; set; }
        public double WindowWidth { get; set; }
        public WindowState WindowState { get; set; }
    }
}
