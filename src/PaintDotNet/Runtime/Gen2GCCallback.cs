using System;
using System.Runtime.ConstrainedExecution;
using System.Runtime.InteropServices;

namespace PaintDotNet.Runtime;

/// <summary>
/// Wraps a <see cref="Func{TResult}"/> so that it is executed as a critical
/// finalizer (gen2 GC).
/// </summary>
/// <remarks>
/// The callback must return <see langword="true"/> to continuously re-register
/// itself. That means you can return <see langword="false"/> from the callback
/// and it will then stop receiving callbacks.
/// </remarks>
internal sealed class Gen2GCCallback
    : CriticalFinalizerObject
{
    /// <summary>
    /// Exactly one callback is set: callback1 with a weak target handle, callback0 with none.
    /// </summary>
    private readonly Func<bool>? callback0;
    private readonly Func<object, bool>? callback1;
    private GCHandle weakTargetObj;

    private Gen2GCCallback(Func<bool> callback)
    {
        this.callback0 = callback;
    }

    /// <summary>
    /// The target is held weakly, so registering does not keep it alive.
    /// </summary>
    private Gen2GCCallback(Func<object, bool> callback, object targetObj)
    {
        this.callback1 = callback;
        this.weakTargetObj = GCHandlePool.Shared.Rent(targetObj, GCHandleType.Weak);
    }

    public static void Register(Func<bool> callback)
    {
        // The new object is dropped at once, so it is reached only by the finalizer, which runs
        // after a collection.
        _ = new Gen2GCCallback(callback);
    }

    /// <summary>
    /// Registers a callback that uses a weak reference to an object to see if it
    /// is still alive, and if it is then the callback is invoked.
    /// </summary>
    public static void Register(Func<object, bool> callback, object targetObj)
    {
        _ = new Gen2GCCallback(callback, targetObj);
    }

#pragma warning disable CA1065 // Do not raise exceptions in finalizers
    ~Gen2GCCallback()
#pragma warning restore CA1065 // Do not raise exceptions in finalizers
    {
        // An allocated weak handle marks the one-argument form.
        if (this.weakTargetObj.IsAllocated)
        {
            object? targetObj = this.weakTargetObj.Target;
            if (targetObj is null)
            {
                // Once the target is collected, the handle goes back to the pool and the object
                // stops registering itself.
                GCHandlePool.Shared.Return(ref this.weakTargetObj, GCHandleType.Weak);
                return;
            }
            else
            {
                try
                {
                    // The target is passed as a strong local, so it stays alive while the callback
                    // runs.
                    if (!this.callback1!(targetObj))
                    {
                        // Returning false ends the registration and returns the weak handle.
                        GCHandlePool.Shared.Return(ref this.weakTargetObj, GCHandleType.Weak);
                        return;
                    }
                }
                catch (Exception)
                {
                    // Do not let exceptions propagate, otherwise our process will die.
                }
            }
        }
        else
        {
            try
            {
                if (!this.callback0!())
                {
                    return;
                }
            }
            catch (Exception)
            {
                // Ignore, see above.
            }
        }

        // Registering again for finalization makes the callback run after the next collection as
        // well.
        GC.ReRegisterForFinalize(this); // we are a critical finalizer, so this is only done once (https://learn.microsoft.com/en-us/dotnet/api/system.runtime.constrainedexecution.criticalfinalizerobject?view=net-8.0)
    }
}
