/*
 * Checks that ExceptionDialog.GetDetailsText builds its text from the detail options: the outer
 * type and message alone, inner exceptions only with All, and nothing with None.
 */
using PaintDotNet.AppModel;
using PaintDotNet.Dialogs;
using Xunit;

namespace Editor.Tests;

public class ExceptionDialogTests
{
    [Fact]
    public void DetailsHoldWhatTheOptionsAskFor()
    {
        Exception exception = new InvalidOperationException("outer", new FormatException("inner"));

        string typeOnly = ExceptionDialog.GetDetailsText(exception, ExceptionDetailOptions.TypeAndMessage);
        // The type name carries its full namespace, then a colon, a space and the message.
        Assert.Equal("System.InvalidOperationException: outer", typeOnly);

        string withInner = ExceptionDialog.GetDetailsText(exception, ExceptionDetailOptions.All);
        Assert.Contains("System.FormatException: inner", withInner);
        Assert.Equal(string.Empty, ExceptionDialog.GetDetailsText(exception, ExceptionDetailOptions.None));
    }
}
