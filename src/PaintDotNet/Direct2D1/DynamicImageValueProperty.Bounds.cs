namespace PaintDotNet.Direct2D1
{
    internal sealed partial class DynamicImageValueProperty<T>
    {
        /// <summary>
        /// The registered bounds; null leaves that side without a bound.
        /// </summary>
        public T? MinValue { get; }

        public T? MaxValue { get; }
    }
}
