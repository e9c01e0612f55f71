namespace System;

/// <summary>
/// Where DetourAppDomainAddAssemblyResolveEventToNoOpTransform points a plugin's subscriptions to
/// AppDomain.AssemblyResolve: plugins load in their own load contexts, which resolve their
/// dependencies, and a handler on the whole domain would answer for every other plugin too, so the
/// subscription is dropped.
/// </summary>
internal static class AppDomainDetours
{
    public static void AddAssemblyResolveHandlerNoOp(AppDomain appDomain, ResolveEventHandler handler)
    {
    }
}
