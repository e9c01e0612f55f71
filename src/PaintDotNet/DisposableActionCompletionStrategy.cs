/*
 * Lists three strategies, by member name, for completing a disposable action.
 */
namespace PaintDotNet;

internal enum DisposableActionCompletionStrategy
{
    CallActionOnlyOnDispose,
    CallActionOnDisposeOrFinalizer,
    CallActionOnDisposeOrErrorIfFinalized,
}
