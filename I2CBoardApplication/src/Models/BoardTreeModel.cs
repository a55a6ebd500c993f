/*
 * Holds no state, and its constructor does nothing.
 */
using System.Windows.Controls;

using ALLDAQ_DLL.Cards;
using ALLDAQ_DLL.Cards.Constants;
using ALLDAQ_DLL.Cards.Path;

namespace I2CBoardApplication.Models
{
    public class BoardTreeModel
    {
        public BoardTreeModel()
        {
        }
    }
}
