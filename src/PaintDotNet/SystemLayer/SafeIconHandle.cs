/*
 * Helpers for owning Windows icon resources: a safe handle that calls DestroyIcon on release, a
 * disposable wrapper that deletes the mask and color bitmaps held in an ICONINFO, and conversions
 * from a raw or safe icon handle to a System.Drawing.Icon.
 */
using PaintDotNet.Interop;
using System;
using System.Runtime.InteropServices;
using System.Security;
using TerraFX.Interop.Windows;

namespace PaintDotNet.SystemLayer
{
    using Windows = TerraFX.Interop.Windows.Windows;
    [SecurityCritical]
    internal sealed class SafeIconHandle
        : SafeHandleZeroOrMinusOneIsInvalid<HICON>
    {
        [SecurityCritical]
        protected override bool ReleaseHandle()
        {
            return Windows.DestroyIcon(handle);
        }

        private SafeIconHandle()
            : base(true)
        {
        }

        public SafeIconHandle(bool ownsHandle)
            : base(ownsHandle)
        {
        }

        public SafeIconHandle(nint handle, bool ownsHandle)
            : base(ownsHandle)
        {
            SetHandle(handle);
        }
    }

    internal struct SafeICONINFO
        : IDisposable
    {
        public ICONINFO value;

        public void Dispose()
        {
            // Each bitmap is deleted only if it is set, and is then cleared, so a second Dispose
            // on the same value does nothing. A copy of the struct taken earlier still holds the
            // old handles.
            if (value.hbmMask != HBITMAP.NULL)
            {
                _ = Windows.DeleteObject((HGDIOBJ)value.hbmMask);
                value.hbmMask = HBITMAP.NULL;
            }

            if (value.hbmColor != HBITMAP.NULL)
            {
                _ = Windows.DeleteObject((HGDIOBJ)value.hbmColor);
                value.hbmColor = HBITMAP.NULL;
            }
        }
    }

    internal static class SafeIconUtil
    {
        internal static System.Drawing.Icon FromHandle(nint hIcon)
        {
            using System.Drawing.Icon temp = System.Drawing.Icon.FromHandle(hIcon);
            // Builds a new Icon of the same size from the temporary wrapper, which is disposed
            // when the method returns.
            return new(temp, temp.Size);
        }

        internal static System.Drawing.Icon FromHandle(SafeIconHandle hIcon)
        {
            // The raw handle is read and used only while this scope is open.
            using var pHandle = hIcon.UseHandleT();
            return FromHandle((nint)pHandle);
        }
    }
}
