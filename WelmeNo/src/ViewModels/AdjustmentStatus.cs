/*
 * Two-state status, Idle or Busy, kept apart from the adjustment enumerations in Utility.
 */
namespace WelmeNo.ViewModels
{
    public enum AdjustmentStatus
    {
        Idle,
        Busy
    }
}
