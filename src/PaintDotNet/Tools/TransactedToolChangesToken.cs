/*
 * Exposes a typed Changes value whose getter and setter each first verify the token isn't
 * disposed, then delegate to the subclass's abstract hooks.
 */
namespace PaintDotNet.Tools;

internal abstract class TransactedToolChangesToken<TChanges>
    : TransactedToolToken
{
    protected abstract TChanges OnGetChanges();
    protected abstract void OnSetChanges(TChanges newChanges);

    public TChanges Changes
    {
        get
        {
            VerifyNotDisposed();
            return OnGetChanges();
        }

        set
        {
            VerifyNotDisposed();
            OnSetChanges(value);
        }
    }
}
