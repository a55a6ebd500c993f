using System.Collections.Generic;

namespace WelmeNo.ViewModels
{
    /// <summary>
    /// The columns of a generated grid, in display order.
    /// </summary>
    public class ColumnsDescriptions
    {
        public List<ColumnDescriptor> Columns { get; } = new List<ColumnDescriptor>();
    }
}
