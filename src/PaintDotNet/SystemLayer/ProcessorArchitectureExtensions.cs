using System;

namespace PaintDotNet.SystemLayer
{
    /// <summary>
    /// Contains extension methods for values of <see cref="ProcessorArchitecture"/>.
    /// </summary>
    public static class ProcessorArchitectureExtensions
    {
        /// <summary>
        /// Converts the given value of <see cref="ProcessorArchitecture"/> to an integer representing its
        /// bitness (32-bit, 64-bit, etc.).
        /// </summary>
        /// <param name="procArch">The processor architecture to get the bitness of.</param>
        /// <returns>
        /// 32, 64, etc.
        /// </returns>
        /// <exception cref="ArgumentException">
        /// <paramref name="procArch"/> is equal to <see cref="ProcessorArchitecture.Unknown"/>.
        /// </exception>
        /// <exception cref="InvalidEnumArgumentException">
        /// <paramref name="procArch"/> is not a value of <see cref="ProcessorArchitecture"/>.
        /// </exception>
        public static int ToBitness(this ProcessorArchitecture procArch)
        {
            // Only X64 and X86 map to a width; every other value throws, so callers never receive
            // a fallback bit width.
            switch (procArch)
            {
                case ProcessorArchitecture.X64:
                    return 64;

                case ProcessorArchitecture.X86:
                    return 32;

                // Unknown is a defined member but has no width, so it gets ArgumentException
                // rather than the invalid enumeration exception.
                case ProcessorArchitecture.Unknown:
                    throw new ArgumentException();

                // Reached by integers cast into the enum that match no member, and by any member
                // without its own case.
                default:
                    throw ExceptionUtil.InvalidEnumArgumentException(procArch, nameof(procArch));
            }
        }
    }
}
