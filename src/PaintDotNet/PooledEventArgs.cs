using System;
using System.Collections.Concurrent;
using System.Threading;

namespace PaintDotNet;

/// <summary>
/// Event data that is rented from a per-type pool instead of allocated for each event. The raiser
/// gets an instance from the derived type's <c>Get</c>, raises the event, and disposes it, which
/// clears the values and hands the instance back to the pool; handlers must not keep it.
/// </summary>
public abstract class PooledEventArgs
    : EventArgs,
      IDisposable
{
    private int isRented;

    private protected PooledEventArgs()
    {
    }

    /// <summary>
    /// Rents an instance of <typeparamref name="TDerived"/> holding the three values.
    /// </summary>
    public static TDerived Get<TDerived, T1, T2, T3>(T1 value1, T2 value2, T3 value3)
        where TDerived : PooledEventArgs<TDerived, T1, T2, T3>, new()
    {
        return PooledEventArgs<TDerived, T1, T2, T3>.Get(value1, value2, value3);
    }

    private protected void MarkRented()
    {
        Volatile.Write(ref this.isRented, 1);
    }

    /// <summary>
    /// Resets the values to their defaults before the instance goes back to the pool. A derived
    /// class that owns a value (a rented list, say) disposes it here, then calls the base.
    /// </summary>
    protected virtual void ClearValues()
    {
    }

    private protected abstract void ReturnToPool();

    /// <summary>
    /// Rents another instance holding the same values; the caller disposes it like any other.
    /// </summary>
    public abstract object Clone();

    /// <summary>
    /// Clears the values and returns the instance to its pool; a second call does nothing.
    /// </summary>
    public void Dispose()
    {
        if (Interlocked.Exchange(ref this.isRented, 0) == 1)
        {
            ClearValues();
            ReturnToPool();
        }
    }
}

/// <summary>
/// A <see cref="PooledEventArgs"/> holding 1 value, which the derived type names.
/// </summary>
public abstract class PooledEventArgs<TDerived, T1>
    : PooledEventArgs
    where TDerived : PooledEventArgs<TDerived, T1>, new()
{
    private static readonly ConcurrentBag<TDerived> pool = new();

    public T1 Value1 { get; protected set; } = default!;

    public static TDerived Get(T1 value1)
    {
        if (!pool.TryTake(out TDerived? args))
        {
            args = new TDerived();
        }

        args.Value1 = value1;
        args.MarkRented();
        return args;
    }

    public override TDerived Clone() => Get(this.Value1);

    protected override void ClearValues()
    {
        this.Value1 = default!;
        base.ClearValues();
    }

    private protected sealed override void ReturnToPool()
    {
        pool.Add((TDerived)this);
    }
}

/// <summary>
/// A <see cref="PooledEventArgs"/> holding 2 values, which the derived type names.
/// </summary>
public abstract class PooledEventArgs<TDerived, T1, T2>
    : PooledEventArgs
    where TDerived : PooledEventArgs<TDerived, T1, T2>, new()
{
    private static readonly ConcurrentBag<TDerived> pool = new();

    public T1 Value1 { get; protected set; } = default!;

    public T2 Value2 { get; protected set; } = default!;

    public static TDerived Get(T1 value1, T2 value2)
    {
        if (!pool.TryTake(out TDerived? args))
        {
            args = new TDerived();
        }

        args.Value1 = value1;
        args.Value2 = value2;
        args.MarkRented();
        return args;
    }

    public override TDerived Clone() => Get(this.Value1, this.Value2);

    protected override void ClearValues()
    {
        this.Value1 = default!;
        this.Value2 = default!;
        base.ClearValues();
    }

    private protected sealed override void ReturnToPool()
    {
        pool.Add((TDerived)this);
    }
}

/// <summary>
/// A <see cref="PooledEventArgs"/> holding 3 values, which the derived type names.
/// </summary>
public abstract class PooledEventArgs<TDerived, T1, T2, T3>
    : PooledEventArgs
    where TDerived : PooledEventArgs<TDerived, T1, T2, T3>, new()
{
    private static readonly ConcurrentBag<TDerived> pool = new();

    public T1 Value1 { get; protected set; } = default!;

    public T2 Value2 { get; protected set; } = default!;

    public T3 Value3 { get; protected set; } = default!;

    public static TDerived Get(T1 value1, T2 value2, T3 value3)
    {
        if (!pool.TryTake(out TDerived? args))
        {
            args = new TDerived();
        }

        args.Value1 = value1;
        args.Value2 = value2;
        args.Value3 = value3;
        args.MarkRented();
        return args;
    }

    public override TDerived Clone() => Get(this.Value1, this.Value2, this.Value3);

    protected override void ClearValues()
    {
        this.Value1 = default!;
        this.Value2 = default!;
        this.Value3 = default!;
        base.ClearValues();
    }

    private protected sealed override void ReturnToPool()
    {
        pool.Add((TDerived)this);
    }
}

/// <summary>
/// A <see cref="PooledEventArgs"/> holding 4 values, which the derived type names.
/// </summary>
public abstract class PooledEventArgs<TDerived, T1, T2, T3, T4>
    : PooledEventArgs
    where TDerived : PooledEventArgs<TDerived, T1, T2, T3, T4>, new()
{
    private static readonly ConcurrentBag<TDerived> pool = new();

    public T1 Value1 { get; protected set; } = default!;

    public T2 Value2 { get; protected set; } = default!;

    public T3 Value3 { get; protected set; } = default!;

    public T4 Value4 { get; protected set; } = default!;

    public static TDerived Get(T1 value1, T2 value2, T3 value3, T4 value4)
    {
        if (!pool.TryTake(out TDerived? args))
        {
            args = new TDerived();
        }

        args.Value1 = value1;
        args.Value2 = value2;
        args.Value3 = value3;
        args.Value4 = value4;
        args.MarkRented();
        return args;
    }

    public override TDerived Clone() => Get(this.Value1, this.Value2, this.Value3, this.Value4);

    protected override void ClearValues()
    {
        this.Value1 = default!;
        this.Value2 = default!;
        this.Value3 = default!;
        this.Value4 = default!;
        base.ClearValues();
    }

    private protected sealed override void ReturnToPool()
    {
        pool.Add((TDerived)this);
    }
}

