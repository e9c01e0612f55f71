/*
 * Wraps a native ID2D1Factory1 and adds custom effect registration through the IDirect2DFactory1
 * interface. The constructor stores the pointer in the base factory wrapper. Registration re-reads
 * that pointer as ID2D1Factory1 and passes it to data looked up from the given
 * EffectRegistrationInfo.
 */
using System;
using System.Runtime.CompilerServices;
using System.Windows;
using PaintDotNet.Direct2D1;
using D2D1 = PaintDotNet.Direct2D1;
using D3D11 = PaintDotNet.Direct3D11;
using TerraFX.Interop.DirectX;

namespace PaintDotNet.SystemLayer.Native.arm64.Direct2D1
{
    internal class D2DFactory1
        : D2DFactory
        , IDirect2DFactory1
    {
        internal unsafe D2DFactory1(ID2D1Factory1* pFactory1)
            : base((ID2D1Factory*)pFactory1)
        {
        }

        /// <summary>
        /// Casting the base's stored pointer back is valid because the constructor only accepts an
        /// ID2D1Factory1 pointer.
        /// </summary>
        private unsafe ID2D1Factory1* m_pFactory1
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get => (ID2D1Factory1*)GetNativeObjectNoAddRef();
        }
#region Methods
        public unsafe void RegisterEffect(
           EffectRegistrationInfo registrationInfo)
        {
            // The null check runs first so EffectRegistrationData.Get never receives a null info.
            PaintDotNet.Diagnostics.Validate.IsNotNull(registrationInfo, nameof(registrationInfo));
            EffectRegistrationData.Get(registrationInfo).Register(this.m_pFactory1);

            // Keeps this wrapper reachable until the native registration call has returned, so a
            // finalizer cannot release the factory while its raw pointer is still in use.
            GC.KeepAlive(this);
        }
#endregion
    }
}
