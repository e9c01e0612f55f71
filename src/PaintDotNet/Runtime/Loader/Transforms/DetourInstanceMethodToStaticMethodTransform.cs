using System;
using System.Collections.Generic;

namespace PaintDotNet.Runtime.Loader.Transforms;

/// <summary>
/// This transform will replace instructions that call instance method with calls to static method.
/// 
/// For example, if you wish to replace callvirt instance decimal [ControlsCompat]MonthCalendar::get_TodayDate()
/// with a static method like MonthCalendarCompatDetours::MonthCalendar_get_TodayDateDetour(MonthCalendar)
/// then you would do the following: 
/// 
/// _ = new DetourInstanceMethodToStaticMethodTransform("System.Windows.Forms", 
///         typeof(MonthCalendar).FullName, // "MonthCalendar", 
///         "get_TodayDate", 
///         "decimal",
///      "System.Windows.Forms", 
///         typeof(ControlsCompatDetours).FullName, // "MonthCalendarCompatDetours", 
///         "MonthCalendar_get_TodayDateDetour");
/// </summary>
internal sealed class DetourInstanceMethodToStaticMethodTransform
    : IILTransform
{
    private readonly string oldAssemblyName;
    private readonly string oldClassName;
    private readonly string oldMethodName;
    private readonly string returnTypeName;

    private readonly string newAssemblyName;
    private readonly string newClassName;
    private readonly string newMethodName;

    /// <param name="returnTypeName">The return type of the target method</param>
    public DetourInstanceMethodToStaticMethodTransform(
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
        // The search patterns are the same as in the instance-to-instance detour. Only the
        // rewriting below differs.
        string targetPrefixString = $"instance {this.returnTypeName} [{this.oldAssemblyName}/*";
        string oldClassPrefixString = this.oldClassName + "/*";
        string methodNameString = "::" + this.oldMethodName + "(";

        foreach (string line in ilLines)
        {
            // callvirt instance decimal [System.Windows.Forms/*2.0.0.0*/]System.Windows.Forms.MonthCalendar/*class 50000244*/::get_TodayDate()
            // ->
            // call     decimal [PdnCompat/*4.0.1.0*/]PdnCompat.MonthCalendarCompatDetours/*class 50000244*/::MonthCalendar_get_TodayDateDetour(class [System.Windows.Forms]System.Windows.Forms.MonthCalendar)

            int callIndex = line.IndexOf("callvirt", StringComparison.OrdinalIgnoreCase);
            if (callIndex < 0)
            {
                yield return line;
                continue;
            }

            int targetIndex = line.IndexOf(targetPrefixString, StringComparison.OrdinalIgnoreCase);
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

            // There's either no new args, or there is ',' as a new arg that needs to be added
            char charAfter = line[methodNameIndex + methodNameString.Length];
            // Reading this character cannot go past the end, because a "(" found by the search is
            // always followed by at least the rest of the line. If "(" is the last character, the
            // indexer throws.
            string newArg = charAfter != ')' ? ", " : string.Empty;

            // Only the first callvirt is swapped, by position. The pieces after it are handled
            // with Replace, which changes every match.
            string detouredLine =
                (line.Substring(0, callIndex) + "call" + line.Substring(callIndex + "callvirt".Length)) // callvirt->call
                .Replace(targetPrefixString, this.returnTypeName + " [" + this.newAssemblyName + "/*", StringComparison.OrdinalIgnoreCase)
                .Replace(oldClassPrefixString, this.newClassName + "/*", StringComparison.OrdinalIgnoreCase)
                .Replace(methodNameString, $"::{this.newMethodName}(class [{this.oldAssemblyName}]{this.oldClassName}" + newArg, StringComparison.OrdinalIgnoreCase);

            yield return detouredLine;
        }
    }
}
