/*
 * Carry frames acquired: the event args add a percentage; the info is UserState.
 */
using System;

namespace WelmeNo.Models
{ 
    public class AcquisitionProgressChangedEventArgs : EventArgs
    {
        public int Percent;
        public uint FramesAcquired;
    }

    public class AcquisitionProgressChangedInfo
    {
        public uint FramesAcquired;
    }
}
