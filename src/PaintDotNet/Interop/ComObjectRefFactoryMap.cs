/*
 * Finds the factory for an interface type; a null TryGetFactory skips this map.
 */
using System;

namespace PaintDotNet.Interop;

internal abstract class ComObjectRefFactoryMap
{
    public abstract ComObjectRefFactory GetFactory(Type interfaceType);
    public abstract ComObjectRefFactory? TryGetFactory(Type interfaceType);
}
