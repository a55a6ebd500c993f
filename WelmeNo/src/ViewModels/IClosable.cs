namespace WelmeNo.ViewModels
{
    /// <summary>
    /// Interface classes depending on a boolean value to close should implement.
    /// </summary>
    public interface IClosable
    {
        /// <summary>
        /// Lets a view model ask its view to close without a reference to the window.
        /// </summary>
        void Close();
    }
}
