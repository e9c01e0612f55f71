/*
 * Creates identity-only tag keys. Neither class overrides Equals, so every Create call yields a
 * distinct key, and the private constructor forces all creation through Create. The untyped
 * overload returns a key typed for object?.
 */
namespace PaintDotNet.ObjectModel
{
    internal abstract class DependencyObjectTagKey
    {
        public static DependencyObjectTagKey Create() => DependencyObjectTagKey<object?>.Create();
        public static DependencyObjectTagKey<T> Create<T>() => DependencyObjectTagKey<T>.Create();

        protected DependencyObjectTagKey()
        {
        }
    }

    internal sealed class DependencyObjectTagKey<T> : DependencyObjectTagKey
    {
        internal static DependencyObjectTagKey<T> Create() => new DependencyObjectTagKey<T>();

        private DependencyObjectTagKey()
        {
        }
    }
}
