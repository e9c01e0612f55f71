/*
 * Exception for the D3D11Error.TooManyUniqueStateObjects failure. Each of its four constructors
 * passes that fixed error value to D3D11Exception, so callers cannot pick a different code. The
 * overloads differ only in adding a message, an inner exception, both, or neither.
 */
using PaintDotNet.Direct3D11.Proxies;
using PaintDotNet.Interop;
using System;
using TerraFX.Interop.DirectX;

namespace PaintDotNet.Direct3D11
{
    internal sealed class D3D11TooManyUniqueStateObjectsException
        : D3D11Exception
    {
        public D3D11TooManyUniqueStateObjectsException()
            : base(D3D11Error.TooManyUniqueStateObjects)
        {
        }

        public D3D11TooManyUniqueStateObjectsException(string message)
            : base(D3D11Error.TooManyUniqueStateObjects, message)
        {
        }

        public D3D11TooManyUniqueStateObjectsException(Exception innerException)
            : base(D3D11Error.TooManyUniqueStateObjects, innerException)
        {
        }

        public D3D11TooManyUniqueStateObjectsException(string message, Exception innerException)
            : base(D3D11Error.TooManyUniqueStateObjects, message, innerException)
        {
        }
    }
}
