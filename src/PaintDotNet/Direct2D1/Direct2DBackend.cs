/*
 * Decides whether an object reference belongs to the managed Direct2D backend. It probes the
 * interfaces the object exposes in a fixed order, and follows resources and device contexts back
 * to their factory or device.
 */
using PaintDotNet.ComponentModel;

namespace PaintDotNet.Direct2D1
{
    internal static class Direct2DBackend
    {
        // Each backend implementation has its own factory type.
        // We can use this to detect when code is crossing the managed - native boundary in an unsupported way.

        public static bool IsManagedBackendObject(PaintDotNet.ComponentModel.IObjectRef objectRef)
        {
            using (var managedRef = objectRef.TryCastOrCreateRefUnsafe<PaintDotNet.Direct2D1.Managed.IManagedDirect2DObject>())
            {
                if (managedRef.HasRef)
                {
                    return true;
                }
            }

            // A resource counts as managed when the factory that created it does; the recursive
            // call on that factory then meets the first check.
            using (var directxRef1 = objectRef.TryCastOrCreateRefUnsafe<IDirect2DResource>())
            {
                if (directxRef1.HasRef && IsManagedBackendObject(directxRef1.Ref.Factory))
                {
                    return true;
                }
            }

            using (var directxRef2 = objectRef.TryCastOrCreateRefUnsafe<IDeviceContext>())
            {
                if (directxRef2.HasRef && IsManagedBackendObject(directxRef2.Ref.Device))
                {
                    return true;
                }
            }

            // Any remaining COM object is native, so the answer is false before the color-context
            // probe below is tried.
            using (var directxRef3 = objectRef.TryCastOrCreateRefUnsafe<PaintDotNet.Interop.IComObjectRef>())
            {
                if (directxRef3.HasRef)
                {
                    return false;
                }
            }

            using (var directxRef4 = objectRef.TryCastOrCreateRefUnsafe<IDeviceColorContextFactory>())
            {
                if (directxRef4.HasRef)
                {
                    // A color-context factory is judged by creating a throwaway sRGB context and
                    // checking that context's factory; the context is disposed on return.
                    using var colorContext = directxRef4.Ref.CreateColorContext(DeviceColorSpace.Srgb);
                    return IsManagedBackendObject(colorContext.Factory);
                }
            }

            return false;
        }
    }
}
