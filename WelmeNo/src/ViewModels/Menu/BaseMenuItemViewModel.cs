/*
 * Base class for menu entries. It holds a header text that raises a change notice only when the
 * text really changes. It also holds a read-only Command, which derived classes fill through the
 * protected _command field.
 */
namespace WelmeNo.ViewModels.Menu
{
    using System;
    using System.Windows;
    using System.Windows.Input;
    using GalaSoft.MvvmLight;

    public class BaseMenuItemViewModel : ViewModelBase
    {
        protected String _header;
        protected ICommand _command;

        public BaseMenuItemViewModel(string header)
        {
            _header = header;
        }

        public string Header
        {
            get
            {
                return _header;
            }

            set
            {
                if (_header != value)
                {
                    _header = value;
                    RaisePropertyChanged(() => Header);
                }
            }
        }

        public ICommand Command
        {
            get
            {
                return _command;
            }
        }
    }
}
