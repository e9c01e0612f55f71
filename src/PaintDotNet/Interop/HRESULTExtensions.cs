using PaintDotNet.Interop;
using System;
using System.Runtime.CompilerServices;
using TerraFX.Interop.Windows;

namespace PaintDotNet.Interop
{
    /// <summary>
    /// Provides extensions for <see cref="HRESULT"/> API's.
    /// </summary>
    internal static class HRESULTExtensions
    {
        /// <summary>
        /// Signals that the caller is not expecting the method call to return exceptional HRESULT.
        /// </summary>
        /// <param name="hr">The <see cref="HRESULT"/> to check.</param>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static HRESULT Assert(this HRESULT hr)
        {
            return hr;
        }

        /// <summary>
        /// Throws the exception corresponding to the <see cref="HRESULT"/> code if it is exceptional.
        /// </summary>
        /// <param name="hr">The <see cref="HRESULT"/> to check.</param>
        /// <exception cref="Exception">
        /// The <see cref="Exception"/> corresponding to the <see cref="HRESULT"/>.
        /// </exception>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static void ThrowOnError(this HRESULT hr)
        {
            // Only failing codes throw; success codes return normally.
            ExceptionFactory.ThrowOnError((int)hr, null, null, null);
        }

        /// <summary>
        /// Throws the exception corresponding to the <see cref="HRESULT"/> code if it is exceptional.
        /// </summary>
        /// <param name="hr">The <see cref="HRESULT"/> to check.</param>
        /// <param name="throwerInfo">An <see cref="IExceptionThrowerInfo"/> object cotnaining additional information about the thrower.</param>
        /// <exception cref="Exception">
        /// The <see cref="Exception"/> corresponding to the <see cref="HRESULT"/>.
        /// </exception>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static void ThrowOnError(this HRESULT hr, IExceptionThrowerInfo throwerInfo)
        {
            ExceptionFactory.ThrowOnError(throwerInfo, (int)hr, null, null);
        }

        /// <summary>
        /// Throws the exception corresponding to the <see cref="HRESULT"/> code if it is exceptional.
        /// </summary>
        /// <param name="hr">The <see cref="HRESULT"/> to check.</param>
        /// <param name="throwerInfo">An <see cref="IExceptionThrowerInfo"/> object cotnaining additional information about the thrower.</param>
        /// <param name="innerEx">The inner <see cref="Exception"/> to wrap.</param>
        /// <exception cref="Exception">
        /// The <see cref="Exception"/> corresponding to the <see cref="HRESULT"/>.
        /// </exception>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static void ThrowOnError(this HRESULT hr, IExceptionThrowerInfo throwerInfo, Exception? innerEx)
        {
            ExceptionFactory.ThrowOnError(throwerInfo, (int)hr, null, innerEx);
        }

        /// <summary>
        /// Throws the exception corresponding to the <see cref="HRESULT"/> code if it is exceptional.
        /// </summary>
        /// <param name="hr">The <see cref="HRESULT"/> to check.</param>
        /// <param name="message">A custom message to use for the exception.</param>
        /// <exception cref="Exception">
        /// The <see cref="Exception"/> corresponding to the <see cref="HRESULT"/>.
        /// </exception>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static void ThrowOnError(this HRESULT hr, string? message)
        {
            ExceptionFactory.ThrowOnError((int)hr, message, null, null);
        }

        /// <summary>
        /// Throws the exception corresponding to the <see cref="HRESULT"/> code if it is exceptional.
        /// </summary>
        /// <param name="hr">The <see cref="HRESULT"/> to check.</param>
        /// <param name="message">A custom message to use for the exception.</param>
        /// <param name="messageTag">A custom message tag to use as a hint about the exception message.</param>
        /// <exception cref="Exception">
        /// The <see cref="Exception"/> corresponding to the <see cref="HRESULT"/>.
        /// </exception>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static void ThrowOnError(this HRESULT hr, string? message, string? messageTag)
        {
            ExceptionFactory.ThrowOnError((int)hr, message, messageTag, null);
        }

