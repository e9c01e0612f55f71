/*
 * Helpers for exceptions: one rewrites an exception's message through the private
 * Exception._message field, and the others are throw helpers marked DoesNotReturn so the
 * compiler's flow analysis treats calls to them as ending the method.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Reflection;

namespace PaintDotNet.ComponentModel.Internal
{
    internal static class ExceptionUtil
    {
        /// <summary>
        /// Resolved once. It is null if the runtime's Exception type has no such field, and then
        /// SetMessage silently does nothing.
        /// </summary>
        private static readonly FieldInfo? _messageField = typeof(Exception).GetField("_message",
            BindingFlags.Instance | BindingFlags.NonPublic);

        public static void SetMessage(Exception exception, string message)
        {
            if (exception is null)
            {
                throw new ArgumentNullException(nameof(exception));
            }

            _messageField?.SetValue(exception, message);
        }

        /// <summary>
        /// The generic result, which may even be a ref struct, lets a caller write return
        /// ThrowX&lt;T&gt;() in a method of any return type, as UnsafeObjectRef.Create does.
        /// </summary>
        [DoesNotReturn]
        public static TResult ThrowInternalErrorException<TResult>()
            where TResult : allows ref struct
        {
            throw new InternalErrorException();
        }

        [DoesNotReturn]
        public static void ThrowObjectDisposedException(object @object)
        {
            throw new ObjectDisposedException(@object.GetType().FullName);
        }

        [DoesNotReturn]
        public static TResult ThrowObjectDisposedException<TResult>(object @object)
            where TResult : allows ref struct
        {
            throw new ObjectDisposedException(@object.GetType().FullName);
        }
    }
}
