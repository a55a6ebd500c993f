using CommonServiceLocator;
using GalaSoft.MvvmLight.Ioc;

namespace WelmeNo.ViewModels
{
    /// <summary>
    /// This class contains static references to all the view models in the
    /// application and provides an entry point for the bindings.
    /// </summary>
    public class ViewModelLocator
    {
        public ViewModelLocator()
        {
            // The provider must be set before any GetInstance call. Main resolves through
            // ServiceLocator.Current.
            ServiceLocator.SetLocatorProvider(() =>
                SimpleIoc.Default);

            SimpleIoc.Default.Register<MainViewModel>();
        }

        public MainViewModel Main
        {
            get
            {
                // SimpleIoc returns the same registered instance on every call, so all bindings to
                // Main share one view model.
                return ServiceLocator.Current.GetInstance<MainViewModel>();
            }
        }

        public static void Cleanup()
        {
        }
    }
}
