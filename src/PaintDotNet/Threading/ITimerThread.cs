/*
 * Describes a named timer thread that raises Tick and can be enabled, with change notification. It
 * reports the current and previous times, has thread-access checks and a resolution choice, and
 * can be pulsed.
 */
using PaintDotNet.ComponentModel;
using System;

namespace PaintDotNet.Threading
{
    internal interface ITimerThread
        : IObjectRef,
          IIsDisposed
    {
        string Name { get; }

        event TimerThreadTickEventHandler Tick;

        bool CheckAccess();
        void VerifyAccess();

        bool IsEnabled { get; set; }
        event ValueChangedEventHandler<bool> IsEnabledChanged;

        TimeSpan CurrentTime { get; }
        TimeSpan PreviousTime { get; }

        TimerThreadResolutionOption ResolutionOption { get; set; }

        void Pulse();
    }
}