        /// <summary>
        /// Throws the exception corresponding to the <see cref="HRESULT"/> code if it is exceptional.
        /// </summary>
        /// <param name="hr">The <see cref="HRESULT"/> to check.</param>
        /// <param name="message">A custom message to use for the exception.</param>
        /// <param name="throwerInfo">An <see cref="IExceptionThrowerInfo"/> object cotnaining additional information about the thrower.</param>
        /// <exception cref="Exception">
        /// The <see cref="Exception"/> corresponding to the <see cref="HRESULT"/>.
        /// </exception>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static void ThrowOnError(this HRESULT hr, string? message, IExceptionThrowerInfo throwerInfo)
        {
            ExceptionFactory.ThrowOnError(throwerInfo, (int)hr, message, null);
        }

        /// <summary>
        /// Throws the exception corresponding to the <see cref="HRESULT"/> code if it is exceptional.
        /// </summary>
        /// <param name="hr">The <see cref="HRESULT"/> to check.</param>
        /// <param name="message">A custom message to use for the exception.</param>
        /// <param name="innerEx">The inner <see cref="Exception"/> to wrap.</param>
        /// <exception cref="Exception">
        /// The <see cref="Exception"/> corresponding to the <see cref="HRESULT"/>.
        /// </exception>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static void ThrowOnError(this HRESULT hr, string? message, Exception? innerEx)
        {
            ExceptionFactory.ThrowOnError((int)hr, message, null, innerEx);
        }

        /// <summary>
        /// Throws the exception corresponding to the <see cref="HRESULT"/> code if it is exceptional.
        /// </summary>
        /// <param name="hr">The <see cref="HRESULT"/> to check.</param>
        /// <param name="message">A custom message to use for the exception.</param>
        /// <param name="messageTag">A custom message tag to use as a hint about the exception message.</param>
        /// <param name="innerEx">The inner <see cref="Exception"/> to wrap.</param>
        /// <exception cref="Exception">
        /// The <see cref="Exception"/> corresponding to the <see cref="HRESULT"/>.
        /// </exception>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static void ThrowOnError(this HRESULT hr, string? message, string? messageTag, Exception? innerEx)
        {
            ExceptionFactory.ThrowOnError((int)hr, message, messageTag, innerEx);
        }

        /// <summary>
        /// Throws the exception corresponding to the <see cref="HRESULT"/> code if it is exceptional.
        /// </summary>
        /// <param name="hr">The <see cref="HRESULT"/> to check.</param>
        /// <param name="message">A custom message to use for the exception.</param>
        /// <param name="throwerInfo">An <see cref="IExceptionThrowerInfo"/> object cotnaining additional information about the thrower.</param>
        /// <param name="innerEx">The inner <see cref="Exception"/> to wrap.</param>
        /// <exception cref="Exception">
        /// The <see cref="Exception"/> corresponding to the <see cref="HRESULT"/>.
        /// </exception>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static void ThrowOnError(this HRESULT hr, string? message, IExceptionThrowerInfo throwerInfo, Exception? innerEx)
        {
            ExceptionFactory.ThrowOnError(throwerInfo, (int)hr, message, innerEx);
        }

        /// <summary>
        /// Throws the exception corresponding to the <see cref="HRESULT"/> code if it is exceptional.
        /// </summary>
        /// <param name="hr">The <see cref="HRESULT"/> to check.</param>
        /// <param name="innerEx">The inner <see cref="Exception"/> to wrap.</param>
        /// <exception cref="Exception">
        /// The <see cref="Exception"/> corresponding to the <see cref="HRESULT"/>.
        /// </exception>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static void ThrowOnError(this HRESULT hr, Exception? innerEx)
        {
            ExceptionFactory.ThrowOnError((int)hr, null, null, innerEx);
        }
    }
}
