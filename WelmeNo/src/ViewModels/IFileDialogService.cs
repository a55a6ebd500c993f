/*
 * Lets view models ask for a file path through an interface; both methods return the path as a
 * string.
 */
namespace WelmeNo.ViewModels
{
    public interface IFileDialogService
    {
        string ShowSaveFileDialog(string defaultPath, string fileName, string defaultExtension, string filter);
        string ShowOpenFileDialog(string defaultPath, string defaultExtension, string filter);
    }
}
