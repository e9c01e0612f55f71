using System.Runtime.CompilerServices;
using TerraFX.Interop.Windows;

namespace PaintDotNet.Interop
{
    /// <summary>
    /// The HRESULT-first form of <see cref="ExceptionTunnel.ThrowOnError(HRESULT)"/>, as
    /// D2D1PathGeometry1.Stream writes it: <c>hr.ThrowOnError(tunnel)</c> throws the exception
    /// that a managed callback recorded during the call, or else the one the HRESULT stands for.
    /// </summary>
    internal static class HRESULTExceptionTunnelExtensions
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static void ThrowOnError(this HRESULT hr, in ExceptionTunnel tunnel)
        {
            tunnel.ThrowOnError(hr);
        }
    }
}
