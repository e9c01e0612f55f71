/*
 * An IAsync that holds a fixed Result. Receive hands the handler and that result to Func.Try and
 * wraps the returned Result in a new AsyncConst, leaving this instance unchanged.
 */
using System;
using PaintDotNet.Concurrency;
using PaintDotNet.Functional;

namespace PaintDotNet.Internal
{
    internal sealed class AsyncConst
        : IAsync
    {
        /// <summary>
        /// Built once from Result.New() and returned by every Unit read.
        /// </summary>
        private static readonly AsyncConst unitAsync = new AsyncConst(Result.New());
        public static IAsync Unit
        {
            get
            {
                return unitAsync;
            }
        }
 
        private Result result;

        public IAsync Receive(Action<Result> handler)
        {
            Result newResult = Func.Try(handler, this.result);
            return new AsyncConst(newResult); 
        }

        public AsyncConst(Result result)
        {
            this.result = result;
        }
    }
}
