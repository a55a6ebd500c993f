/*
 * Carries the new acquisition status to AcquisitionStatusChanged handlers.
 */
using WelmeNo.Utility;
using System;

namespace WelmeNo.Models
{
    public class AcquisitionStatusChangedEventArgs : EventArgs
    {
        public AcquisitionStatus AcqStatus;
    }
}
