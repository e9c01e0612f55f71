/*
 * Base for SafeHandle subclasses whose native handles use zero as the invalid value: a new
 * instance starts at IntPtr.Zero, so it reports invalid until a real handle is stored.
 */
using System;
using System.Security;
using System.Runtime.InteropServices;

namespace PaintDotNet.Interop
{
    [SecurityCritical]
    internal abstract class SafeHandleZeroIsInvalid 
        : SafeHandle
    {
        // Zero is an invalid handle value
        public sealed override bool IsInvalid
        {
            [SecurityCritical]
            get { return (this.handle == IntPtr.Zero); }
        }

        /// <summary>
        /// ownsHandle goes to SafeHandle, which uses it to decide whether ReleaseHandle runs when
        /// the handle is released.
        /// </summary>
        protected SafeHandleZeroIsInvalid(bool ownsHandle)
            : base(IntPtr.Zero, ownsHandle)
        {
        }
    }
}
