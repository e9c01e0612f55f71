/*
 * Reports whether Direct2D can be used on the running OS and creates Direct2D factories, routing
 * each call to the x86 or x64 native binding chosen by Processor.Architecture. Windows 7 and later
 * count as available without asking any binding, Vista SP2 and later ask the binding for the
 * current architecture, and anything earlier is unavailable. Each reference to an
 * architecture-specific binding sits in its own NoInlining member, so the JIT compiles code
 * touching a binding only when that architecture's branch runs.
 */
using PaintDotNet.Direct2D;
using System.Runtime.CompilerServices;

namespace PaintDotNet.SystemLayer
{
    static class Direct2D
    {
        private static bool IsComponentAvailableX86
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => Native.x86.Direct2D.D2D.IsComponentAvailable;
        }

        private static bool IsComponentAvailableX64
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => Native.x64.Direct2D.D2D.IsComponentAvailable;
        }

        public static bool IsComponentAvailable
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                // Checked first: on Windows 7 or later the answer is true before any native
                // binding is consulted.
                if (OS.IsWin7OrLater)
                {
                    return true;
                }
                else if (!OS.IsVistaSP2OrLater)
                {
                    return false;
                }
                else
                {
                    // Only Vista SP2 up to Windows 7 reaches here; an architecture other than X86
                    // or X64 throws rather than returning false.
                    switch (Processor.Architecture)
                    {
                        case ProcessorArchitecture.X86:
                            return IsComponentAvailableX86;

                        case ProcessorArchitecture.X64:
                            return IsComponentAvailableX64;

                        default:
                            throw new InternalErrorException();
                    }
                }
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static IDirect2DFactory CreateFactoryX86(Direct2DFactoryType factoryType, Direct2DFactoryOptions factoryOptions)
        {
            return Native.x86.Direct2D.D2D.CreateFactory(factoryType, factoryOptions);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static IDirect2DFactory CreateFactoryX64(Direct2DFactoryType factoryType, Direct2DFactoryOptions factoryOptions)
        {
            return Native.x64.Direct2D.D2D.CreateFactory(factoryType, factoryOptions);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static IDirect2DFactory CreateFactory(Direct2DFactoryType factoryType, Direct2DFactoryOptions factoryOptions)
        {
            // No OS version check is made here; the architecture alone picks the binding, and any
            // other architecture throws.
            switch (Processor.Architecture)
            {
                case ProcessorArchitecture.X86:
                    return CreateFactoryX86(factoryType, factoryOptions);

                case ProcessorArchitecture.X64:
                    return CreateFactoryX64(factoryType, factoryOptions);

                default:
                    throw new InternalErrorException();
            }
        }
    }
}
