using System;
using System.Globalization;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Markup;
using System.Xml;
using WelmeNo.ViewModels;

namespace WelmeNo.Converters
{
    /// <summary>
    /// Converter class used when binding a ColumnsDescriptions object to the View.
    /// The ValueConverter makes it possible to describe the GridView in the ViewModel,
    /// instead of binding property values to the View directly.
    /// </summary>
    class ColumnConfigToGridViewConverter : IValueConverter
    {
        /// <summary>
        /// Converts ColumnsDescriptions to GridView
        /// </summary>
        /// <param name="value">Source data being passed in</param>
        /// <param name="targetType">The expected Type the target is to receive</param>
        /// <param name="parameter">A parameter passed in by the ConverterParameter property</param>
        /// <param name="culture">The cultural info being used</param>
        /// <returns>The value to be used by the target</returns>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // A new GridView is built on every conversion, so column changes take effect only when
            // the bound ColumnsDescriptions object itself changes.
            GridView gv = new GridView();
            ColumnsDescriptions colDescs = value as ColumnsDescriptions;
            if (colDescs != null)
            {
                foreach (ColumnDescriptor col in colDescs.Columns)
                {
                    GridViewColumn gvc = new GridViewColumn()
                    {
                        Header = col.Header,
                        Width = col.Width,
                    };
                    if (col.ColType == ColumnDescriptor.ColumnType.PlainText)
                    {
                        gvc.CellTemplate = ReadXamlDataTemplatePlainText(col.DataFieldPropertyName);
                    }
                    else
                    {
                        gvc.CellTemplate = ReadXamlDataTemplate(col.DataFieldPropertyName, col.ForegroundPropertyName);
                    }
                    gv.Columns.Add(gvc);
                }
                return gv;
            }
            // Input that is not a ColumnsDescriptions (including null) leaves the target value
            // unchanged.
            return Binding.DoNothing;
        }

        /// <summary>
        /// Not used in this converter
        /// </summary>
        /// <param name="value"></param>
        /// <param name="targetType"></param>
        /// <param name="parameter"></param>
        /// <param name="culture"></param>
        /// <returns></returns>
        /// <exception cref="NotSupportedException"></exception>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// The property name is inserted directly into the binding path, so it must be a valid
        /// binding path or XAML parsing fails at runtime. The negative margin undoes the default
        /// cell padding so the right border line reaches the cell edges.
        /// </summary>
        private DataTemplate ReadXamlDataTemplatePlainText(string textPropertyName)
        {
            string xamlTemplate = "<DataTemplate xmlns=\"http://schemas.microsoft.com/winfx/2006/xaml/presentation\"> \r\n" +
                "                <Border BorderThickness=\"0,0,1,0\" BorderBrush=\"#CDEEFE\" Margin =\"-6,-2\">\r\n" +
                "                    <TextBlock Text=\"{Binding " + textPropertyName + "}\" TextAlignment=\"Left\" TextTrimming=\"CharacterEllipsis\" Padding=\"6,2\" /> \r\n" +
                "                </Border>\r\n" +
                "            </DataTemplate>";
            return CreateTemplate(xamlTemplate);
        }

        /// <summary>
        /// Value columns are right-aligned and take their text colour from a second bound property,
        /// usually a ValueStatus shown through ValueStatusToColorConverter.
        /// </summary>
        private DataTemplate ReadXamlDataTemplate(string textPropertyName, string foregroundProperty)
        {
            string xamlTemplate = "<DataTemplate xmlns=\"http://schemas.microsoft.com/winfx/2006/xaml/presentation\"> \r\n" +
                "                <Border BorderThickness=\"0,0,1,0\" BorderBrush=\"#CDEEFE\" Margin =\"-6,-2\">\r\n" +
                "                    <TextBlock Text=\"{Binding " + textPropertyName + "}\" Foreground=\"{Binding " + foregroundProperty + "}\" TextAlignment=\"Right\" TextTrimming=\"CharacterEllipsis\" Padding=\"6,2\" /> \r\n" +
                "                </Border>\r\n" +
                "            </DataTemplate>";
            return CreateTemplate(xamlTemplate);
        }

        private DataTemplate CreateTemplate(string xamlTemplate)
        {
            // Parsing errors from XamlReader.Load are not caught and propagate to the binding.
            return XamlReader.Load(XmlReader.Create(new StringReader(xamlTemplate))) as DataTemplate;
        }
    }
}
