/*
 * Holds the process-wide file type settings, supplied once as a task through InitializeAsync.
 * Instance blocks on that task the first time and caches the result. InstanceAsync returns the
 * task, or wraps an already cached instance in a completed one. Both accessors throw
 * InvalidOperationException until InitializeAsync has run, and InitializeAsync throws if it is
 * called a second time.
 */
using PaintDotNet.Diagnostics;
using System;
using System.Threading.Tasks;

namespace PaintDotNet;

internal static class FileTypeSettings
{
    private static IFileTypeSettings? instance;
    private static Task<IFileTypeSettings>? instanceAsync;

    public static IFileTypeSettings Instance
    {
        get
        {
            if (instance is not null)
            {
                return instance;
            }

            if (instanceAsync is not null)
            {
                using var eventScope = Systrace.BeginEvent("Wait[FileTypeSettings::instanceAsync]");
                // Blocks until the task finishes; a faulted task throws AggregateException here
                // and nothing is cached, so every later call throws again.
                instance = instanceAsync.Result;
                return instance;
            }
            else
            {
                throw new InvalidOperationException();
            }
        }
    }

    public static Task<IFileTypeSettings> InstanceAsync
    {
        get
        {
            if (instanceAsync is not null)
            {
                return instanceAsync;
            }
            else if (instance is not null)
            {
                instanceAsync = Task.FromResult(instance);
                return instanceAsync;
            }
            else
            {
                throw new InvalidOperationException();
            }
        }
    }

    public static void InitializeAsync(Task<IFileTypeSettings> fileTypeSettingsAsync)
    {
        if (instance is not null || instanceAsync is not null)
        {
            throw new InvalidOperationException();
        }

        instanceAsync = Validate.IsNotNull(fileTypeSettingsAsync);
    }

    /// <summary>
    /// Places the key under the SaveConfigToken section, e.g. "Quality" gives
    /// "SaveConfigToken.Quality".
    /// </summary>
    internal static string GetSaveConfigTokenSettingPath(string key)
    {
        return "SaveConfigToken." + key;
    }
}

internal interface IFileTypeSettings
{
    ISaveConfigTokenSettingsSection SaveConfigToken
    {
        get;
    }
}

internal interface ISaveConfigTokenSettingsSection
{
    void Set(string key, string value);
    string? TryGet(string key);
}
