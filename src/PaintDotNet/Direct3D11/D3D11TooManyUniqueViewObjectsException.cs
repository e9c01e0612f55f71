/*
 * Exception for the D3D11Error.TooManyUniqueViewObjects failure, mirroring the state-object
 * exception. Every constructor fixes the error code to that value before forwarding to
 * D3D11Exception, and the four overloads only vary in whether a message and an inner exception are
 * supplied.
 */
using PaintDotNet.Direct3D11.Proxies;
using PaintDotNet.Interop;
using System;
using TerraFX.Interop.DirectX;

namespace PaintDotNet.Direct3D11
{
    internal sealed class D3D11TooManyUniqueViewObjectsException
        : D3D11Exception
    {
        public D3D11TooManyUniqueViewObjectsException()
            : base(D3D11Error.TooManyUniqueViewObjects)
        {
        }

        public D3D11TooManyUniqueViewObjectsException(string message)
            : base(D3D11Error.TooManyUniqueViewObjects, message)
        {
        }

        public D3D11TooManyUniqueViewObjectsException(Exception innerException)
            : base(D3D11Error.TooManyUniqueViewObjects, innerException)
        {
        }

        public D3D11TooManyUniqueViewObjectsException(string message, Exception innerException)
            : base(D3D11Error.TooManyUniqueViewObjects, message, innerException)
        {
        }
    }
}
