/*
 * Checks the converter that stores a list of paths as one string. Entries are joined with
 * semicolons and read back trimmed with empty entries dropped, and an empty list is stored as an
 * empty string.
 */
using System.Collections.Immutable;
using PaintDotNet.Settings.Converters;
using Xunit;

namespace Editor.Tests;

public class PathListSettingTests
{
    [Fact]
    public void PathListIsJoinedWithSemicolonsAndReadBackTrimmed()
    {
        var converter = PathListSettingConverter.Instance;
        // %USERPROFILE% is stored and read back as the same text, not expanded.
        ImmutableArray<string> paths = [@"C:\Plugins", @"%USERPROFILE%\Effects"];

        string stored = converter.ConvertToStorage(typeof(ImmutableArray<string>), paths);
        Assert.Equal(@"C:\Plugins;%USERPROFILE%\Effects", stored);
        Assert.Equal<string>(paths, (ImmutableArray<string>)converter.ConvertFromStorage(typeof(ImmutableArray<string>), stored)!);

        // blanks around entries are trimmed and empty entries dropped
        Assert.Equal<string>([@"C:\a", @"C:\b"], (ImmutableArray<string>)converter.ConvertFromStorage(typeof(ImmutableArray<string>), @" C:\a ; ;C:\b")!);
        Assert.Equal(string.Empty, converter.ConvertToStorage(typeof(ImmutableArray<string>), ImmutableArray<string>.Empty));
    }
}
