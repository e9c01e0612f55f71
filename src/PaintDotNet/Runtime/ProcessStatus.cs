/*
 * Reports GUI object counts and the list of modules loaded in the current process. Listing modules
 * takes two steps. First, module handles are collected into a pooled native list. Then each handle
 * is paired with its file path in a pooled list of ProcessModuleInfo, which is returned, while the
 * handle list is disposed when the call ends.
 */
using System.Collections.Generic;
using System.Threading;
using PaintDotNet.Collections;
using PaintDotNet.Interop;
using TerraFX.Interop.Windows;
using static TerraFX.Interop.Windows.Windows;

namespace PaintDotNet.Runtime;

internal static partial class ProcessStatus
{
    private static readonly Lock sync = new();

    public static void GetCurrentProcessGuiResources(out int gdiObjects, out int userObjects)
    {
        HANDLE hProcess = GetCurrentProcess();

        // Both counts come back from Win32 as DWORDs and are cast to int, and both queries use the
        // current process's pseudo-handle.
        gdiObjects = (int)GetGuiResources(hProcess, GR_GDIOBJECTS);
        userObjects = (int)GetGuiResources(hProcess, GR_USEROBJECTS);
    }

    public static IReadOnlyList<ProcessModuleInfo> GetCurrentProcessModuleInfos()
    {
        const uint NO_FLAG = 0;
        return GetCurrentProcessModuleInfos(NO_FLAG);
    }

    private static IReadOnlyList<ProcessModuleInfo> GetCurrentProcessModuleInfos(uint dwFilterFlag)
    {
        using PooledNativeList<HMODULE> hModules = GetCurrentProcessModules(dwFilterFlag);

        IPooledList<ProcessModuleInfo> info = PooledList<ProcessModuleInfo>.Get();
        // Setting Count first sizes the list, so entries can be written by index in the loop
        // below.
        info.Count = hModules.Count;

        for (int i = 0; i < hModules.Count; ++i)
        {
            string filePath = WindowsUtil.TryGetModuleFileName(hModules[i]);

            info[i] = new ProcessModuleInfo((nint)hModules[i], filePath);
        }

        return info;
    }

    // NOTE: the PooledNativeList returned here must be disposed
    private static PooledNativeList<HMODULE /* HMODULE */> GetCurrentProcessModules(uint /* DWORD */ dwFilterFlag)
    {
        PooledNativeList<HMODULE> hModules = PooledNativeList<HMODULE>.Get(256);

        // The list is passed as the state argument, so the lambda captures nothing. It appends
        // each entry's Item1 handle and returns true.
        GetCurrentProcessModules(
            dwFilterFlag,
            (hModules, entry) =>
            {
                hModules.Add(entry.Item1);
                return true;
            },
            in hModules);

        // Ownership passes to the caller, which must dispose the list.
        return hModules;
    }
}
