/*
 * Selects which of three setup operations runs: install, update, or delete.
 */
namespace PaintDotNet.SetupActions;

internal enum SetupMode
{
    Install,
    Update,
    Delete,
}
