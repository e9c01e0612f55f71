/*
 * Adds a typed CreateRef for ITaskbarList that calls the general ObjectRefExtensions.CreateRef
 * with the interface type and casts the result back.
 */
using PaintDotNet.ComponentModel;
using PaintDotNet.Taskbar;
using System.Runtime.CompilerServices;

namespace PaintDotNet.Taskbar;

internal static class TaskbarObjectRefExtensionsInternal
{
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static ITaskbarList CreateRef(this ITaskbarList objectRef)
    {
        return (ITaskbarList)ObjectRefExtensions.CreateRef(objectRef, typeof(ITaskbarList));
    }
}
