using PaintDotNet.ComponentModel;
using System;

namespace PaintDotNet.Collections
{
    /// <summary>
    /// Provides extension methods for <see cref="ConcurrencyLevel"/>.
    /// </summary>
    public static class ConcurrentLevelExtensions
    {
        /// <summary>
        /// Converts a value from <see cref="ConcurrencyLevel"/> to an integer.
        /// </summary>
        public static int GetValue(this ConcurrencyLevel level)
        {
            switch (level)
            {
                // Default shares Low's rule.
                case ConcurrencyLevel.Default:
                case ConcurrencyLevel.Low:
                    // Integer division truncates, and the floor keeps a minimum of 2. For example,
                    // 6 cores gives 6 / 4 = 1, which becomes 2.
                    return Math.Max(2, Environment.ProcessorCount / 4);

                case ConcurrencyLevel.Medium:
                    return Math.Max(4, Environment.ProcessorCount / 2);

                case ConcurrencyLevel.High:
                    // Each level has a floor (2, 4, 8), so even one core gets that many. With 32
                    // cores: Low 8, Medium 16, High 32.
                    return Math.Max(8, Environment.ProcessorCount);

                default:
                    throw ExceptionUtil.InvalidEnumArgumentException(level, nameof(level));
            }
        }
    }
}
