namespace PaintDotNet.ComponentModel
{
    internal static partial class RefHandleExtensions
    {
        /// <summary>
        /// Puts a reference that the caller owns (a newly made object, for example) into a handle
        /// that owns it from now on: disposing the handle releases it, and
        /// <see cref="RefHandle{T}.Detach"/> hands it on instead.
        /// </summary>
        public static RefHandle<T> CreateRefHandle<T>(this T objectRef)
            where T : class, IObjectRef
        {
            return new RefHandle<T>(objectRef, ownsRef: true);
        }
    }
}
