/*
 * Internal typed shorthand for the Type-taking CreateRef overload.
 */
using PaintDotNet.ComponentModel;
using System.Runtime.CompilerServices;

namespace PaintDotNet.AppModel;

internal static class AppModelObjectRefExtensionsInternal
{
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static IUserFilesServiceInternal CreateRef(this IUserFilesServiceInternal objectRef) => (IUserFilesServiceInternal)objectRef.CreateRef(typeof(IUserFilesServiceInternal));
}
