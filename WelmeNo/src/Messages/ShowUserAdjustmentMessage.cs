using WelmeNo.Models;

namespace WelmeNo.Messages
{
    /// <summary>
    /// Asks the main view model to open the user adjustment for an analog input module, or for
    /// the analog output modules of a board.
    /// </summary>
    public class ShowUserAdjustmentMessage
    {
        public ShowUserAdjustmentMessage(Board board, Module module)
        {
            Board = board;
            Module = module;
        }

        public Board Board { get; }
        public Module Module { get; }
    }
}
