/*
 * Typed CreateRef for ITaskbarList: it calls the CreateRef overload that takes a Type and casts
 * the result back to ITaskbarList.
 */
using PaintDotNet.ComponentModel;
using System.Runtime.CompilerServices;

namespace PaintDotNet.Taskbar
{
    public static class TaskbarObjectRefExtensions
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        internal static ITaskbarList CreateRef(this ITaskbarList objectRef)
        {
            return (ITaskbarList)objectRef.CreateRef(typeof(ITaskbarList));
        }
    }
}
