/*
 * Checks that a transacted tool token is answered once. End or Cancel runs its hook, a second
 * answer throws, and disposing an unanswered token cancels it.
 */
using PaintDotNet.Tools;
using Xunit;

namespace Editor.Tests;

public class TransactedToolTokenTests
{
    /// <summary>
    /// Keeps Changes in a field and appends each hook's name to Answer, so the test can see which
    /// hooks ran and how often.
    /// </summary>
    private sealed class Token : TransactedToolChangesToken<int>
    {
        public int Value;
        public string Answer = "";
        protected override int OnGetChanges() => this.Value;
        protected override void OnSetChanges(int newChanges) => this.Value = newChanges;
        protected override void OnEnd() => this.Answer += "end;";
        protected override void OnCancel() => this.Answer += "cancel;";
    }

    [Fact]
    public void TokenIsAnsweredOnceAndDisposingUnansweredCancels()
    {
        var ended = new Token();
        Assert.True(ended.IsActive());
        ended.Changes = 5;
        ended.End();
        Assert.False(ended.IsActive());
        // Once End has answered the token, Cancel throws.
        Assert.Throws<InvalidOperationException>(ended.Cancel);
        ended.Dispose();
        Assert.Equal("end;", ended.Answer);
        // After Dispose, even reading Changes throws.
        Assert.Throws<ObjectDisposedException>(() => ended.Changes);

        var dropped = new Token();
        dropped.Dispose();
        Assert.Equal("cancel;", dropped.Answer);
        // IsActive also accepts a null token and gives false.
        Assert.False(((TransactedToolToken?)null).IsActive());
    }
}
