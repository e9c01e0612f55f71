/*
 * Creates the four UI animation objects (manager, timer, transition factory and transition
 * library) through the native binding that matches the running process architecture. Each public
 * method reads RuntimeInformation.ProcessArchitecture and switches to a private helper for X64,
 * X86 or Arm64. Any other architecture throws PlatformNotSupportedException. Each helper forwards
 * to the same-named method of UIA in that architecture's Native namespace. Every method is marked
 * NoInlining, so each helper's call into architecture-specific types stays in its own method body.
 */
using PaintDotNet.Animation;
using PaintDotNet.SystemLayer.Native.x64;
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Runtime.Versioning;

namespace PaintDotNet.SystemLayer
{
    internal static class UIAnimation
    {
        /// <summary>
        /// NoInlining keeps the helpers out of this method's body, so compiling it needs no
        /// architecture-specific type. Only the helper the switch picks is compiled and run.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static IAnimationManager CreateAnimationManager()
        {
            // The process architecture decides the binding, not the OS architecture. An x86
            // process on a 64-bit system takes the X86 branch.
            Architecture process = RuntimeInformation.ProcessArchitecture;

            // Any value other than these three, such as Arm or Wasm, throws before any native
            // binding is touched.
            return process switch
            {
                Architecture.X64 => CreateAnimationManagerX64(),
                Architecture.X86 => CreateAnimationManagerX86(),
                Architecture.Arm64 => CreateAnimationManagerArm64(),
                _ => throw new PlatformNotSupportedException()
            };
        }

        /// <summary>
        /// Reached only from the X64 branch. Keeping the call here means the x64 UIA type is
        /// resolved only when this method is compiled.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static IAnimationManager CreateAnimationManagerX64()
        {
            return Native.x64.Animation.UIA.CreateAnimationManager();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static IAnimationManager CreateAnimationManagerX86()
        {
            return Native.x86.Animation.UIA.CreateAnimationManager();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static IAnimationManager CreateAnimationManagerArm64()
        {
            return Native.arm64.Animation.UIA.CreateAnimationManager();
        }

        /// <summary>
        /// Follows the same dispatch as CreateAnimationManager and returns a timer from the
        /// matching architecture's UIA. The architecture is read again on every call rather than
        /// cached.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static IAnimationTimer CreateAnimationTimer()
        {
            Architecture process = RuntimeInformation.ProcessArchitecture;

            return process switch
            {
                Architecture.X64 => CreateAnimationTimerX64(),
                Architecture.X86 => CreateAnimationTimerX86(),
                Architecture.Arm64 => CreateAnimationTimerArm64(),
                _ => throw new PlatformNotSupportedException()
            };
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static IAnimationTimer CreateAnimationTimerX64()
        {
            return Native.x64.Animation.UIA.CreateAnimationTimer();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static IAnimationTimer CreateAnimationTimerX86()
        {
            return Native.x86.Animation.UIA.CreateAnimationTimer();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static IAnimationTimer CreateAnimationTimerArm64()
        {
            return Native.arm64.Animation.UIA.CreateAnimationTimer();
        }

        /// <summary>
        /// Follows the same three-way dispatch and returns the transition factory from the matching
        /// binding. Unsupported architectures throw in the same way.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static IAnimationTransitionFactory CreateAnimationTransitionFactory()
        {
            Architecture process = RuntimeInformation.ProcessArchitecture;

            return process switch
            {
                Architecture.X64 => CreateAnimationTransitionFactoryX64(),
                Architecture.X86 => CreateAnimationTransitionFactoryX86(),
                Architecture.Arm64 => CreateAnimationTransitionFactoryArm64(),
                _ => throw new PlatformNotSupportedException()
            };
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static IAnimationTransitionFactory CreateAnimationTransitionFactoryX64()
        {
            return Native.x64.Animation.UIA.CreateAnimationTransitionFactory();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static IAnimationTransitionFactory CreateAnimationTransitionFactoryX86()
        {
            return Native.x86.Animation.UIA.CreateAnimationTransitionFactory();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static IAnimationTransitionFactory CreateAnimationTransitionFactoryArm64()
        {
            return Native.arm64.Animation.UIA.CreateAnimationTransitionFactory();
        }

        /// <summary>
        /// Follows the same three-way dispatch and returns the transition library from the matching
        /// binding. Unsupported architectures throw in the same way.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static IAnimationTransitionLibrary CreateAnimationTransitionLibrary()
        {
            Architecture process = RuntimeInformation.ProcessArchitecture;

            return process switch
            {
                Architecture.X64 => CreateAnimationTransitionLibraryX64(),
                Architecture.X86 => CreateAnimationTransitionLibraryX86(),
                Architecture.Arm64 => CreateAnimationTransitionLibraryArm64(),
                _ => throw new PlatformNotSupportedException()
            };
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static IAnimationTransitionLibrary CreateAnimationTransitionLibraryX64()
        {
            return Native.x64.Animation.UIA.CreateAnimationTransitionLibrary();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static IAnimationTransitionLibrary CreateAnimationTransitionLibraryX86()
        {
            return Native.x86.Animation.UIA.CreateAnimationTransitionLibrary();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static IAnimationTransitionLibrary CreateAnimationTransitionLibraryArm64()
        {
            return Native.arm64.Animation.UIA.CreateAnimationTransitionLibrary();
        }
    }
}
