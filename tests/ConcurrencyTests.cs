using PaintDotNet;
using PaintDotNet.Collections;
using PaintDotNet.Concurrency;
using PaintDotNet.Functional;
using PaintDotNet.Threading;
using PaintDotNet.Threading.Tasks;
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

    // A work-item queue on a one-thread dispatcher runs its items in the order they were queued;
    // a thread task moves from not-yet-running through running to finished, with its function's
    // value, and then leaves its manager's list.
    [Fact]
    public void WorkItemsRunInOrderAndAThreadTaskFinishesWithItsValue()
    {
        var dispatcher = new WorkItemDispatcher("test", 1);
        var ran = new List<int>();
        using var allRan = new CountdownEvent(5);
        using var queue = new ActionWorkItemQueue(dispatcher, WorkItemQueuePriority.Normal);
        for (int i = 0; i < 5; ++i)
        {
            int n = i;
            queue.Enqueue(() => { lock (ran) { ran.Add(n); } allRan.Signal(); });
        }

        Assert.True(allRan.Wait(5000));
        Assert.Equal([0, 1, 2, 3, 4], ran);

        var manager = new TaskManager();
        var states = new List<PdnTaskState>();
        using var finished = new ManualResetEventSlim();
        ThreadTask<int> task = manager.CreateThreadTask<int>(_ => 6 * 7);
        task.StateChanged += (_, e) =>
        {
            lock (states) { states.Add(e.Value); }
            if (e.Value == PdnTaskState.Finished) { finished.Set(); }
        };

        Assert.Equal(PdnTaskState.NotYetRunning, task.State);
        Assert.Single(manager.Tasks);
        task.Start();
        Assert.True(finished.Wait(5000));
        Assert.Equal([PdnTaskState.Running, PdnTaskState.Finished], states);
        Assert.Equal(42, task.TaskResult.Value);
        Assert.Empty(manager.Tasks);
    }

    // The colour-profile history functions start their background work as task => Work(task): the
    // thread task takes the work's result type, its progress is what the work reports, and the
    // finished result reaches the receiver of a chain that is then marked observed.
    [Fact]
    public void ThreadTaskOfAPlainTaskFunctionCarriesItsResultAndProgress()
    {
        var manager = new TaskManager();
        using var received = new ManualResetEventSlim();
        ThreadTask<(string Name, int Layers)> task = manager.StartNewThreadTask(t =>
        {
            t.IncrementProgressBy(0.5);
            t.IncrementProgressBy(0.5);
            return ("converted", 2);
        });

        task.ResultAsync().Receive(r => received.Set()).Observe();

        Assert.True(received.Wait(5000));
        Assert.Equal(("converted", 2), task.TaskResult.Value);
        Assert.Equal(1.0, task.Progress);
    }
}
