/*
 * Gives three interfaces a CreateRef overload typed as the interface itself. Each one passes its
 * own interface Type to the object's general CreateRef(Type) call and casts the result back, so
 * callers get a reference of the same interface type without writing a cast.
 */
using PaintDotNet.ComponentModel;
using PaintDotNet.Direct2D1;
using System.Runtime.CompilerServices;

namespace PaintDotNet.Direct2D1
{
    internal static partial class Direct2D1ObjectRefExtensionsInternal
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static IAnalysisTransform CreateRef(this IAnalysisTransform objectRef) => (IAnalysisTransform)objectRef.CreateRef(typeof(IAnalysisTransform));
        
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static IDirect2DFactoryStaplee CreateRef(this IDirect2DFactoryStaplee objectRef) => (IDirect2DFactoryStaplee)objectRef.CreateRef(typeof(IDirect2DFactoryStaplee));
        
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static IResourceCacheHolder CreateRef(this IResourceCacheHolder objectRef) => (IResourceCacheHolder)objectRef.CreateRef(typeof(IResourceCacheHolder));
    }
}
