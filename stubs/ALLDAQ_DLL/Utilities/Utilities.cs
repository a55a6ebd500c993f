// Stand-in for the vendor library's helpers (part of the stand-in; no hardware behind them).
using System;
using System.ComponentModel;
using System.Linq;
using System.Reflection;

namespace ALLDAQ_DLL.Utilities
{
    /// <summary>
    /// Turns an exception into a line for an info log.
    /// </summary>
    public static class ExceptionToString
    {
        /// <summary>The exception's type and message, followed by those of its inner exceptions.</summary>
        public static string Message(Exception exception)
        {
            string message = $"{exception.GetType().Name}: {exception.Message}";
            return exception.InnerException == null ? message : message + " -> " + Message(exception.InnerException);
        }
    }

    /// <summary>
    /// Reads the [Description] of an enum value.
    /// </summary>
    public static class EnumDescription
    {
        /// <summary>The description of the value (of any of its names), or its name when it has none.</summary>
        public static string GetDescription(Enum value)
        {
            DescriptionAttribute description = value.GetType().GetFields(BindingFlags.Public | BindingFlags.Static)
                .Where(f => f.GetValue(null).Equals(value))
                .Select(f => f.GetCustomAttribute<DescriptionAttribute>())
                .FirstOrDefault(d => d != null);
            return description?.Description ?? value.ToString();
        }
    }
}
