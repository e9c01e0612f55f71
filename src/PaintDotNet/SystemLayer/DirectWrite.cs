/*
 * Creates DirectWrite factories and turns a text layout into Direct2D geometry, using the native
 * binding for the running process architecture. Both public methods switch on
 * RuntimeInformation.ProcessArchitecture and call a private NoInlining method for each
 * architecture. That method passes its arguments unchanged to the matching Native.x64, Native.x86
 * or Native.arm64 DWrite class. Because the forwarding methods are never inlined, only the branch
 * actually taken is JIT-compiled, so types from the other native namespaces are not loaded.
 * Unknown architectures throw PlatformNotSupportedException.
 */
using PaintDotNet.Direct2D1;
using PaintDotNet.DirectWrite;
using PaintDotNet.Rendering;
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace PaintDotNet.SystemLayer
{
    internal static class DirectWrite
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static IDirectWriteFactory CreateFactory(DirectWriteFactoryType factoryType)
        {
            switch (RuntimeInformation.ProcessArchitecture)
            {
                case Architecture.X64:
                    return CreateFactoryX64(factoryType);

                case Architecture.X86:
                    return CreateFactoryX86(factoryType);

                case Architecture.Arm64:
                    return CreateFactoryArm64(factoryType);

                default:
                    throw new PlatformNotSupportedException();
            }
        }

        /// <summary>
        /// Having one method per architecture keeps each native type reference inside its own
        /// method body. That is what allows the NoInlining split to avoid loading the other
        /// bindings.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static IDirectWriteFactory CreateFactoryX64(DirectWriteFactoryType factoryType)
        {
            return Native.x64.DirectWrite.DWrite.CreateFactory(factoryType);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static IDirectWriteFactory CreateFactoryX86(DirectWriteFactoryType factoryType)
        {
            return Native.x86.DirectWrite.DWrite.CreateFactory(factoryType);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static IDirectWriteFactory CreateFactoryArm64(DirectWriteFactoryType factoryType)
        {
            return Native.arm64.DirectWrite.DWrite.CreateFactory(factoryType);
        }

        /// <summary>
        /// All seven arguments reach the native call untouched, with no validation here. The
        /// origin, transform, pixelsPerDip scale and pixel-snapping flag are interpreted entirely
        /// by the native binding, and the geometry comes from the factory passed in.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static IGeometry CreateGeometryFromTextLayout(
            IDirect2DFactory factory,
            ITextLayout textLayout,
            float originX,
            float originY,
            bool isPixelSnappingDisabled,
            Matrix3x2Float transform,
            float pixelsPerDip)
        {
            // For example, an Arm64 process reaches Native.arm64.DirectWrite.DWrite. An x86
            // process running on an x64 machine reaches the x86 binding, since ProcessArchitecture
            // describes the process and not the OS.
            switch (RuntimeInformation.ProcessArchitecture)
            {
                case Architecture.X64:
                    return CreateGeometryFromTextLayoutX64(
                        factory,
                        textLayout,
                        originX,
                        originY,
                        isPixelSnappingDisabled,
                        transform,
                        pixelsPerDip);

                case Architecture.X86:
                    return CreateGeometryFromTextLayoutX86(
                        factory,
                        textLayout,
                        originX,
                        originY,
                        isPixelSnappingDisabled,
                        transform,
                        pixelsPerDip);

                case Architecture.Arm64:
                    return CreateGeometryFromTextLayoutArm64(
                        factory,
                        textLayout,
                        originX,
                        originY,
                        isPixelSnappingDisabled,
                        transform,
                        pixelsPerDip);

                default:
                    throw new PlatformNotSupportedException();
            }
        }

        /// <summary>
        /// Follows the same forwarding pattern as CreateFactoryX64. The argument list matches the
        /// public method exactly, so changing a parameter means editing all four signatures and the
        /// three native calls together.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static IGeometry CreateGeometryFromTextLayoutX64(
            IDirect2DFactory factory,
            ITextLayout textLayout,
            float originX,
            float originY,
            bool isPixelSnappingDisabled,
            Matrix3x2Float transform,
            float pixelsPerDip)
        {
            return Native.x64.DirectWrite.DWrite.CreateGeometryFromTextLayout(factory, textLayout, originX, originY, isPixelSnappingDisabled, transform, pixelsPerDip);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static IGeometry CreateGeometryFromTextLayoutX86(
            IDirect2DFactory factory,
            ITextLayout textLayout,
            float originX,
            float originY,
            bool isPixelSnappingDisabled,
            Matrix3x2Float transform,
            float pixelsPerDip)
        {
            return Native.x86.DirectWrite.DWrite.CreateGeometryFromTextLayout(factory, textLayout, originX, originY, isPixelSnappingDisabled, transform, pixelsPerDip);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static IGeometry CreateGeometryFromTextLayoutArm64(
            IDirect2DFactory factory,
            ITextLayout textLayout,
            float originX,
            float originY,
            bool isPixelSnappingDisabled,
            Matrix3x2Float transform,
            float pixelsPerDip)
        {
            return Native.arm64.DirectWrite.DWrite.CreateGeometryFromTextLayout(factory, textLayout, originX, originY, isPixelSnappingDisabled, transform, pixelsPerDip);
        }
    }
}
