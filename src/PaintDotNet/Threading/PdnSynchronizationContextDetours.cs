using System.Threading;

namespace PaintDotNet.Threading;

/// <summary>
/// Where FixPdnSynchronizationContextInstancePropertyTransform points a plugin's reads of
/// PdnSynchronizationContext.Instance: older plugins read it as a plain SynchronizationContext.
/// </summary>
internal static class PdnSynchronizationContextDetours
{
    public static SynchronizationContext? Instance => PdnSynchronizationContext.Instance;
}
