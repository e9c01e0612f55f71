/*
 * Keeps a per-thread stack of factories so code deep inside object creation can find the factory
 * in use without it being passed along. Push returns a scope that must be disposed on the same
 * thread and in reverse order of pushes; TryGet reads the top without creating the stack.
 */
using PaintDotNet.Collections;
using System.Collections.Generic;
using System;

namespace PaintDotNet.Direct2D1;

internal static class Direct2DFactoryTunnel
{
    [ThreadStatic]
    private static Stack<IDirect2DFactory>? perTheadFactoryStack;

    private static Stack<IDirect2DFactory> PerThreadFactoryStack => perTheadFactoryStack ??= [];

    /// <summary>
    /// Pushes a factory onto a per-thread stack for factories that are currently
    /// being used for object creation.
    /// </summary>
    public static PushScope Push(IDirect2DFactory factory) => new(factory);

    public static RefHandle<IDirect2DFactory> TryGet()
    {
        var stack = perTheadFactoryStack;

        // A thread that never pushed has no stack yet, and an empty stack has nothing to offer;
        // both give an empty handle.
        if (stack is null )
        {
            return default;
        }
        else
        {
            if (!stack.Any())
            {
                return default;
            }

            var factory = stack.Peek();
            return new RefHandle<IDirect2DFactory>(factory, addRef: false);
        }
    }

    public struct PushScope
        : IDisposable
    {
        private readonly Stack<IDirect2DFactory> stack1;
        private IDirect2DFactory? factory;

        internal PushScope(IDirect2DFactory factory)
        {
            factory.VerifyNotDisposed();
            // The stack is captured here so Dispose can tell whether it runs on the thread that
            // pushed.
            this.stack1 = Direct2DFactoryTunnel.PerThreadFactoryStack;
            this.factory = factory;
            this.stack1.Push(this.factory);
        }

        public void Dispose()
        {
            if (this.factory is not null)
            {
                var stack2 = Direct2DFactoryTunnel.PerThreadFactoryStack;

                if (!ReferenceEquals(this.stack1, stack2))
                {
                    throw new InvalidOperationException("wrong thread");
                }

                if (!stack2.Any())
                {
                    throw new InvalidOperationException("nothing to pop");
                }

                // Scopes must end in reverse order of their pushes; popping any other factory
                // would unbalance the stack.
                if (!ReferenceEquals(this.factory, stack2.Peek()))
                {
                    throw new InvalidOperationException("push/pop imbalance");
                }

                stack2.Pop();

                // Clearing the field makes a second Dispose or Pop do nothing.
                this.factory = null;
            }
        }

        /// <inheritdoc cref="Dispose()"/>
        public void Pop()
        {
            this.Dispose();
        }
    }
}
