/*
 * Typed shortcuts for creating a reference to one of three timer thread interfaces. Each overload
 * passes the object and a fixed interface type to ObjectRefExtensions.CreateRef, then casts the
 * untyped result back.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Diagnostics.CodeAnalysis;
using System.Runtime;
using System.Runtime.CompilerServices;
using System.Security.Cryptography;
using PaintDotNet;
using PaintDotNet.ComponentModel;
using TerraFX.Interop.Windows;
using static TerraFX.Interop.Windows.Windows;

namespace PaintDotNet.Threading
{
#pragma warning disable format

    internal static class ThreadingObjectRefExtensionsInternal
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static ICompositorClockTimerThread CreateRef(this ICompositorClockTimerThread objectRef)
        {
            // The overload is chosen by the argument's static type, so the typeof passed here is
            // always that interface, whatever the runtime type. The ! only silences the nullable
            // warning on the result.
            return (ICompositorClockTimerThread)ObjectRefExtensions.CreateRef(objectRef, typeof(ICompositorClockTimerThread))!;
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static ITimerThread CreateRef(this ITimerThread objectRef)
        {
            return (ITimerThread)ObjectRefExtensions.CreateRef(objectRef, typeof(ITimerThread))!;
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static IWaitableTimerTimerThread CreateRef(this IWaitableTimerTimerThread objectRef)
        {
            return (IWaitableTimerTimerThread)ObjectRefExtensions.CreateRef(objectRef, typeof(IWaitableTimerTimerThread))!;
        }
    }

#pragma warning restore format
}
