/*
 * Wraps the standard Win32 save and open file dialogs. Each method returns the chosen full path,
 * or null when the user cancels.
 */
using Microsoft.Win32;

namespace WelmeNo.ViewModels
{
    /// <summary>
    /// Represents a file dialog service.
    /// </summary>
    public class FileDialogService : IFileDialogService
    {
        public string ShowSaveFileDialog(string defaultPath, string fileName, string defaultExtension, string filter)
        {
            // FileName is defaultPath joined to fileName. A null defaultPath, as the export
            // command passes, leaves just the file name, because concatenating null with a string
            // yields the string.
            var sfd = new SaveFileDialog()
            {
                InitialDirectory = defaultPath,
                FileName = defaultPath + fileName,
                DefaultExt = defaultExtension,
                Filter = filter
            };

            var result = sfd.ShowDialog();

            // ShowDialog returns a nullable bool, so comparing it with true treats both false and
            // null as a cancel.
            if (result == true)
            {
                return sfd.FileName;
            }
            return null;
        }

        public string ShowOpenFileDialog(string defaultPath, string defaultExtension, string filter)
        {
            var ofd = new OpenFileDialog()
            {
                InitialDirectory = defaultPath,
                DefaultExt = defaultExtension,
                Filter = filter
            };

            var result = ofd.ShowDialog();

            if (result == true)
            {
                return ofd.FileName;
            }
            return null;
        }
    }
}
