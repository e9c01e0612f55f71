using System;

// *NullableAttribute* and *NullableContextAttribute* are used by the C# compiler to mark parameters as nullable.
// *RefSafetyRulesAttribute* is used by the C# compiler to indicate that the declaration was compiled with a compiler that uses `ref safety rules`.
// *IsUnmanagedAttribute* is used by the C# compiler to mark `unmanaged` type constraints.

namespace System.Runtime.CompilerServices
{
    /// <summary>
    /// The compiler reads one flag byte per type position in the annotated signature.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Property | AttributeTargets.Field | AttributeTargets.Event | 
        AttributeTargets.Parameter | AttributeTargets.ReturnValue | AttributeTargets.GenericParameter, 
        AllowMultiple = false, Inherited = false)]
    internal sealed class NullableAttribute
        : Attribute
    {
        public readonly byte[] NullableFlags;

        /// <summary>
        /// A single byte applies the same flag to every type position.
        /// </summary>
        public NullableAttribute(byte a)
        {
            NullableFlags = new[] { a };
        }

        /// <summary>
        /// One flag per type position, in signature order.
        /// </summary>
        public NullableAttribute(byte[] a)
        {
            NullableFlags = a;
        }
    }

    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Struct | AttributeTargets.Method | AttributeTargets.Interface | AttributeTargets.Delegate,
        AllowMultiple = false, Inherited = false)]
    internal sealed class NullableContextAttribute
        : Attribute
    {
        /// <summary>
        /// Default flag for members in this scope that carry no NullableAttribute of their own.
        /// </summary>
        public readonly byte Flag;

        public NullableContextAttribute(byte a)
        {
            Flag = a;
        }
    }

    [AttributeUsage(AttributeTargets.Module, AllowMultiple = false, Inherited = false)]
    internal sealed class RefSafetyRulesAttribute
        : Attribute
    {
        /// <summary>
        /// Ref safety rules version the module was compiled with.
        /// </summary>
        public readonly int Version;

        public RefSafetyRulesAttribute(int a)
        {
            Version = a;
        }
    }

    internal sealed class IsUnmanagedAttribute
        : Attribute
    {
    }
}
