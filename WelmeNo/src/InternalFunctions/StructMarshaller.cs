using System;
using System.Runtime.InteropServices;

namespace WelmeNo.InternalFunctions
{
    public class StructMarshaller : IDisposable
    {
        private bool _disposed = false;

        public IntPtr IntPointer { get; private set; }
        public StructMarshaller(object obj)
        {
            if (obj != null)
            {
                Marshal.SizeOf(obj);
                IntPointer = Marshal.AllocHGlobal(Marshal.SizeOf(obj));
                // The block is freshly allocated and holds no earlier structure, so nothing needs
                // deleting before copying.
                Marshal.StructureToPtr(obj, IntPointer, false);
            }
            else
            {
                IntPointer = IntPtr.Zero;
            }
            
        }
        public static implicit operator IntPtr(StructMarshaller structMarshaller)
        {
            return structMarshaller.IntPointer;
        }

        ~StructMarshaller()
        {
            Dispose(false);
        }

        /// <summary>
        /// Releases the unmanaged memory used by the StructMarshaller.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            // The memory is already freed, so the finalizer has no work left.
            GC.SuppressFinalize(this);
        }
        /// <summary>
        /// Releases the unmanaged memory used by the StructMarshaller.
        /// </summary>
        /// <param name="disposing">Indicates whether the call comes from Dispose rather than the finalizer.</param>
        protected virtual void Dispose(bool disposing)
        {
            //If memory has been allocated, release it
            if (!_disposed)
            {
                // The flag is set first so a repeated Dispose or a later finalizer run never frees
                // twice.
                _disposed = true;
                //Releases the unmanaged memory
                if (IntPointer != IntPtr.Zero)
                {
                    Marshal.FreeHGlobal(IntPointer);    //To free memory manually
                    // After this, IntPointer and the implicit conversion yield IntPtr.Zero rather
                    // than a freed address.
                    IntPointer = IntPtr.Zero;
                }
            }
        }
    }
}
