using System;
using System.Collections.Generic;
using PaintDotNet.Diagnostics;
using PaintDotNet.Collections;

namespace PaintDotNet.Direct2D1;

/// <summary>
/// This class is used to hack around the lack of a Direct2DFactory attached to an effectFactory.
/// 
/// NOTE: This really should only be used as a last resort if all other techniques for establishing
/// the Direct2DFactory fail. It is more fragile owning to its reliance on per-thread data.
/// 
/// Set up a push by doing:
/// using (Direct2DFactoryTunnel.Push(...)) { ... }
/// 
/// Then it can be retrieved via:
/// if (Direct2DFactoryTunnel.TryGet() is IDirect2DFactory1 factory1) {...}
/// </summary>
internal static class Direct2DFactoryTunnel
{
    /// <summary>
    /// ThreadStatic field initializers run on only one thread. The ??= property therefore builds
    /// the stack lazily, once per thread.
    /// </summary>
    [ThreadStatic]
    private static Stack<IDirect2DFactory1>? perTheadFactoryStack;
    private static Stack<IDirect2DFactory1> PerThreadFactoryStack => perTheadFactoryStack ??= [];

    public static IDisposable Push(IDirect2DFactory1 factory)
    {
        factory.IsNotNull();

        Stack<IDirect2DFactory1> ourStack = PerThreadFactoryStack;
        // The stack holds its own ref, so the caller may dispose its factory while the push is
        // still active.
        IDirect2DFactory1 factoryRef = factory.CreateRef();
        ourStack.Push(factoryRef);
        return Disposable.FromAction(
            "Direct2DFactoryTunnel.Push",
            () =>
            {
                Stack<IDirect2DFactory1> currentStack = PerThreadFactoryStack;

                // Dispose must run on the thread that pushed, because any other thread sees a
                // different stack.
                if (ourStack != currentStack)
                {
                    throw new InvalidOperationException("wrong thread");
                }

                if (!currentStack.Any())
                {
                    throw new InvalidOperationException("nothing to pop");
                }

                // Pops must come in reverse order of the pushes. A mismatch throws before anything
                // is disposed or popped, leaving the stack intact.
                if (!ReferenceEquals(factoryRef, currentStack.Peek()))
                {
                    throw new InvalidOperationException("push/pop imbalance");
                }

                currentStack.Peek().Dispose();
                _ = currentStack.Pop();
            },
            true);

    }

    public static IDirect2DFactory1? TryGet()
    {
        // Reads the field directly, so threads that never pushed return null without allocating a
        // stack. A non-null result is a new ref owned by the caller.
        if (perTheadFactoryStack is not { } stack
            || !stack.Any())
        {
            return null;
        }
        else
        {
            return stack.Peek().CreateRef();
        }
    }
}
