using System.Runtime.CompilerServices;
using PaintDotNet.ComponentModel;
using PaintDotNet.Direct2D1.Managed;

namespace PaintDotNet.Direct2D1.Managed
{
    /// <summary>
    /// Provides object-specific extensions for <see cref="PaintDotNet.ComponentModel.IObjectRef"/>.
    /// </summary>
    internal static class ManagedObjectRefExtensionsInternal
    {
        /// <summary>
        /// Creates a new reference to the current <see cref="IManagedDirect2DObject"/>.
        /// </summary>
        /// <param name="objectRef">The instance to reference.</param>
        /// <returns>A new reference to the same object.</returns>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static IManagedDirect2DObject CreateRef(this IManagedDirect2DObject objectRef)
        {
            // The second argument tells the shared helper which interface the new reference must
            // expose, so callers get an IManagedDirect2DObject back rather than a bare IObjectRef.
            return (IManagedDirect2DObject)ObjectRefExtensions.CreateRef(objectRef, typeof(IManagedDirect2DObject));
        }
    }
}
