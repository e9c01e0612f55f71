using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Threading;

namespace PaintDotNet
{
    /// <summary>
    /// Throw helpers (kept out of the callers' hot paths) and exception tests. Joins the five
    /// members of the former PaintDotNet.ComponentModel.Internal.ExceptionUtil.
    /// </summary>
    internal static class ExceptionUtil
    {
        /// <summary>
        /// Reflects a private field of Exception; it may be null on a runtime without it, in which
        /// case SetMessage does nothing.
        /// </summary>
        private static readonly FieldInfo? _messageField = typeof(Exception).GetField("_message",
            BindingFlags.Instance | BindingFlags.NonPublic);

        /// <summary>
        /// The key under which <see cref="SetLocalizedMessage"/> stores the user-facing text in
        /// <see cref="Exception.Data"/>.
        /// </summary>
        public const string LocalizedMessageDataKey = "PaintDotNet.LocalizedMessage";

        public static void SetMessage(Exception exception, string message)
        {
            if (exception is null)
            {
                throw new ArgumentNullException(nameof(exception));
            }

            _messageField?.SetValue(exception, message);
        }

        /// <summary>
        /// Replaces the message with text meant for the user, and keeps that text in the
        /// exception's Data as well.
        /// </summary>
        public static void SetLocalizedMessage(Exception exception, string localizedMessage)
        {
            SetMessage(exception, localizedMessage);
            exception.Data[LocalizedMessageDataKey] = localizedMessage;
        }

        /// <summary>
        /// Exceptions after which the process state cannot be trusted: they must never be
        /// swallowed.
        /// </summary>
        public static bool IsCriticalException(this Exception? ex)
        {
            return ex is OutOfMemoryException
                or InsufficientExecutionStackException
                or StackOverflowException
                or AccessViolationException
                or AppDomainUnloadedException
                or BadImageFormatException
                or InvalidProgramException
                or ThreadAbortException
                or ThreadInterruptedException
                or SEHException
                or FailFastException
                or InternalErrorException;
        }

        /// <summary>
        /// As <see cref="IsCriticalException"/>, except that running out of memory is not counted
        /// (callers recover from a failed large allocation).
        /// </summary>
        public static bool IsCriticalNonOomException(this Exception? ex)
        {
            return ex is not OutOfMemoryException && IsCriticalException(ex);
        }

        public static InvalidEnumArgumentException InvalidEnumArgumentException<TEnum>(TEnum value, string? paramName = null)
            where TEnum : struct, Enum
        {
            return new InvalidEnumArgumentException(
                paramName,
                unchecked((int)Convert.ToInt64(value, System.Globalization.CultureInfo.InvariantCulture)),
                typeof(TEnum));
        }

        /// <summary>
        /// For a value that stands for an enumeration but is held as a plain int (a Win32 id, for
        /// example).
        /// </summary>
        public static InvalidEnumArgumentException InvalidEnumArgumentException(int value, string? paramName = null)
        {
            return new InvalidEnumArgumentException(paramName, value, typeof(int));
        }

        [DoesNotReturn]
        public static void ThrowInvalidEnumArgumentException<TEnum>(TEnum value, string? paramName = null)
            where TEnum : struct, Enum
        {
            throw InvalidEnumArgumentException(value, paramName);
        }

        [DoesNotReturn]
        public static void ThrowInvalidOperationException()
        {
            throw new InvalidOperationException();
        }

        [DoesNotReturn]
        public static void ThrowInvalidOperationException(string? message)
        {
            throw new InvalidOperationException(message);
        }

        [DoesNotReturn]
        public static void ThrowInvalidOperationException(string? message, Exception? innerException)
        {
            throw new InvalidOperationException(message, innerException);
        }

        [DoesNotReturn]
        public static void ThrowArgumentOutOfRangeException()
        {
            throw new ArgumentOutOfRangeException();
        }

        [DoesNotReturn]
        public static void ThrowArgumentOutOfRangeException(string? paramName)
        {
            throw new ArgumentOutOfRangeException(paramName);
        }

        [DoesNotReturn]
        public static void ThrowArgumentOutOfRangeException(string? paramName, string? message)
        {
            throw new ArgumentOutOfRangeException(paramName, message);
        }

        [DoesNotReturn]
        public static void ThrowArgumentOutOfRangeException(string? paramName, object? actualValue, string? message)
        {
            throw new ArgumentOutOfRangeException(paramName, actualValue, message);
        }

        [DoesNotReturn]
        public static void ThrowArgumentException()
        {
            throw new ArgumentException();
        }

        /// <summary>
        /// The single argument is the parameter's name, as the callers pass nameof(...).
        /// </summary>
        [DoesNotReturn]
        public static void ThrowArgumentException(string? paramName)
        {
            throw new ArgumentException(null, paramName);
        }

        [DoesNotReturn]
        public static void ThrowArgumentException(string? message, string? paramName)
        {
            throw new ArgumentException(message, paramName);
        }

        [DoesNotReturn]
        public static void ThrowIndexOutOfRangeException()
        {
            throw new IndexOutOfRangeException();
        }

        [DoesNotReturn]
        public static void ThrowKeyNotFoundException()
        {
            throw new KeyNotFoundException();
        }

        [DoesNotReturn]
        public static void ThrowOperationCanceledException()
        {
            throw new OperationCanceledException();
        }

        [DoesNotReturn]
        public static void ThrowInternalErrorException()
        {
            throw new InternalErrorException();
        }

        /// <summary>
        /// Generic return type lets callers write this in a return expression; allows ref struct
        /// permits ref struct results such as UnsafeObjectRef.
        /// </summary>
        [DoesNotReturn]
        public static TResult ThrowInternalErrorException<TResult>()
            where TResult : allows ref struct
        {
            throw new InternalErrorException();
        }

        [DoesNotReturn]
        public static void ThrowObjectDisposedException(string? objectName)
        {
            throw new ObjectDisposedException(objectName);
        }

        [DoesNotReturn]
        public static void ThrowObjectDisposedException(object @object)
        {
            // The exception's object name is the runtime type's full name, not a per-instance
            // name.
            throw new ObjectDisposedException(@object.GetType().FullName);
        }

        [DoesNotReturn]
        public static TResult ThrowObjectDisposedException<TResult>(object @object)
            where TResult : allows ref struct
        {
            throw new ObjectDisposedException(@object.GetType().FullName);
        }

        /// <summary>
        /// For callers with no instance at hand: the name is that of the type argument.
        /// </summary>
        [DoesNotReturn]
        public static void ThrowObjectDisposedException<TObject>()
        {
            throw new ObjectDisposedException(typeof(TObject).FullName);
        }
    }
}
