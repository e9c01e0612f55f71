/*
 * Extension methods that check a Windows HRESULT in place: each overload casts it to its raw int
 * code and passes it to ExceptionFactory.ThrowOnError, with an optional message and inner
 * exception.
 */
using PaintDotNet.Interop;
using System;
using TerraFX.Interop.Windows;

namespace PaintDotNet.SystemLayer
{
    internal static class HRESULTExtensions
    {
        public static void ThrowOnError(this HRESULT hr)
        {
            ExceptionFactory.ThrowOnError((int)hr, null, null);
        }

        public static void ThrowOnError(this HRESULT hr, string message)
        {
            ExceptionFactory.ThrowOnError((int)hr, message, null);
        }

        public static void ThrowOnError(this HRESULT hr, string message, Exception innerEx)
        {
            ExceptionFactory.ThrowOnError((int)hr, message, innerEx);
        }
    }
}
