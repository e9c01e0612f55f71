/*
 * Rewrites IL text lines that callvirt one instance method so they callvirt an instance method on
 * another class in another assembly. Transform builds three search strings from the stored names.
 * A line is rewritten only if it holds 'callvirt', then the return type with the old assembly,
 * then the old class, then the old method, each found no earlier than the one before; any other
 * line is yielded unchanged. Lines are processed lazily as the caller enumerates the result.
 */
using System;
using System.Collections.Generic;

namespace PaintDotNet.Runtime.Loader.Transforms;

/// <summary>
/// This transform will replace instructions that call one method with calls to another method.
/// For example, if you wish to detour all callvirt instance decimal [ControlsCompat]MonthCalendar::get_TodayDate()
/// then you would do the following: 
/// 
/// _ = new DetourInstanceMethodToInstanceMethodTransform("System.Windows.Forms", 
///         typeof(MonthCalendar).FullName, // "MonthCalendar", 
///         "get_TodayDate", 
///         "decimal",
///      "System.Windows.Forms", 
///         typeof(ControlsCompatDetours).FullName, // "MonthCalendarCompatDetours", 
///         "MonthCalendar_get_TodayDateDetour");
/// </summary>
internal sealed class DetourInstanceMethodToInstanceMethodTransform
    : IILTransform
{
    /// <summary>
    /// The old fields identify the call to match. The return type is the same on both sides, so it
    /// is kept as is in the rewritten call.
    /// </summary>
    private readonly string oldAssemblyName;
    private readonly string oldClassName;
    private readonly string oldMethodName;
    private readonly string returnTypeName;

    /// <summary>
    /// The new fields name the destination. Only the assembly, class and method name change in the
    /// rewritten line.
    /// </summary>
    private readonly string newAssemblyName;
    private readonly string newClassName;
    private readonly string newMethodName;

    /// <param name="returnTypeName">The return type of the target method</param>
    public DetourInstanceMethodToInstanceMethodTransform(
        string oldAssemblyName,
        string oldClassName,
        string oldMethodName,
        string returnTypeName,
        string newAssemblyName,
        string newClassName,
        string newMethodName)
    {
        this.oldAssemblyName = oldAssemblyName;
        this.oldClassName = oldClassName;
        this.oldMethodName = oldMethodName;
        this.returnTypeName = returnTypeName;
        this.newAssemblyName = newAssemblyName;
        this.newClassName = newClassName;
        this.newMethodName = newMethodName;
    }

    public IEnumerable<string> Transform(IEnumerable<string> ilLines)
    {
        string targetPrefixString = $"instance {this.returnTypeName} [{this.oldAssemblyName}/*";
        string oldClassPrefixString = this.oldClassName + "/*";
        string methodNameString = "::" + this.oldMethodName + "(";

        foreach (string line in ilLines)
        {
            // callvirt instance decimal [System.Windows.Forms/*2.0.0.0*/]System.Windows.Forms.MonthCalendar/*class 50000244*/::get_TodayDate()
            // ->
            // callvirt instance decimal [PdnCompat/*2.0.0.0*/]PdnCompat.MonthCalendarCompatDetours/*class 50000244*/::MonthCalendar_get_TodayDateDetour()

            int callIndex = line.IndexOf("callvirt", StringComparison.OrdinalIgnoreCase);
            // A line without 'callvirt' anywhere in it, ignoring case, is passed through
            // untouched.
            if (callIndex < 0)
            {
                yield return line;
                continue;
            }

            int targetIndex = line.IndexOf(targetPrefixString, StringComparison.OrdinalIgnoreCase);
            // Each check uses the first occurrence of its string, compared case-insensitively. If
            // a piece appears before the previous piece, the line is sent through untouched.
            if (targetIndex < 0 || targetIndex < callIndex)
            {
                yield return line;
                continue;
            }

            int classIndex = line.IndexOf(oldClassPrefixString, StringComparison.OrdinalIgnoreCase);
            if (classIndex < 0 || classIndex < targetIndex)
            {
                yield return line;
                continue;
            }

            int methodNameIndex = line.IndexOf(methodNameString, StringComparison.OrdinalIgnoreCase);
            if (methodNameIndex < 0 || methodNameIndex < classIndex)
            {
                yield return line;
                continue;
            }

            string detouredLine = line
                .Replace(targetPrefixString, $"instance {this.returnTypeName} [{this.newAssemblyName}/*", StringComparison.OrdinalIgnoreCase)
                .Replace(oldClassPrefixString, this.newClassName + "/*", StringComparison.OrdinalIgnoreCase)
                .Replace(methodNameString, "::" + this.newMethodName + "(", StringComparison.OrdinalIgnoreCase);

            yield return detouredLine;
        }
    }
}
