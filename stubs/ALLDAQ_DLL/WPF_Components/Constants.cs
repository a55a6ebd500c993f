// Stand-in for the vendor library's view colours (part of the stand-in; no hardware behind it).
using ALLDAQ_DLL.Cards.Modules;

namespace ALLDAQ_DLL.WPF_Components.Constants
{
    /// <summary>
    /// Colours that tell the modules apart, as WPF colour names.
    /// </summary>
    public static class ViewColors
    {
        private static readonly string[] Colors = { "LightBlue", "LightGreen", "LightSalmon", "Khaki", "Plum", "LightGray" };

        /// <summary>The colour of the tabs of a module's cards.</summary>
        public static string GetColorWithModule(I2CModule module) =>
            Colors[(module.BoardIndex * 16 + module.ModuleIndex) % Colors.Length];
    }
}
