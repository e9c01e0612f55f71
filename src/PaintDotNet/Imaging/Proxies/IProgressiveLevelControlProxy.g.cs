using PaintDotNet.ComponentModel;
using System.Runtime.CompilerServices;

namespace PaintDotNet.Imaging.Proxies;
internal sealed class IProgressiveLevelControlProxy
    : ObjectRefProxy<IProgressiveLevelControl>, IProgressiveLevelControl
{
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public IProgressiveLevelControlProxy(IProgressiveLevelControl objectRef, ObjectRefProxyOptions proxyOptions)
        : base(objectRef, proxyOptions)
    {
        objectRef.VerifyNotDisposed();
    }

    public int CurrentLevel
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get
        {
            VerifyNotDisposed();
            return InnerRef.CurrentLevel;
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        set
        {
            VerifyNotDisposed();
            InnerRef.CurrentLevel = value;
        }
    }

    public int LevelCount
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get
        {
            VerifyNotDisposed();
            return InnerRef.LevelCount;
        }
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public bool TrySetCurrentLevel(int level)
    {
        VerifyNotDisposed();
        return InnerRef.TrySetCurrentLevel(level);
    }
}
