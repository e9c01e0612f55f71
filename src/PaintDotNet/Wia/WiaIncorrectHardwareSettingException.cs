/*
 * Exception for the WIA incorrect-hardware-setting error: all four constructors hand
 * WiaError.IncorrectHardwareSetting to the WiaException base, and the overloads add a message, an
 * inner exception, or both, so the type alone fixes the code.
 */
using System;

namespace PaintDotNet.Wia
{
    internal sealed class WiaIncorrectHardwareSettingException
        : WiaException
    {
        public WiaIncorrectHardwareSettingException()
            : base(WiaError.IncorrectHardwareSetting)
        {
        }

        public WiaIncorrectHardwareSettingException(string message)
            : base(WiaError.IncorrectHardwareSetting, message)
        {
        }

        public WiaIncorrectHardwareSettingException(Exception innerException)
            : base(WiaError.IncorrectHardwareSetting, innerException)
        {
        }

        public WiaIncorrectHardwareSettingException(string message, Exception innerException)
            : base(WiaError.IncorrectHardwareSetting, message, innerException)
        {
        }
    }
}
