/*
 * Raises events only to handlers whose methods are declared in the same assembly as
 * PaintDotNet.AssemblyServices. ScrubDelegate strips every other entry from the invocation list,
 * and because the handler is passed by ref, the stripped delegate is written back to the caller's
 * field before the remaining handlers run.
 */
using PaintDotNet.Diagnostics;
using System;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;
using System.Numerics;
using System.Reflection;
using System.Collections.Generic;

namespace PaintDotNet.Runtime;

/// <summary>
/// Provides a means to raise events after removing any delegates whose methods
/// are not declared in the core PDN assembly.
/// </summary>
internal static class InternalEvent
{
    public static void Raise(ref EventHandler handler, object sender)
    {
        Raise(ref handler, sender, EventArgs.Empty);
    }

    public static void Raise<TDelegate, TArg1, TArg2>(ref TDelegate handler, TArg1 arg1, TArg2 arg2)
        where TDelegate : Delegate
    {
        ScrubDelegate(ref handler);

        // Delegate.Remove yields null once every entry has been stripped, so there may be nothing
        // left to invoke.
        if (handler is null)
        {
            return;
        }

        handler.DynamicInvoke(arg1, arg2);
    }

    private static void ScrubDelegate<TDelegate>(ref TDelegate @delegate)
        where TDelegate : Delegate
    {
        if (@delegate is null)
        {
            return;
        }

        foreach (Delegate element in @delegate.GetInvocationList())
        {
            // A method with no declaring type compares as null here and is also removed.
            if (element.Method.DeclaringType?.Assembly != typeof(PaintDotNet.AssemblyServices).Assembly)
            {
                @delegate = (TDelegate)Delegate.Remove(@delegate, element);
            }
        }
    }
}
