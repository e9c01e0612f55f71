/*
 * A singleton success result for Unit, with no payload to store. Value always returns
 * default(Unit), and Observe does nothing.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;

namespace PaintDotNet.Functional
{
    [Serializable]
    internal sealed class ResultValueUnit : ResultValue<Unit>
    {
        /// <summary>
        /// Created once per type load. Instance hands out this same object, so a Unit success never
        /// needs a new allocation.
        /// </summary>
        private static readonly ResultValueUnit instance = new ResultValueUnit();

        internal static ResultValue<Unit> Instance
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get => instance;
        }

        /// <summary>
        /// Unit has a single meaningful value, so no field is needed to store it.
        /// </summary>
        public override Unit Value => default;

        public override void Observe()
        {
        }

        internal ResultValueUnit()
        {
        }
    }
}
