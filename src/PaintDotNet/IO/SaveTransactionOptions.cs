/*
 * Bit flags for save transactions; zero means no options, and set flags combine by OR.
 */
using System;

namespace PaintDotNet.IO
{
    [Flags]
    internal enum SaveTransactionOptions
    {
        Default = 0,
        DisallowKernelTransaction = 1 << 0,
    }
}
