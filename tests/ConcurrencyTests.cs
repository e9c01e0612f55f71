using PaintDotNet;
using PaintDotNet.Collections;
using PaintDotNet.Concurrency;
using PaintDotNet.Functional;
using Xunit;

namespace Editor.Tests;

public class ConcurrencyTests
{
    // A lazy result runs its function once, on first use; a throw becomes an error result that
    // keeps the exception (reading Value rethrows it, and the function is not run again), and an
    // async source hands the outcome of each handler on as a new outcome.
    [Fact]
    public void LazyResultKeepsTheErrorAndAsyncPassesHandlerFailuresOn()
    {
        int runs = 0;
        var failure = new InvalidOperationException("no value");
        var lazy = LazyResult.New<int>(() => { ++runs; throw failure; });

        Assert.False(lazy.IsEvaluated);
        Assert.True(lazy.IsError);
        Assert.Same(failure, lazy.Error);
        Assert.Same(failure, Assert.Throws<InvalidOperationException>(() => lazy.Value));
        Assert.Equal(0, lazy.GetValueOrDefault());
        Assert.False(lazy.EnsureEvaluated());
        Assert.Equal(1, runs);

        IAsyncSource source = Async.NewSource();
        Result? handlerOutcome = null;
        source.Receive(_ => throw failure).Receive(r => handlerOutcome = r);
        Assert.Null(handlerOutcome);
        Assert.True(source.SetResult(Result.Void));
        Assert.False(source.SetResult(Result.Void));
        Assert.Same(failure, handlerOutcome!.Error);
    }

    // A deque set queues each item once: queuing one that is waiting keeps its place.
    [Fact]
    public void DequeSetKeepsFirstInFirstOutWithoutRepeats()
    {
        var set = new DequeSet<string>();
        Assert.True(set.Enqueue("a"));
        Assert.True(set.Enqueue("b"));
        Assert.False(set.Enqueue("a"));
        Assert.Equal(["a", "b"], set);
        Assert.Equal("a", set.Dequeue());
        Assert.True(set.Enqueue("a"));
        Assert.Equal(["b", "a"], set);
    }

    // The setup helper's switches: exact ones match the whole argument without regard to case;
    // one ending with '=' takes the rest as its value; only the matched argument is removed.
    [Fact]
    public void CommandLineSwitchesAreRemovedWithTheirValues()
    {
        string[] args = ["/INSTALL", "PROGRAMSGROUP=My Apps", "/install"];
        Assert.True(CommandLineUtil.TryRemoveArg(ref args, "/install", out _));
        Assert.True(CommandLineUtil.TryRemoveArg(ref args, "PROGRAMSGROUP=", out string? group));
        Assert.Equal("My Apps", group);
        Assert.Equal(["/install"], args);
        Assert.False(CommandLineUtil.TryRemoveArg(ref args, "DESKTOPSHORTCUT=1", out string? none));
        Assert.Null(none);
    }
}
