/*
 * Wraps one assembly file path and reads its AssemblyName and Mono.Cecil AssemblyDefinition from
 * disk only when first accessed, caching each value once a read succeeds. A failed read returns
 * null and leaves the field unset, so the next access tries again. Critical exceptions are
 * rethrown. Disposing frees the cached AssemblyDefinition.
 */
using Mono.Cecil;
using PaintDotNet.Diagnostics;
using System;
using System.IO;
using System.Reflection;

namespace PaintDotNet.Runtime.Loader;

/// <summary>
/// Holds the persistent metadata for an assembly.
/// </summary>
internal sealed class AssemblyMetadata
    : Disposable
{
    private readonly string assemblyPath;                // absolute
    private string? assemblyFileName;                    // relative
    private AssemblyName? assemblyName;                  // from file
    private AssemblyDefinition? assemblyDefinition;      // from file

    public AssemblyMetadata(string assemblyPath)
    {
        this.assemblyPath = assemblyPath;
        
        // Suppressing finalization here means the cached definition is released only through an
        // explicit Dispose call.
        GC.SuppressFinalize(this);
    }

    /// <summary>
    /// Passing a known name up front lets the AssemblyName getter skip reading the file.
    /// </summary>
    public AssemblyMetadata(string assemblyPath, AssemblyName assemblyName)
    {
        this.assemblyPath = assemblyPath;
        this.assemblyName = assemblyName;

        GC.SuppressFinalize(this);
    }

    protected override void Dispose(bool disposing)
    {
        DisposableUtil.Free(ref this.assemblyDefinition, disposing);

        base.Dispose(disposing);
    }

    public string AssemblyPath
    {
        get => this.assemblyPath;
    }

    public string AssemblyFileName
    {
        get
        {
            // Computed once, for example "C:\plugins\Foo.dll" becomes "Foo.dll".
            this.assemblyFileName ??= Path.GetFileName(this.assemblyPath);
            return this.assemblyFileName;
        }
    }

    public AssemblyName? AssemblyName
    {
        get
        {
            if (this.assemblyName is null)
            {
                using var eventScope = Systrace.BeginEvent(nameof(AssemblyMetadata) + "::get_" + nameof(AssemblyName));

                try
                {
                    this.assemblyName = AssemblyName.GetAssemblyName(this.assemblyPath);
                }
                catch (Exception ex)
                {
                    if (ExceptionUtil.IsCriticalException(ex))
                    {
                        throw;
                    }

                    // Nothing is cached on failure, so a later access repeats the read.
                    return null;
                }
            }

            return this.assemblyName;
        }
    }

    public AssemblyDefinition? AssemblyDefinition
    {
        get
        {
            if (this.assemblyDefinition is null)
            {
                using var eventScope = Systrace.BeginEvent(nameof(AssemblyMetadata) + "::get_" + nameof(assemblyDefinition));

                try
                {
                    this.assemblyDefinition = AssemblyDefinition.ReadAssembly(this.assemblyPath);
                }
                catch (Exception ex)
                {
                    if (ExceptionUtil.IsCriticalException(ex))
                    {
                        throw;
                    }

                    // As with AssemblyName, a failed Cecil read leaves the field null so it is
                    // retried on the next access.
                    return null;
                }
            }

            return this.assemblyDefinition;
        }
    }
}
