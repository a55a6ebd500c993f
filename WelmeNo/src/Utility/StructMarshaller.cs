using System;
using System.Runtime.InteropServices;

namespace WelmeNo.Utility
{
    /// <summary>
    /// Copies a structure into unmanaged global-heap memory and frees it on Dispose or
    /// finalization. A null object yields IntPtr.Zero.
    /// </summary>
    public class StructMarshaller : IDisposable
    {
        bool _disposed;

        public StructMarshaller(object obj)
        {
            if (obj != null)
            {
                // The size comes from the object's runtime type. fDeleteOld is false because the
                // fresh block holds no earlier structure.
                IntPointer = Marshal.AllocHGlobal(Marshal.SizeOf(obj));
                Marshal.StructureToPtr(obj, IntPointer, false);
            }
            else
            {
               IntPointer = IntPtr.Zero;
            }
        }

        public IntPtr IntPointer { get; private set; }

        /// <summary>
        /// The pointer is valid only until Dispose. A null marshaller throws NullReferenceException
        /// here.
        /// </summary>
        public static implicit operator IntPtr(StructMarshaller structMarshaller)
        {
            return structMarshaller.IntPointer;
        }

        /// <summary>
        /// Use C# destructor syntax for finalization code.
        /// </summary>
        ~StructMarshaller()
        {
            // Do not re-create Dispose clean-up code here.
            // Calling Dispose(false) is optimal in terms of
            // readability and maintainability.
            Dispose(false);
        }

        public void Dispose()
        {
            // Dispose(bool disposing) executes in two distinct scenarios.
            // If disposing equals true, the method has been called directly
            // or indirectly by a user's code. Managed and unmanaged resources
            // can be disposed.
            // If disposing equals false, the method has been called by the
            // runtime from inside the finalizer and you should not reference
            // other objects. Only unmanaged resources can be disposed.
            Dispose(true);

            // Take yourself off of the finalization queue
            // to prevent finalization code for this object
            // from executing a second time.
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            // _disposed makes a second call a no-op. The memory is unmanaged, so it is freed for
            // both values of disposing.
            if (!_disposed)
            {
                _disposed = true;

                if (IntPointer != IntPtr.Zero)
                {
                    Marshal.FreeHGlobal(IntPointer);
                    IntPointer = IntPtr.Zero;
                }
            }
        }
    }
}
