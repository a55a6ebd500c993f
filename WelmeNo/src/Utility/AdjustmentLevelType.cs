namespace WelmeNo.Utility
{
    /// <summary>
    /// Indent levels of the texts that list changed adjustment values.
    /// </summary>
    public static class AdjustmentLevelType
    {
        public const int Initial = 1;
    }
}
