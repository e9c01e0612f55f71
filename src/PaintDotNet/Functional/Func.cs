using System;

namespace PaintDotNet.Functional
{
    /// <summary>
    /// Runs a function or an action and turns its outcome into a <see cref="Result"/>: what it
    /// returns becomes a value result, what it throws an error result. Critical exceptions (see
    /// <see cref="ExceptionUtil.IsCriticalException"/>) are not caught.
    /// </summary>
    internal static class Func
    {
        public static Result<T> Eval<T>(Func<T> f)
        {
            T value;

            try
            {
                value = f();
            }
            catch (Exception ex) when (!ex.IsCriticalException())
            {
                return Result.NewError<T>(ex, false);
            }

            return Result.New(value);
        }

        public static Result Try(Action f)
        {
            try
            {
                f();
            }
            catch (Exception ex) when (!ex.IsCriticalException())
            {
                return Result.NewError(ex, false);
            }

            return Result.Void;
        }

        public static Result Try<T>(Action<T> f, T arg)
        {
            try
            {
                f(arg);
            }
            catch (Exception ex) when (!ex.IsCriticalException())
            {
                return Result.NewError(ex, false);
            }

            return Result.Void;
        }
    }
}
