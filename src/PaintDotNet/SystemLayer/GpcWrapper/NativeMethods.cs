/*
 * Forwards GPC polygon clipping and polygon freeing to a native DLL chosen by the architecture of
 * the running process. Each public method reads RuntimeInformation.ProcessArchitecture, calls the
 * matching X64 or Arm64 binding, and throws PlatformNotSupportedException for any other
 * architecture. Both methods choose by the same rule, so a polygon written by gpc_polygon_clip
 * reaches gpc_free_polygon in the same DLL. All bindings use the stdcall convention.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace PaintDotNet.SystemLayer.GpcWrapper
{
    internal static partial class NativeMethods
    {
        /// <summary>
        /// Shared by every binding below, so both DLLs are looked up in this assembly's own
        /// directory.
        /// </summary>
        private const DllImportSearchPath dllImportSearchPath = DllImportSearchPath.AssemblyDirectory;

        /// <summary>
        /// subject_polygon and clip_polygon go by read-only reference, result_polygon is written by
        /// the native code, and the delegate is marshalled to the native side as a function
        /// pointer.
        /// </summary>
        public static void gpc_polygon_clip(
            NativeConstants.gpc_op set_operation,
            in NativeStructs.gpc_polygon subject_polygon,
            in NativeStructs.gpc_polygon clip_polygon,
            ref NativeStructs.gpc_polygon result_polygon,
            NativeDelegates.gpc_vertex_bulk_calloc_fn gpc_vertex_bulk_calloc)
        {
            // Checked on every call; an X86 process, for example, reaches the default branch and
            // throws before any DLL is loaded.
            var architecture = RuntimeInformation.ProcessArchitecture;
            switch (architecture)
            {
                case Architecture.X64:
                    X64.gpc_polygon_clip(set_operation, subject_polygon, clip_polygon, ref result_polygon, gpc_vertex_bulk_calloc);
                    break;

                case Architecture.Arm64:
                    Arm64.gpc_polygon_clip(set_operation, subject_polygon, clip_polygon, ref result_polygon, gpc_vertex_bulk_calloc);
                    break;

                default:
                    throw new PlatformNotSupportedException();
            }
        }

        /// <summary>
        /// Dispatches exactly like gpc_polygon_clip; the polygon is passed by ref so the native
        /// side can update it in place.
        /// </summary>
        public static void gpc_free_polygon(ref NativeStructs.gpc_polygon polygon)
        {
            var architecture = RuntimeInformation.ProcessArchitecture;
            switch (architecture)
            {
                case Architecture.X64:
                    X64.gpc_free_polygon(ref polygon);
                    break;

                case Architecture.Arm64:
                    Arm64.gpc_free_polygon(ref polygon);
                    break;

                default:
                    throw new PlatformNotSupportedException();
            }
        }

        private static partial class X64
        {
            /// <summary>
            /// Loaded only when an X64 process first calls one of these bindings.
            /// </summary>
            private const string dllName = "PaintDotNet.SystemLayer.Native.x64.dll";

            [LibraryImport(dllName)]
            [UnmanagedCallConv(CallConvs = new[] { typeof(CallConvStdcall) })]
            [DefaultDllImportSearchPaths(dllImportSearchPath)]
            public static partial void gpc_polygon_clip(
                NativeConstants.gpc_op set_operation,
                in NativeStructs.gpc_polygon subject_polygon,
                in NativeStructs.gpc_polygon clip_polygon,
                ref NativeStructs.gpc_polygon result_polygon,
                NativeDelegates.gpc_vertex_bulk_calloc_fn gpc_vertex_bulk_calloc);

            [LibraryImport(dllName)]
            [UnmanagedCallConv(CallConvs = new[] { typeof(CallConvStdcall) })]
            [DefaultDllImportSearchPaths(dllImportSearchPath)]
            public static partial void gpc_free_polygon(ref NativeStructs.gpc_polygon polygon);
        }

        private static partial class Arm64
        {
            /// <summary>
            /// Arm64 counterpart of the X64 bindings, with identical signatures so the dispatcher
            /// passes arguments through unchanged.
            /// </summary>
            private const string dllName = "PaintDotNet.SystemLayer.Native.arm64.dll";

            [LibraryImport(dllName)]
            [UnmanagedCallConv(CallConvs = new[] { typeof(CallConvStdcall) })]
            [DefaultDllImportSearchPaths(dllImportSearchPath)]
            public static partial void gpc_polygon_clip(
                NativeConstants.gpc_op set_operation,
                in NativeStructs.gpc_polygon subject_polygon,
                in NativeStructs.gpc_polygon clip_polygon,
                ref NativeStructs.gpc_polygon result_polygon,
                NativeDelegates.gpc_vertex_bulk_calloc_fn gpc_vertex_bulk_calloc);

            [LibraryImport(dllName)]
            [UnmanagedCallConv(CallConvs = new[] { typeof(CallConvStdcall) })]
            [DefaultDllImportSearchPaths(dllImportSearchPath)]
            public static partial void gpc_free_polygon(ref NativeStructs.gpc_polygon polygon);
        }
    }
}
