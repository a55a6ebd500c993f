/*
 * Menu entry for one board. With a board, its command sends a ShowUserAdjustmentMessage carrying
 * that board and no module through the default messenger. Without one, it shows a placeholder
 * header and a command that reports it can never execute.
 */
namespace WelmeNo.ViewModels.Menu
{
    using GalaSoft.MvvmLight.Command;
    using GalaSoft.MvvmLight.Messaging;
    using Messages;
    using Models;

    public class BoardMenuItemViewModel : BaseMenuItemViewModel
    {
        Board _board;

        public BoardMenuItemViewModel() : base("No AO module present")
        {
            _command = new RelayCommand(NothingToExecute, CanNothingExecute, false);
        }

        /// <summary>
        /// Underscores are doubled because WPF reads a single underscore in a menu header as an
        /// access-key marker; for example, model "A_B" with BoardIndex 2 displays as "A_B, Board
        /// 2".
        /// </summary>
        public BoardMenuItemViewModel(Board board) : base(board.ModelName.Replace("_", "__") + ", Board " + board.BoardIndex)
        {
            _board = board;
            _command = new RelayCommand(Execute, false);
        }

        private bool CanNothingExecute()
        {
            return false;
        }

        private void NothingToExecute()
        {
            // just empty function
        }

        private void Execute()
        {
            ShowUserAdjustmentMessage message = new ShowUserAdjustmentMessage(_board, null);
            Messenger.Default.Send(message);
        }
    }
}
