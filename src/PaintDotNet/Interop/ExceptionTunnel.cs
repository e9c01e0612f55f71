using System;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;
using System.Runtime.ExceptionServices;
using TerraFX.Interop.Windows;

namespace PaintDotNet.Interop
{
    /// <summary>
    /// Supports safe and stateless passing of exception information across the interop boundary
    /// via thread statics.
    /// </summary>
    internal ref struct ExceptionTunnel
    {
        /// <summary>
        /// One slot per thread, so a callback records its exception on the same thread that checks
        /// the HRESULT afterwards.
        /// </summary>
        [ThreadStatic]
        private static Exception? perThreadException;

        /// <summary>
        /// Sets the current exception, if there is one, that has been passed over from native code.
        /// </summary>
        /// <param name="exception">The <see cref="Exception"/> to set as an HRESULT exception under the hood.</param>
        /// <remarks>
        /// This is an internal API used to implement managed sinks as called back from native code.
        /// Implementers would normally not need to worry about using this method themselves unless
        /// they are implementing their own pthunk. There is generally no need to call this API explicitly
        /// upon entry to a managed sink implementation as <see cref="InteropFactory.CreateCallback{TSink}"/>
        /// will call this API automatically.
        /// </remarks>
        public static void SetException(Exception? exception)
        {
            perThreadException = exception;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ExceptionTunnel"/> API. 
        /// </summary>
        /// <remarks>
        /// This is an internal API used to implement managed sinks as called back from native code.
        /// Implementers would normally not need to worry about using this method themselves unless
        /// they are implementing their own pthunk. There is generally no need to call this API explicitly
        /// upon entry to a managed sink implementation as <see cref="InteropFactory.CreateCallback{TSink}"/>
        /// will call this API automatically.
        /// </remarks>
        public ExceptionTunnel()
        {
            // Starting a tunnel clears any exception left over from an earlier call on this
            // thread.
            perThreadException = null;
        }

        /// <summary>
        /// Clears the current exception, if there is one, that had been passed over from native code.
        /// </summary>
        /// <remarks>
        /// This is an internal API used to implement managed sinks as called back from native code.
        /// Implementers would normally not need to worry about using this method themselves unless
        /// they are implementing their own pthunk. There is generally no need to call this API explicitly
        /// upon entry to a managed sink implementation as <see cref="InteropFactory.CreateCallback{TSink}"/>
        /// will call this API automatically.
        /// </remarks>
        public void Dispose()
        {
            perThreadException = null;
        }

        /// <summary>
        /// Determines whether there an exception that has been passed over from native code.
        /// </summary>
        /// <returns><see langword="true"/> if there is an exception that had been passed over from native code; otherwise, <see langword="false"/>.</returns>
        /// <remarks>
        /// This is an internal API used to implement managed sinks as called back from native code.
        /// Implementers would normally not need to worry about using this method themselves unless
        /// they are implementing their own pthunk. There is generally no need to call this API explicitly
        /// upon entry to a managed sink implementation as <see cref="InteropFactory.CreateCallback{TSink}"/>
        /// will call this API automatically.
        /// </remarks>
        public bool HasError => perThreadException != null;

        /// <summary>
        /// Clears the current exception, if there is one, that had been passed over from native code.
        /// </summary>
        /// <remarks>
        /// This is an internal API used to implement managed sinks as called back from native code.
        /// Implementers would normally not need to worry about using this method themselves unless
        /// they are implementing their own pthunk. There is generally no need to call this API explicitly
        /// upon entry to a managed sink implementation as <see cref="InteropFactory.CreateCallback{TSink}"/>
        /// will call this API automatically.
        /// </remarks>
        public void Clear()
        {
            perThreadException = null;
        }

        /// <summary>
        /// Kept apart from the inlined ThrowOnError methods, so each call site holds only the two
        /// checks.
        /// </summary>
        [DoesNotReturn]
        private static void ThrowOnErrorCold(IExceptionThrowerInfo? throwerInfo, HRESULT hr, Exception? exception)
        {
            // There is no tunnelled exception, so hr has failed; its own mapping decides what is
            // thrown.
            if (exception is null)
            {
                if (throwerInfo is null)
                {
                    hr.ThrowOnError();
                }
                else
                {
                    hr.ThrowOnError(throwerInfo);
                }
            }
            else if (hr.FAILED)
            {
                if (throwerInfo is null)
                {
                    hr.ThrowOnError(exception);
                }
                else
                {
                    hr.ThrowOnError(throwerInfo, exception);
                }
            }
            else
            {
                // Native code reported success but a callback failed. A fixed failure code is used
                // so the managed exception still surfaces.
                if (throwerInfo is null)
                {
                    ((HRESULT)unchecked((int)0x80131604)).ThrowOnError(exception);
                }
                else
                {
                    ((HRESULT)unchecked((int)0x80131604)).ThrowOnError(throwerInfo, exception);
                }
            }

            // The branches above always throw; this keeps the DoesNotReturn contract if one of
            // them returns.
            throw new UnreachableException();
        }

        /// <summary>
        /// The fast path is one thread-static read and a FAILED test.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void ThrowOnError(HRESULT hr)
        {
            var ex = perThreadException;

            if (ex is not null || hr.FAILED)
            {
                // Cleared before throwing, so a stale exception cannot surface on a later call on
                // this thread.
                perThreadException = null;
                ThrowOnErrorCold(null, hr, ex);
            }
        }

        /// <summary>
        /// Same as the overload above, but throwerInfo is passed on to shape the exception.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void ThrowOnError(IExceptionThrowerInfo throwerInfo, HRESULT hr)
        {
            var ex = perThreadException;

            if (ex is not null || hr.FAILED)
            {
                perThreadException = null;
                ThrowOnErrorCold(throwerInfo, hr, ex);
            }
        }
    }
}
