namespace WelmeNo.ViewModels
{
    /// <summary>
    /// Provides configuration parameters of the view, such as size, location, state to be stored before closing.
    /// </summary>
    public interface IConfigProvider
    {
        /// <summary>
        /// Returning false is meant to stop the close, so window properties should be read only
        /// after this returns true.
        /// </summary>
        bool CanClose();
        IWindowProperties GetWindowProperties();
        void SetWindowProperties(IWindowProperties windowProperties);
    }
}
