namespace PaintDotNet.DirectWrite
{
    public static partial class DirectWriteFactory
    {
        /// <summary>
        /// A new reference to the global instance (see <see cref="Instance"/>), which the caller
        /// releases when done with it.
        /// </summary>
        internal static IDirectWriteFactory CreateRef()
        {
            return Instance.CreateRef();
        }
    }
}
