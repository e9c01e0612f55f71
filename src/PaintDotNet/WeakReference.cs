using System;

namespace PaintDotNet
{
    /// <summary>
    /// Exposes a type-save version of WeakReference. Also, has implicit casts to WeakRef from T.
    /// </summary>
    /// <typeparam name="T">The type that WeakRef is going to hold.</typeparam>
#pragma warning disable 618
    [Serializable]
    [Obsolete("Use PaintDotNet.WeakReferenceT<T> instead.", true)]
    public class WeakReference<T> 
        : WeakReference
    {
        /// <summary>
        /// Each conversion allocates a new weak reference, so converting one object twice gives two
        /// distinct wrappers.
        /// </summary>
        public static implicit operator WeakReference<T>(T theObject) 
        { 
            return new WeakReference<T>(theObject); 
        }

        public WeakReference(T target) 
            : base(target) 
        {
        }

        public WeakReference(T target, bool trackResurrection) 
            : base(target, trackResurrection)
        {
        }

        /// <summary>
        /// Lets the serializable base be deserialized into this type.
        /// </summary>
        protected WeakReference(
            System.Runtime.Serialization.SerializationInfo info, 
            System.Runtime.Serialization.StreamingContext context)
            : base(info, context) 
        {
        }

        /// <summary>
        /// Hides the untyped base Target, so access through a WeakReference variable skips this
        /// cast. After collection the getter returns null for reference types, but for a value-type
        /// T the unboxing cast throws.
        /// </summary>
        new public T Target
        {
            get
            {
                return (T)base.Target;
            }

            set
            {
                base.Target = value;
            }
        }
    }
#pragma warning restore 618
}
