/*
 * Wraps a native geometry group and keeps a managed list of source geometries whose lifetime it
 * shares. Disposing releases every listed geometry first and then lets the base release the native
 * group. The finalizer path skips the list and goes straight to the base.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Windows;
using PaintDotNet.Direct2D1;
using D2D1 = PaintDotNet.Direct2D1;
using D3D11 = PaintDotNet.Direct3D11;
using TerraFX.Interop.DirectX;

namespace PaintDotNet.SystemLayer.Native.arm64.Direct2D1
{
    internal class D2DGeometryGroup
        : D2DGeometry
        , IGeometryGroup
    {
        internal unsafe D2DGeometryGroup(ID2D1GeometryGroup* pGeometryGroup)
            : base((ID2D1Geometry*)pGeometryGroup)
        {
        }

        private unsafe ID2D1GeometryGroup* m_pGeometryGroup
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get => (ID2D1GeometryGroup*)GetNativeObjectNoAddRef();
        }
        /// <summary>
        /// Null when no sources are held. Entries may be null, and disposal skips those slots.
        /// </summary>
        private IReadOnlyList<IGeometry>? m_sourceGeometries = null;
        protected override void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            if (disposing)
            {
                try
                {
                    if (m_sourceGeometries is not null)
                    {
                        // Count is read once before the loop. With sources A, null, B, the loop
                        // disposes A and B, and the ?. passes over the null slot.
                        for (int i = 0, count = m_sourceGeometries.Count; i < count; ++i)
                        {
                            ((IDisposable?)m_sourceGeometries[i])?.Dispose();
                        }

                        // Clearing the field makes a second Dispose call skip the loop, so no
                        // source is disposed twice.
                        m_sourceGeometries = null;
                    }
                }
                finally
                {
                    // Runs even if a source's Dispose throws, so the native group is still
                    // released.
                    base.Dispose(disposing: true);
                }
            }
            else
            {
                // With disposing false (the finalizer path in the standard pattern), other managed
                // objects may already be finalized, so only the base is released.
                base.Dispose(disposing: false);
            }
        }
    }
}