/// <summary>
/// A <see cref="PooledEventArgs"/> holding 5 values, which the derived type names.
/// </summary>
public abstract class PooledEventArgs<TDerived, T1, T2, T3, T4, T5>
    : PooledEventArgs
    where TDerived : PooledEventArgs<TDerived, T1, T2, T3, T4, T5>, new()
{
    private static readonly ConcurrentBag<TDerived> pool = new();

    public T1 Value1 { get; protected set; } = default!;

    public T2 Value2 { get; protected set; } = default!;

    public T3 Value3 { get; protected set; } = default!;

    public T4 Value4 { get; protected set; } = default!;

    public T5 Value5 { get; protected set; } = default!;

    public static TDerived Get(T1 value1, T2 value2, T3 value3, T4 value4, T5 value5)
    {
        if (!pool.TryTake(out TDerived? args))
        {
            args = new TDerived();
        }

        args.Value1 = value1;
        args.Value2 = value2;
        args.Value3 = value3;
        args.Value4 = value4;
        args.Value5 = value5;
        args.MarkRented();
        return args;
    }

    public override TDerived Clone() => Get(this.Value1, this.Value2, this.Value3, this.Value4, this.Value5);

    protected override void ClearValues()
    {
        this.Value1 = default!;
        this.Value2 = default!;
        this.Value3 = default!;
        this.Value4 = default!;
        this.Value5 = default!;
        base.ClearValues();
    }

    private protected sealed override void ReturnToPool()
    {
        pool.Add((TDerived)this);
    }
}

/// <summary>
/// A <see cref="PooledEventArgs"/> holding 6 values, which the derived type names.
/// </summary>
public abstract class PooledEventArgs<TDerived, T1, T2, T3, T4, T5, T6>
    : PooledEventArgs
    where TDerived : PooledEventArgs<TDerived, T1, T2, T3, T4, T5, T6>, new()
{
    private static readonly ConcurrentBag<TDerived> pool = new();

    public T1 Value1 { get; protected set; } = default!;

    public T2 Value2 { get; protected set; } = default!;

    public T3 Value3 { get; protected set; } = default!;

    public T4 Value4 { get; protected set; } = default!;

    public T5 Value5 { get; protected set; } = default!;

    public T6 Value6 { get; protected set; } = default!;

    public static TDerived Get(T1 value1, T2 value2, T3 value3, T4 value4, T5 value5, T6 value6)
    {
        if (!pool.TryTake(out TDerived? args))
        {
            args = new TDerived();
        }

        args.Value1 = value1;
        args.Value2 = value2;
        args.Value3 = value3;
        args.Value4 = value4;
        args.Value5 = value5;
        args.Value6 = value6;
        args.MarkRented();
        return args;
    }

    public override TDerived Clone() => Get(this.Value1, this.Value2, this.Value3, this.Value4, this.Value5, this.Value6);

    protected override void ClearValues()
    {
        this.Value1 = default!;
        this.Value2 = default!;
        this.Value3 = default!;
        this.Value4 = default!;
        this.Value5 = default!;
        this.Value6 = default!;
        base.ClearValues();
    }

    private protected sealed override void ReturnToPool()
    {
        pool.Add((TDerived)this);
    }
}

/// <summary>
/// A <see cref="PooledEventArgs"/> holding 7 values, which the derived type names.
/// </summary>
public abstract class PooledEventArgs<TDerived, T1, T2, T3, T4, T5, T6, T7>
    : PooledEventArgs
    where TDerived : PooledEventArgs<TDerived, T1, T2, T3, T4, T5, T6, T7>, new()
{
    private static readonly ConcurrentBag<TDerived> pool = new();

    public T1 Value1 { get; protected set; } = default!;

    public T2 Value2 { get; protected set; } = default!;

    public T3 Value3 { get; protected set; } = default!;

    public T4 Value4 { get; protected set; } = default!;

    public T5 Value5 { get; protected set; } = default!;

    public T6 Value6 { get; protected set; } = default!;

    public T7 Value7 { get; protected set; } = default!;

    public static TDerived Get(T1 value1, T2 value2, T3 value3, T4 value4, T5 value5, T6 value6, T7 value7)
    {
        if (!pool.TryTake(out TDerived? args))
        {
            args = new TDerived();
        }

        args.Value1 = value1;
        args.Value2 = value2;
        args.Value3 = value3;
        args.Value4 = value4;
        args.Value5 = value5;
        args.Value6 = value6;
        args.Value7 = value7;
        args.MarkRented();
        return args;
    }

    public override TDerived Clone() => Get(this.Value1, this.Value2, this.Value3, this.Value4, this.Value5, this.Value6, this.Value7);

    protected override void ClearValues()
    {
        this.Value1 = default!;
        this.Value2 = default!;
        this.Value3 = default!;
        this.Value4 = default!;
        this.Value5 = default!;
        this.Value6 = default!;
        this.Value7 = default!;
        base.ClearValues();
    }

    private protected sealed override void ReturnToPool()
    {
        pool.Add((TDerived)this);
    }
}
