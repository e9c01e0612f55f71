/*
 * Adds no members of its own; it only narrows the changes token's type.
 */
namespace PaintDotNet.Tools;

internal abstract class TransactedToolEditingToken<TChanges>
    : TransactedToolChangesToken<TChanges>
{
}
