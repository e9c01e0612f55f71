/*
 * Thread helpers. Any thread in the single-threaded apartment counts as the UI thread, and the
 * Verify methods throw InvalidOperationException when that test fails. The Start overloads fill in
 * defaults (no name, MTA, background) and end in one method that configures a new thread and
 * starts it.
 */
using System;
using System.Threading;

namespace PaintDotNet.Threading
{
    internal static class ThreadUtil
    {
        public static bool IsOnUIThread
        {
            get
            {
                // Any STA thread passes this test, not only the thread that runs the UI.
                return Thread.CurrentThread.GetApartmentState() == ApartmentState.STA;
            }
        }

        public static void VerifyOnUIThread()
        {
            if (!IsOnUIThread)
            {
                throw new InvalidOperationException();
            }
        }

        public static void VerifyNotOnUIThread()
        {
            if (IsOnUIThread)
            {
                throw new InvalidOperationException();
            }
        }

        public static Thread Start(Action action)
        {
            return Start(action, null, ApartmentState.MTA, true);
        }

        public static Thread Start(Action action, string name)
        {
            return Start(action, name, ApartmentState.MTA, true);
        }

        public static Thread Start(Action action, string name, ApartmentState apartmentState)
        {
            return Start(action, name, apartmentState, true);
        }

        public static Thread Start(Action action, string name, ApartmentState apartmentState, bool isBackground)
        {
            // The lambda runs the action on the new thread once it starts.
            var thread = new Thread(() => action());

            if (name is not null)
            {
                thread.Name = name;
            }

            // The apartment state must be set before Start; setting it afterwards throws.
            thread.SetApartmentState(apartmentState);
            // A background thread does not keep the process alive when all foreground threads have
            // ended.
            thread.IsBackground = isBackground;
            thread.Start();
            return thread;
        }
    }
}
