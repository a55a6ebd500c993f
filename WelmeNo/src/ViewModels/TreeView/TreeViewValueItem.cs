/*
 * Holds one tree row's icon, label and value text. The icon is loaded from the application's
 * Images folder by pack URI. The two-argument constructor uses Info.png.
 */
namespace WelmeNo.ViewModels.TreeView
{
    using System;
    using System.Windows.Media.Imaging;

    public class TreeViewValueItem
    {
        public TreeViewValueItem(string imageName, string header, string value)
        {
            ImageSource = CreateImageSource(imageName);
            ItemName = header;
            ItemValue = value;
        }

        public TreeViewValueItem(string header, string value)
        {
            ImageSource = CreateImageSource("Info.png");
            ItemName = header;
            ItemValue = value;
        }

        private BitmapImage CreateImageSource(string imageName)
        {
            BitmapImage imageSource = new BitmapImage();
            // UriSource must be set between BeginInit and EndInit for the BitmapImage to load from
            // it.
            imageSource.BeginInit();
            imageSource.UriSource = new Uri("pack://application:,,,/Images/" + imageName);
            imageSource.EndInit();

            return imageSource;
        }

        public BitmapSource ImageSource { get; private set; }
        public string ItemName { get; set; }
        public string ItemValue { get; set; }
    }
}
