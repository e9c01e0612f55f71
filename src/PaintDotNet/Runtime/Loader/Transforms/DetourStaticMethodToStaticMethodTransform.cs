/*
 * Rewrites IL text lines that call a static method so they call a different static method,
 * optionally also renaming the return type in the call signature. Transform builds search strings
 * for five pieces: the return type's assembly and name, then the method's assembly, class and
 * method name. It finds them left to right, each search starting at the previous hit, and passes
 * the line through untouched when any piece is missing. A matching line is rebuilt with ReplaceAt,
 * working from the rightmost hit back to the leftmost. Output is produced lazily as the caller
 * enumerates.
 */
using System;
using System.Collections.Generic;

namespace PaintDotNet.Runtime.Loader.Transforms;

/// <summary>
/// This transform will replace instructions that call one method with calls to another method.
/// For example, if you wish to detour all call [System.Windows.Forms]System.Windows.Forms.Clipboard::GetDataObject()
/// then you would do the following: 
/// 
/// _ = new DetourStaticMethodToStaticMethodTransform("System.Windows.Forms", 
///         typeof(Clipboard).FullName, // "Clipboard", 
///         "GetDataObject", 
///         "System.Windows.Forms",
///             typeof(IDataObject).FullName, // "IDataObject"
///      isReturnValueType: false, 
/// 
///      "Pdn.Controls", 
///         typeof(ClipboardCompatDetours).FullName, // "ClipboardCompatDetours", 
///         "GetDataObject");
/// </summary>
internal sealed class DetourStaticMethodToStaticMethodTransform
    : IILTransform
{
    private readonly string oldAssemblyName;
    private readonly string oldClassName;
    private readonly string oldMethodName;
    /// <summary>
    /// These describe the matched method's return type, which is searched before the method's own
    /// assembly because it comes first in an IL call line.
    /// </summary>
    private readonly string oldReturnTypeAssemblyName;
    private readonly string oldReturnTypeName;
    /// <summary>
    /// When true, a 'valuetype ' keyword must follow the call. When false, no keyword is searched
    /// for and the return type search starts at the call itself.
    /// </summary>
    private readonly bool isReturnValueType;

    private readonly string newAssemblyName;
    private readonly string newClassName;
    private readonly string newMethodName;
    /// <summary>
    /// The nine-argument constructor sets these to the old return type. In that case the return
    /// type text is rewritten to itself, and only the method's assembly, class and name change.
    /// </summary>
    private readonly string newReturnTypeAssemblyName;
    private readonly string newReturnTypeName;

    /// <param name="oldReturnTypeAssemblyName">The assembly name where the return type of the target method is in.</param>
    /// <param name="oldReturnTypeName">The name of the return type for the target method.</param>
    /// <param name="isReturnValueType">Whether the return type is a value type.</param>
    public DetourStaticMethodToStaticMethodTransform(
        string oldAssemblyName,
        string oldClassName,
        string oldMethodName,
        string oldReturnTypeAssemblyName,
        string oldReturnTypeName,
        bool isReturnValueType,
        string newAssemblyName,
        string newClassName,
        string newMethodName)
        : this(
            oldAssemblyName, 
            oldClassName, 
            oldMethodName,
            oldReturnTypeAssemblyName,
            oldReturnTypeName, 
            isReturnValueType,
            newAssemblyName, 
            newClassName, 
            newMethodName, 
            oldReturnTypeAssemblyName,
            oldReturnTypeName)
    {
    }

    /// <param name="oldReturnTypeAssemblyName">The assembly name where the return type of the target method is in.</param>
    /// <param name="oldReturnTypeName">The name of the return type for the target method.</param>
    /// <param name="isReturnValueType">Whether the return type is a value type.</param>
    /// <param name="newReturnTypeAssemblyName">The assembly name where the return type of the destination method is in.</param>
    /// <param name="newReturnTypeName">The name of the return type for the destination method.</param>
    public DetourStaticMethodToStaticMethodTransform(
        string oldAssemblyName,
        string oldClassName,
        string oldMethodName,
        string oldReturnTypeAssemblyName,
        string oldReturnTypeName,
        bool isReturnValueType,
        string newAssemblyName,
        string newClassName,
        string newMethodName,
        string newReturnTypeAssemblyName,
        string newReturnTypeName)
    {
        this.oldAssemblyName = oldAssemblyName;
        this.oldClassName = oldClassName;
        this.oldMethodName = oldMethodName;
        this.oldReturnTypeAssemblyName = oldReturnTypeAssemblyName;
        this.oldReturnTypeName = oldReturnTypeName;
        this.isReturnValueType = isReturnValueType;
        this.newAssemblyName = newAssemblyName;
        this.newClassName = newClassName;
        this.newMethodName = newMethodName;
        this.newReturnTypeAssemblyName = newReturnTypeAssemblyName;
        this.newReturnTypeName = newReturnTypeName;
    }

    public IEnumerable<string> Transform(IEnumerable<string> ilLines)
    {
        // This keyword is used only when isReturnValueType is true.
        string returnTypePrefix = this.isReturnValueType ? "valuetype " : "class ";
        string oldReturnTypeAssemblyNameString = "[" + this.oldReturnTypeAssemblyName + "/*";
        string oldReturnTypeNameString = this.oldReturnTypeName + "/*";
        string oldAssemblyNameString = "[" + this.oldAssemblyName + "/*";
        // The leading ']' anchors the class name to the end of an assembly reference bracket.
        string oldClassNameString = "]" + this.oldClassName + "/*";
        string oldMethodNameString = "::" + this.oldMethodName + "(";

        foreach (string line in ilLines)
        {
            // The trailing space keeps 'callvirt' lines from matching, so only direct calls are
            // detoured.
            int callIndex = line.IndexOf("call ", StringComparison.OrdinalIgnoreCase);
            if (callIndex < 0)
            {
                yield return line;
                continue;
            }

            int returnTypePrefixIndex;

            if (this.isReturnValueType)
            {
                // Searching from callIndex to the end of the line ensures the keyword lies after
                // the call opcode.
                returnTypePrefixIndex = line.IndexOf(returnTypePrefix, callIndex, line.Length - callIndex, StringComparison.OrdinalIgnoreCase);
            }
            else
            {
                returnTypePrefixIndex = callIndex;
            }

            if (returnTypePrefixIndex < 0)
            {
                yield return line;
                continue;
            }

            int returnTypeAssemblyNameIndex = line.IndexOf(oldReturnTypeAssemblyNameString, returnTypePrefixIndex, line.Length - returnTypePrefixIndex, StringComparison.OrdinalIgnoreCase);
            if (returnTypeAssemblyNameIndex < 0)
            {
                yield return line;
                continue;
            }

            int returnTypeNameIndex = line.IndexOf(oldReturnTypeNameString, returnTypeAssemblyNameIndex, line.Length - returnTypeAssemblyNameIndex, StringComparison.OrdinalIgnoreCase);
            if (returnTypeNameIndex < 0)
            {
                yield return line;
                continue;
            }

            int assemblyNameIndex = line.IndexOf(oldAssemblyNameString, returnTypeNameIndex, line.Length - returnTypeNameIndex, StringComparison.OrdinalIgnoreCase);
            if (assemblyNameIndex < 0)
            {
                yield return line;
                continue;
            }

            int classNameIndex = line.IndexOf(oldClassNameString, assemblyNameIndex, line.Length - assemblyNameIndex, StringComparison.OrdinalIgnoreCase);
            if (classNameIndex < 0)
            {
                yield return line;
                continue;
            }

            int methodNameIndex = line.IndexOf(oldMethodNameString, classNameIndex, line.Length - classNameIndex, StringComparison.OrdinalIgnoreCase);
            if (methodNameIndex < 0)
            {
                yield return line;
                continue;
            }

            // Replacements go from the rightmost hit leftwards. Each one changes only text at or
            // after its own index, so the earlier indices still point at the right spots even when
            // the new names differ in length.
            string detouredLine = ReplaceAt(line,
                methodNameIndex, oldMethodNameString.Length, "::" + this.newMethodName + "(");
            detouredLine = ReplaceAt(detouredLine,
                classNameIndex, oldClassNameString.Length, "]" + this.newClassName + "/*");
            detouredLine = ReplaceAt(detouredLine,
                assemblyNameIndex, oldAssemblyNameString.Length, "[" + this.newAssemblyName + "/*");
            detouredLine = ReplaceAt(detouredLine,
                returnTypeNameIndex, oldReturnTypeNameString.Length, this.newReturnTypeName + "/*");
            detouredLine = ReplaceAt(detouredLine,
                returnTypeAssemblyNameIndex, oldReturnTypeAssemblyNameString.Length, "[" + this.newReturnTypeAssemblyName + "/*");
            
            yield return detouredLine;
        }
    }

    /// <summary>
    /// Returns s with length characters at index replaced. For example, ReplaceAt("abcdef", 2, 2,
    /// "XY") gives "abXYef". AsSpan throws if the range falls outside s.
    /// </summary>
    private static string ReplaceAt(
        string s,
        int index,
        int length,
        string newSubString)
    {
        return $"{s.AsSpan(0, index)}{newSubString.AsSpan()}{s.AsSpan(index + length, s.Length - (index + length))}";
    }
}
