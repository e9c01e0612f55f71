/*
 * Exception carrying WiaError.MaximumPrinterEndorserCounter: each of the four constructors passes
 * that code to the WiaException base, and the overloads differ only in adding a message, an inner
 * exception, or both, so the type itself fixes the error code.
 */
using System;

namespace PaintDotNet.Wia
{
    internal sealed class WiaMaximumPrinterEndorserCounterException
        : WiaException
    {
        public WiaMaximumPrinterEndorserCounterException()
            : base(WiaError.MaximumPrinterEndorserCounter)
        {
        }

        public WiaMaximumPrinterEndorserCounterException(string message)
            : base(WiaError.MaximumPrinterEndorserCounter, message)
        {
        }

        public WiaMaximumPrinterEndorserCounterException(Exception innerException)
            : base(WiaError.MaximumPrinterEndorserCounter, innerException)
        {
        }

        public WiaMaximumPrinterEndorserCounterException(string message, Exception innerException)
            : base(WiaError.MaximumPrinterEndorserCounter, message, innerException)
        {
        }
    }
}
