using System.Windows;

namespace WelmeNo.Utility
{
    /// <summary>
    /// Persists/Restores user settings.
    /// </summary>
    public class UserSettings
    {
        /// <summary>
        /// Stored in device-independent units as read back from the window; LoadSettings corrects
        /// them against the current virtual screen.
        /// </summary>
        public double WindowTop { get; set; }
        public double WindowLeft { get; set; }
        public double WindowHeight { get; set; }
        public double WindowWidth { get; set; }
        public WindowState WindowState { get; set; }

        /// <summary>
        /// Ensures the window fits the current screen by limiting
        /// the hight and width to the actual values.
        /// </summary>
        private void SizeToFitScreen()
        {
            // Sizes are capped before MoveWindowIntoView runs, because it subtracts height and
            // width from the far screen edge; an oversized window would otherwise be pushed above
            // or left of the screen.
            if (WindowHeight > SystemParameters.VirtualScreenHeight)
                WindowHeight = SystemParameters.VirtualScreenHeight;

            if (WindowWidth > SystemParameters.VirtualScreenWidth)
                WindowWidth = SystemParameters.VirtualScreenWidth;
        }

        /// <summary>
        /// Ensures the both centre point of the window lies within the current screen.
        /// </summary>
        private void MoveWindowIntoView()
        {
            // Only the centre is tested, so a window may hang partly off the bottom or right. Once
            // the centre passes the edge, the far edge is aligned to it. Example: screen top 0,
            // height 1080, window top 900, height 400: centre 1100 > 1080, so top becomes 680.
            if (WindowTop + WindowHeight / 2 >
                SystemParameters.VirtualScreenHeight + SystemParameters.VirtualScreenTop)
                WindowTop = SystemParameters.VirtualScreenHeight + SystemParameters.VirtualScreenTop - WindowHeight;

            if (WindowLeft + WindowWidth / 2 >
                SystemParameters.VirtualScreenWidth + SystemParameters.VirtualScreenLeft)
                WindowLeft = SystemParameters.VirtualScreenWidth + SystemParameters.VirtualScreenLeft - WindowWidth;

            // These clamps run last, so they override the moves above and the top-left corner
            // never ends up above or left of the virtual screen.
            if (WindowTop < SystemParameters.VirtualScreenTop)
                WindowTop = SystemParameters.VirtualScreenTop;

            if (WindowLeft < SystemParameters.VirtualScreenLeft)
                WindowLeft = SystemParameters.VirtualScreenLeft;
        }

        /// <summary>
        /// Loads and sets all user settings.
        /// </summary>
        public void LoadSettings()
        {
            WindowTop = Properties.Settings.Default.WindowTop;
            WindowLeft = Properties.Settings.Default.WindowLeft;
            WindowHeight = Properties.Settings.Default.WindowHeight;
            WindowWidth = Properties.Settings.Default.WindowWidth;
            WindowState = Properties.Settings.Default.WindowState;
            // Sizing must precede moving, since the move uses the capped height and width.
            SizeToFitScreen();
            MoveWindowIntoView();
        }

        /// <summary>
        /// Stores all user settings.
        /// </summary>
        public void SaveSettings()
        {
            // only save the window settings if it is not minimized
            if (WindowState != WindowState.Minimized)
            {
                // A minimized state is never written here, so a later restore never reads
                // Minimized from this method.
                Properties.Settings.Default.WindowTop = WindowTop;
                Properties.Settings.Default.WindowLeft = WindowLeft;
                Properties.Settings.Default.WindowHeight = WindowHeight;
                Properties.Settings.Default.WindowWidth = WindowWidth;
                Properties.Settings.Default.WindowState = WindowState;
                Properties.Settings.Default.Save();
            }
        }
    }
}
