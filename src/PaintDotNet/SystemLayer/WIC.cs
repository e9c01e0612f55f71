/*
 * Exposes the imaging factory and the metadata helpers by forwarding each call to the Native
 * implementation built for the running process architecture. Each public member switches on
 * RuntimeInformation.ProcessArchitecture. X64, X86 and Arm64 each go to a private helper, and any
 * other value throws PlatformNotSupportedException. Each helper holds the only reference to its
 * architecture's Native type and is marked NoInlining, so the JIT resolves that type only when the
 * matching branch runs. Metadata methods return the native InteropErrorInfo and out values
 * unchanged, which leaves error checks to the caller.
 */
using PaintDotNet.Interop;
using PaintDotNet.Imaging;
using System;
using System.IO;
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;
using System.Runtime.Intrinsics.X86;

namespace PaintDotNet.SystemLayer
{
    internal static class WIC
    {
        /// <summary>
        /// Reads the current architecture's ImagingFactory property on every access. Whether that
        /// instance is shared across calls is decided by the Native type, not here.
        /// Architecture.Arm or any other unlisted value throws.
        /// </summary>
        public static IImagingFactory ImagingFactory
        {
            get
            {
                return RuntimeInformation.ProcessArchitecture switch
                {
                    Architecture.X64 => ImagingFactoryX64,
                    Architecture.X86 => ImagingFactoryX86,
                    Architecture.Arm64 => ImagingFactoryArm64,
                    _ => throw new PlatformNotSupportedException()
                };
            }
        }

        /// <summary>
        /// A separate non-inlined getter means the x64 Native type is only touched when this getter
        /// runs. The x86 and Arm64 getters below follow the same pattern.
        /// </summary>
        private static IImagingFactory ImagingFactoryX64
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => Native.x64.Imaging.WIC.ImagingFactory;
        }

