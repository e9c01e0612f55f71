using PaintDotNet.ComponentModel;
using System.Runtime.CompilerServices;

namespace PaintDotNet.Display
{
    internal static class DisplayObjectRefExtensionsInternal
    {
        /// <inheritdoc cref="ObjectRefExtensions.CreateRef"/>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static IDisplayInformation CreateRef(this IDisplayInformation objectRef)
        {
            return (IDisplayInformation)objectRef.CreateRef(typeof(IDisplayInformation));
        }
    }
}
