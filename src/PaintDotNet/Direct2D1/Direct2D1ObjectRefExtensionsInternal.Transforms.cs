using System.Runtime.CompilerServices;
using PaintDotNet.ComponentModel;
using PaintDotNet.Direct2D1.Effects;

namespace PaintDotNet.Direct2D1
{
    internal static partial class Direct2D1ObjectRefExtensionsInternal
    {
        /// <summary>
        /// A draw transform is both an IDrawTransform and (through its node base) an
        /// IDirect2DFactoryStaplee; this overload picks the transform side, which is what a
        /// transform graph holds on to.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static IDrawTransform CreateRef(this DrawTransform objectRef) =>
            (IDrawTransform)objectRef.CreateRef(typeof(IDrawTransform));
    }
}
