/*
 * Describes one display column. It has a header, a width, a ColumnType that picks between plain
 * text and a value, and the names, held as strings, of the properties that supply the data and the
 * foreground color. Every member is a settable property filled by the constructor.
 */
namespace WelmeNo.ViewModels
{
    public class ColumnDescriptor
    {
        public ColumnDescriptor(ColumnType colType, string header, string dataFieldPropertyName, string foregroundColorPropertyName, double width)
        {
            ColType = colType;
            Header = header;
            DataFieldPropertyName = dataFieldPropertyName;
            // The constructor's foregroundColorPropertyName parameter is stored under the shorter
            // name ForegroundPropertyName.
            ForegroundPropertyName = foregroundColorPropertyName;
            Width = width;
        }

        public enum ColumnType
        {
            PlainText,
            Value
        }

        public ColumnType ColType
        {
            get;
            set;
        }

        public string Header
        {
            get;
            set;
        }

        public string DataFieldPropertyName
        {
            get;
            set;
        }

        public string ForegroundPropertyName
        {
            get;
            set;
        }

        public double Width
        {
            get;
            set;
        }
    }
}
