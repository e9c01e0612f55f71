/*
 * Carries only a message; deriving from InvalidOperationException means handlers for that type
 * also catch it.
 */
using System;

namespace PaintDotNet.Native.LibPng
{
    internal sealed class LibPngException 
        : InvalidOperationException
    {
        public LibPngException(string message)
            : base(message)
        {
        }
    }
}
