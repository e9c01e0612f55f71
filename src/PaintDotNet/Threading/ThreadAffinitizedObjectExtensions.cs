/*
 * Compares the current thread's managed id with the object's RequiredManagedThreadID. CheckAccess
 * reports the match as a bool, while VerifyAccess throws InvalidOperationException when the ids
 * differ.
 */
using PaintDotNet.Diagnostics;
using System;
using System.Diagnostics.Contracts;
using System.Diagnostics.CodeAnalysis;
using System.Threading;

namespace PaintDotNet.Threading
{
    public static class ThreadAffinitizedObjectExtensions
    {
        public static bool CheckAccess(this IThreadAffinitizedObject theObject)
        {
            return Thread.CurrentThread.ManagedThreadId == theObject.RequiredManagedThreadID;
        }

        public static void VerifyAccess(this IThreadAffinitizedObject theObject)
        {
            if (!theObject.CheckAccess())
            {
                throw new InvalidOperationException("The object may not be accessed from this thread");
            }
        }
    }
}
