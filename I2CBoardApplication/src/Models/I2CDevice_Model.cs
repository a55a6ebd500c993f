using ALLDAQ_DLL.WPF_Components.Models;

namespace I2CBoardApplication.Models
{
    /// <summary>
    /// Base of the models of single I2C cards.
    /// </summary>
    public abstract class I2CDevice_Model : NotifyPropertyChanged
    {
    }
}
