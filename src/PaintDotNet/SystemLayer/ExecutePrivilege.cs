/*
 * Choices for the privilege level under which something is to be executed.
 */
namespace PaintDotNet.SystemLayer
{
    internal enum ExecutePrivilege
    {
        AsInvokerOrAsManifest,
        RequireAdmin,
        RequireNonAdminIfPossible,
    }
}
