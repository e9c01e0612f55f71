namespace PaintDotNet
{
    // The messages of the error-level [Obsolete] attributes on members that only this program may
    // implement or call (see IInternalImpl): the proxies carry them on their implementations.

    internal static class Constants
    {
        public const string InternalImplOnlyMsg = "This member may only be implemented internally.";
    }

    internal static class ObsoleteMessages
    {
        public const string InternalForPdnAssemblyOnly = "This member is for internal use by this program only.";
    }

    internal static class DeprecationText
    {
        public const string DoNotUseDirectlyText = "This member must not be used directly.";
    }
}
