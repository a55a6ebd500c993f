using GalaSoft.MvvmLight;

namespace WelmeNo.ViewModels
{
    /// <summary>
    /// One channel of the analog input channel list, checked when it takes part in the adjustment.
    /// </summary>
    public class AiChannelItemViewModel : ObservableObject
    {
        private bool _isChecked;

        public AiChannelItemViewModel(uint channelIndex)
        {
            ChannelIndex = channelIndex;
        }

        public uint ChannelIndex { get; }

        public bool IsChecked
        {
            get { return _isChecked; }
            set { Set(() => IsChecked, ref _isChecked, value); }
        }
    }
}
