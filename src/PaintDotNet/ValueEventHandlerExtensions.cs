namespace PaintDotNet
{
    public static class ValueEventHandlerExtensions
    {
        /// <summary>
        /// Calls the handlers, if any, with <paramref name="value"/> in new event args.
        /// </summary>
        public static void Raise<T>(this ValueEventHandler<T>? handler, object? sender, T value)
        {
            handler?.Invoke(sender, ValueEventArgs<T>.Create(value));
        }
    }
}
