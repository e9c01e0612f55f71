/*
 * Pairs a factory delegate with a native-sized integer argument so that creating a tracked
 * IObjectRef can wait until CreateRef is called. The factory runs again on each call, with the
 * same argument, and nothing is cached.
 */
#nullable enable

using System;
using System.Diagnostics;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Windows.Markup;

namespace PaintDotNet.ComponentModel
{
    // Helper for tracked object creation factory function
    [StructLayout(LayoutKind.Auto)]
    internal struct RefCreator<T>
        where T: class, IObjectRef
    {
        private Func<nint, T> refFactoryFn;
        private nint refFactoryArg;

        /// <summary>
        /// A default-initialized struct has a null delegate, so HasValue is false and CreateRef
        /// returns null instead of throwing.
        /// </summary>
        public bool HasValue => refFactoryFn is not null;

        [DebuggerStepThrough]
        public RefCreator(Func<nint, T> refFactoryFn, nint refFactoryArg)
        {
            this.refFactoryFn = refFactoryFn;
            this.refFactoryArg = refFactoryArg;
        }

        [DebuggerStepThrough]
        public T? CreateRef()
        {
            return this.refFactoryFn is not null
                ? this.refFactoryFn(this.refFactoryArg)
                : null;
        }
    }
}