        private static IImagingFactory ImagingFactoryX86
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => Native.x86.Imaging.WIC.ImagingFactory;
        }

        private static IImagingFactory ImagingFactoryArm64
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => Native.arm64.Imaging.WIC.ImagingFactory;
        }

        /// <summary>
        /// Unlike ImagingFactory, this calls the Native CreateImagingFactory method for the current
        /// architecture. It uses the same dispatch and throws the same exception for unsupported
        /// architectures.
        /// </summary>
        public static IImagingFactory CreateImagingFactory()
        {
            return RuntimeInformation.ProcessArchitecture switch
            {
                Architecture.X64 => CreateImagingFactoryX64(),
                Architecture.X86 => CreateImagingFactoryX86(),
                Architecture.Arm64 => CreateImagingFactoryArm64(),
                _ => throw new PlatformNotSupportedException()
            };
        }

        /// <summary>
        /// Each Create helper sits in its own non-inlined method, so only the selected
        /// architecture's Native type is loaded.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static IImagingFactory CreateImagingFactoryX64() => Native.x64.Imaging.WIC.CreateImagingFactory();

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static IImagingFactory CreateImagingFactoryX86() => Native.x86.Imaging.WIC.CreateImagingFactory();

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static IImagingFactory CreateImagingFactoryArm64() => Native.arm64.Imaging.WIC.CreateImagingFactory();

        /// <summary>
        /// Forwards to the architecture's GetMetadataContentSize. Failure is reported through the
        /// returned InteropErrorInfo, not an exception. On an unsupported architecture the throw
        /// happens before size is assigned.
        /// </summary>
        public static InteropErrorInfo GetMetadataContentSize(
                ContainerFormat containerFormat,
                IMetadataWriter writer,
                out long size)
        {
            return RuntimeInformation.ProcessArchitecture switch
            {
                Architecture.X64 => GetMetadataContentSizeX64(containerFormat, writer, out size),
                Architecture.X86 => GetMetadataContentSizeX86(containerFormat, writer, out size),
                Architecture.Arm64 => GetMetadataContentSizeArm64(containerFormat, writer, out size),
                _ => throw new PlatformNotSupportedException()
            };
        }

        /// <summary>
        /// The out parameter is passed straight through, so size holds whatever the native call
        /// reports.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static InteropErrorInfo GetMetadataContentSizeX64(
                ContainerFormat containerFormat,
                IMetadataWriter writer,
                out long size)
        {
            return Native.x64.Imaging.WIC.GetMetadataContentSize(containerFormat, writer, out size);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static InteropErrorInfo GetMetadataContentSizeX86(
                ContainerFormat containerFormat,
                IMetadataWriter writer,
                out long size)
        {
            return Native.x86.Imaging.WIC.GetMetadataContentSize(containerFormat, writer, out size);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static InteropErrorInfo GetMetadataContentSizeArm64(
                ContainerFormat containerFormat,
                IMetadataWriter writer,
                out long size)
        {
            return Native.arm64.Imaging.WIC.GetMetadataContentSize(containerFormat, writer, out size);
        }

        /// <summary>
        /// Forwards the stream and the optional vendor unchanged, so a null vendor reaches the
        /// Native call as null. metadataFormat and the error info come straight back from that
        /// call.
        /// </summary>
        public static InteropErrorInfo MatchMetadataContent(
                ContainerFormat containerFormat,
                Vendor? vendor,
                Stream stream,
                out MetadataFormat metadataFormat)
        {
            return RuntimeInformation.ProcessArchitecture switch
            {
                Architecture.X64 => MatchMetadataContentX64(containerFormat, vendor, stream, out metadataFormat),
                Architecture.X86 => MatchMetadataContentX86(containerFormat, vendor, stream, out metadataFormat),
                Architecture.Arm64 => MatchMetadataContentArm64(containerFormat, vendor, stream, out metadataFormat),
                _ => throw new PlatformNotSupportedException()
            };
        }

        /// <summary>
        /// Uses the same pass-through shape as the size helpers: one Native reference per
        /// non-inlined method, here and in the x86 and Arm64 variants.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static InteropErrorInfo MatchMetadataContentX64(
                ContainerFormat containerFormat,
                Vendor? vendor,
                Stream stream,
                out MetadataFormat metadataFormat)
        {
            return Native.x64.Imaging.WIC.MatchMetadataContent(containerFormat, vendor, stream, out metadataFormat);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static InteropErrorInfo MatchMetadataContentX86(
                ContainerFormat containerFormat,
                Vendor? vendor,
                Stream stream,
                out MetadataFormat metadataFormat)
        {
            return Native.x86.Imaging.WIC.MatchMetadataContent(containerFormat, vendor, stream, out metadataFormat);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static InteropErrorInfo MatchMetadataContentArm64(
                ContainerFormat containerFormat,
                Vendor? vendor,
                Stream stream,
                out MetadataFormat metadataFormat)
        {
            return Native.arm64.Imaging.WIC.MatchMetadataContent(containerFormat, vendor, stream, out metadataFormat);
        }

        /// <summary>
        /// Serializes the writer's metadata to the stream with the given persist options. As with
        /// the other metadata calls, failures come back in InteropErrorInfo rather than being
        /// thrown here, so callers must inspect the result.
        /// </summary>
        public static InteropErrorInfo SerializeMetadataContent(
                ContainerFormat containerFormat,
                IMetadataWriter writer,
                PersistOptions persistOptions,
                Stream stream)
        {
            return RuntimeInformation.ProcessArchitecture switch
            {
                Architecture.X64 => SerializeMetadataContentX64(containerFormat, writer, persistOptions, stream),
                Architecture.X86 => SerializeMetadataContentX86(containerFormat, writer, persistOptions, stream),
                Architecture.Arm64 => SerializeMetadataContentArm64(containerFormat, writer, persistOptions, stream),
                _ => throw new PlatformNotSupportedException()
            };
        }

        /// <summary>
        /// Arguments go in the same order to the x64 Native method. The x86 and Arm64 helpers
        /// differ only in the namespace they call.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static InteropErrorInfo SerializeMetadataContentX64(
                ContainerFormat containerFormat,
                IMetadataWriter writer,
                PersistOptions persistOptions,
                Stream stream)
        {
            return Native.x64.Imaging.WIC.SerializeMetadataContent(containerFormat, writer, persistOptions, stream);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static InteropErrorInfo SerializeMetadataContentX86(
                ContainerFormat containerFormat,
                IMetadataWriter writer,
                PersistOptions persistOptions,
                Stream stream)
        {
            return Native.x86.Imaging.WIC.SerializeMetadataContent(containerFormat, writer, persistOptions, stream);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static InteropErrorInfo SerializeMetadataContentArm64(
                ContainerFormat containerFormat,
                IMetadataWriter writer,
                PersistOptions persistOptions,
                Stream stream)
        {
            // This is the last per-architecture helper. Supporting another architecture needs a
            // helper like this plus a case in each of the five public switches.
            return Native.arm64.Imaging.WIC.SerializeMetadataContent(containerFormat, writer, persistOptions, stream);
        }
    }
}
