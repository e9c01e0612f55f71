/*
 * Holds either a raw COM pointer or a managed IObjectRef and produces a typed reference of T from
 * whichever one was given.
 */
using PaintDotNet.ComponentModel;
using TerraFX.Interop.Windows;
using System.Diagnostics.CodeAnalysis;

namespace PaintDotNet.Interop;

internal readonly ref struct RefCreator<T>
    where T : class, IObjectRef
{
    private readonly unsafe IUnknown* pComObject;
    private readonly IObjectRef? managedObject;

    public unsafe RefCreator(
        [AllowNull] IUnknown* pComObject)
    {
        this.pComObject = pComObject;
        this.managedObject = null;
    }

    public unsafe RefCreator(
        IObjectRef managedObject)
    {
        this.pComObject = null;
        this.managedObject = managedObject;
    }

    public unsafe bool HasRef => this.pComObject is not null || this.managedObject is not null;

    /// <summary>
    /// The COM pointer takes precedence; when neither is set, as in a default instance, the result
    /// is null and HasRef is false.
    /// </summary>
    public unsafe T? CreateRef()
    {
        if (this.pComObject is null)
        {
            return this.managedObject is null ? null : this.managedObject.CreateRef<T>();
        }
        else
        {
            return ComObjectRef.CreateRef<T>(pComObject);
        }
    }
}
