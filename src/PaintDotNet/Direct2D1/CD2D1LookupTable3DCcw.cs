/*
 * Exposes a managed ILookupTable3D to native Direct2D code as an ID2D1LookupTable3D COM object.
 * Its only COM method, GetFactory, forwards to the shared CD2D1ResourceCcw helper, and a module
 * initializer registers the wrapper factory when the module loads.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using PaintDotNet.Interop;
using PaintDotNet.Runtime;
using TerraFX.Interop.DirectX;
using TerraFX.Interop.Windows;
using static TerraFX.Interop.Windows.Windows;

namespace PaintDotNet.Direct2D1
{
    [ComCallableWrapperImpl<ID2D1LookupTable3D, ILookupTable3D>]
    internal unsafe partial struct CD2D1LookupTable3DCcw
        : ID2D1LookupTable3D.Interface,
          IComCallableWrapper<ILookupTable3D>,
          IComGetObject<ILookupTable3D>
    {
        public void GetFactory(ID2D1Factory** factory)
        {
            CD2D1ResourceCcw.GetFactoryImpl<CD2D1LookupTable3DCcw>(ref this, factory);
        }

        [ModuleInitializer]
        internal static void Register()
        {
            Guid iid3 = (Guid)__uuidof<ID2D1LookupTable3D>();
            // ID2D1Resource is the only extra IID because ID2D1LookupTable3D derives directly from
            // it.
            ReadOnlySpan<Guid> iidsSpan = [(Guid)__uuidof<ID2D1Resource>(),];

            ComObject.RegisterCcwFactory<CD2D1LookupTable3DCcw, ILookupTable3D>(
                iid3,
                iidsSpan);
        }
    }
}
