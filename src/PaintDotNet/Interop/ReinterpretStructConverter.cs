/*
 * Converts between a managed and a native struct by reinterpreting the same bits with
 * Unsafe.BitCast, which throws NotSupportedException when the two types differ in size.
 */
using System.Runtime.CompilerServices;

namespace PaintDotNet.Interop
{
    internal sealed class ReinterpretStructConverter<TManaged, TNative>
        : INativeStructConverter<TManaged, TNative>
        where TManaged : unmanaged
        where TNative : unmanaged
    {
        public ReinterpretStructConverter()
        {
        }

        public TManaged FromNative(in TNative value) => Unsafe.BitCast<TNative, TManaged>(value);

        public TNative ToNative(in TManaged value) => Unsafe.BitCast<TManaged, TNative>(value);

        /// <summary>
        /// The explicit interface members forward to the public ones.
        /// </summary>
        TNative INativeStructConverter<TManaged, TNative>.ToNative(in TManaged value) => ToNative(in value);

        TManaged INativeStructConverter<TManaged, TNative>.FromNative(in TNative value) => FromNative(in value);
    }
}
