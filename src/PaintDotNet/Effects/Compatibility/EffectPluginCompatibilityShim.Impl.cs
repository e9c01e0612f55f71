/*
 * Recognises specific older effect plugin assemblies and loads a patched copy of each instead of
 * the file as it is. Each shim's OnCheckIfNeedsShimming runs nested checks on file name, version
 * and assembly attributes, and returns true only when every check passes. OnLoad builds a
 * raw-assembly object from the plugin path that rewrites the assembly, either as IL text lines
 * through IILTransform objects or as a Mono.Cecil AssemblyDefinition, and passes it to the load
 * context. One shim also adjusts the isolated load context. The shims share no state, and each
 * match depends only on the metadata passed in.
 */
using Mono.Cecil;
using Mono.Cecil.Cil;
using PaintDotNet.Mono.Cecil;
using PaintDotNet.Runtime.Loader;
using PaintDotNet.Runtime.Loader.Transforms;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace PaintDotNet.Effects.Compatibility
{
    internal sealed class ContentAwareFillShim
        : EffectPluginCompatibilityShim
    {
        public ContentAwareFillShim()
        {
        }

        /// <summary>
        /// All five checks must pass, and a mismatch at any level falls through to return false.
        /// The description must be present and empty, because string.Equals returns false when
        /// exactly one side is null, so a missing description attribute does not match.
        /// </summary>
        protected override bool OnCheckIfNeedsShimming(AssemblyMetadata metadata)
        {
            if (metadata.AssemblyFileName.Equals("ContentAwareFill.dll", StringComparison.OrdinalIgnoreCase))
            {
                if (metadata.AssemblyName?.Version <= new Version(2, 0, 2, 0))
                {
                    if (string.Equals(metadata.AssemblyDefinition?.TryGetAssemblyProduct(), "ContentAwareFill", StringComparison.OrdinalIgnoreCase))
                    {
                        if (string.Equals(metadata.AssemblyDefinition?.TryGetAssemblyTitle(), "Resynthesizer-based content aware fill Effect plugin for Paint.NET", StringComparison.OrdinalIgnoreCase))
                        {
                            if (string.Equals(metadata.AssemblyDefinition?.TryGetAssemblyDescription(), string.Empty, StringComparison.OrdinalIgnoreCase))
                            {
                                return true;
                            }
                        }
                    }
                }
            }

            return false;
        }

        protected override Assembly OnLoad(ILoadContext loadContext, string pluginAssemblyPath)
        {
            // The load context receives the IL-transformed image built from the file rather than
            // loading the path directly.
            ILTransformedRawAssembly patchedAssembly = new(pluginAssemblyPath, new BitmapLockBufferSizeUInt64ToUInt32Transform());
            return loadContext.LoadFromRawAssembly(patchedAssembly);
        }
    }

    internal sealed class CustomBrushesMiniShim
        : EffectPluginCompatibilityShim
    {
        public CustomBrushesMiniShim()
        {
        }

        protected override bool OnCheckIfNeedsShimming(AssemblyMetadata metadata)
        {
            if (metadata.AssemblyFileName.Equals("CustomBrushesMini.dll", StringComparison.OrdinalIgnoreCase))
            {
                if (metadata.AssemblyName?.Version <= new Version(2, 2, 5286, 39584))
                {
                    if (string.Equals(metadata.AssemblyDefinition?.TryGetAssemblyTitle(), "CustomBrushesMini", StringComparison.OrdinalIgnoreCase))
                    {
                        if (string.Equals(metadata.AssemblyDefinition?.TryGetAssemblyDescription(), "CustomBrushesMini", StringComparison.OrdinalIgnoreCase))
                        {
                            if (string.Equals(metadata.AssemblyDefinition?.TryGetAssemblyCopyright(), "Included in the package this plugin came in.", StringComparison.OrdinalIgnoreCase))
                            {
                                return true;
                            }
                        }
                    }
                }
            }

            return false;
        }

        protected override Assembly OnLoad(ILoadContext loadContext, string pluginAssemblyPath)
        {
            ILTransformedRawAssembly patchedAssembly =
                new(pluginAssemblyPath,
                    new WinFormsLegacyPatchTransform(),
                    new FixProcessStartMethodTransform());

            return loadContext.LoadFromRawAssembly(patchedAssembly);
        }
    }

    internal sealed class DHShapeMaker_1_7_0_2_Shim
        : EffectPluginCompatibilityShim
    {
        public DHShapeMaker_1_7_0_2_Shim()
        {
        }

        protected override bool OnCheckIfNeedsShimming(AssemblyMetadata metadata)
        {
            if (metadata.AssemblyFileName.Equals("DHShapeMaker.dll", StringComparison.OrdinalIgnoreCase))
            {
                if (metadata.AssemblyName?.Version <= new Version(1, 7, 0, 2))
                {
                    if (string.Equals(metadata.AssemblyDefinition?.TryGetAssemblyTitle(), "Dwarf Horde's ShapeMaker", StringComparison.OrdinalIgnoreCase))
                    {
                        if (string.Equals(metadata.AssemblyDefinition?.TryGetAssemblyCompany(), "The Dwarf Horde", StringComparison.OrdinalIgnoreCase))
                        {
                            if (string.Equals(metadata.AssemblyDefinition?.TryGetAssemblyCopyright(), "©2021 The Dwarf Horde", StringComparison.OrdinalIgnoreCase))
                            {
                                return true;
                            }
                        }
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Only a per-assembly isolated context is made non-collectible, which means that context
        /// and its assembly cannot be unloaded. Other context types keep whatever setting they
        /// already had.
        /// </summary>
        protected override void OnCustomizeIsolatedLoadContext(LoadContextBuilder loadContextBuilder, string pluginAssemblyPath)
        {
            if (loadContextBuilder.Type == LoadContextType.PerAssemblyIsolated)
            {
                // Disable collectibility for the per-assembly isolated load context.
                loadContextBuilder.IsCollectible = false;
            }

            // The base customization still runs after the change, for every context type.
            base.OnCustomizeIsolatedLoadContext(loadContextBuilder, pluginAssemblyPath);
        }

        protected override Assembly OnLoad(ILoadContext loadContext, string pluginAssemblyPath)
        {
            ILTransformedRawAssembly patchedAssembly =
                new(pluginAssemblyPath,
                    new FixAssemblyLocationPropertyNetFrameworkTransform(),
                    new FixProcessStartMethodTransform(),
                    new FixPdnSynchronizationContextInstancePropertyTransform());

            return loadContext.LoadFromRawAssembly(patchedAssembly);
        }
    }

    internal sealed class DHShapeMaker_1_7_0_4_Shim
        : EffectPluginCompatibilityShim
    {
        public DHShapeMaker_1_7_0_4_Shim()
        {
        }

        protected override bool OnCheckIfNeedsShimming(AssemblyMetadata metadata)
        {
            if (metadata.AssemblyFileName.Equals("DHShapeMaker.dll", StringComparison.OrdinalIgnoreCase))
            {
                if (metadata.AssemblyName?.Version > new Version(1, 7, 0, 2))
                {
                    if (metadata.AssemblyName?.Version <= new Version(1, 7, 0, 4))
                    {
                        if (string.Equals(metadata.AssemblyDefinition?.TryGetAssemblyTitle(), "Dwarf Horde's ShapeMaker", StringComparison.OrdinalIgnoreCase))
                        {
                            if (string.Equals(metadata.AssemblyDefinition?.TryGetAssemblyCompany(), "The Dwarf Horde", StringComparison.OrdinalIgnoreCase))
                            {
                                if (string.Equals(metadata.AssemblyDefinition?.TryGetAssemblyCopyright(), "©2022 The Dwarf Horde", StringComparison.OrdinalIgnoreCase))
                                {
                                    return true;
                                }
                            }
                        }
                    }
                }
            }

            return false;
        }

        protected override Assembly OnLoad(ILoadContext loadContext, string pluginAssemblyPath)
        {
            ILTransformedRawAssembly patchedAssembly =
                new(pluginAssemblyPath,
                    new FixAssemblyLocationPropertyTransform(),
                    new FixPdnSynchronizationContextInstancePropertyTransform());

            return loadContext.LoadFromRawAssembly(patchedAssembly);
        }
    }

    /// <summary>
    /// Matches one archived effect assembly up to 3.5.3777.3380 and patches it with the Windows
    /// Forms legacy transform plus the nested text transform below.
    /// </summary>
    internal sealed class EdHarveyEffectsArchivesDentsClassicShim
        : EffectPluginCompatibilityShim
    {
        public EdHarveyEffectsArchivesDentsClassicShim()
        {
        }

        protected override bool OnCheckIfNeedsShimming(AssemblyMetadata metadata)
        {
            if (metadata.AssemblyFileName.Equals("SamPorter.Effects.Archives.DentsClassic.dll", StringComparison.OrdinalIgnoreCase))
            {
                if (metadata.AssemblyName?.Version <= new Version(3, 5, 3777, 3380))
                {
                    if (string.Equals(metadata.AssemblyDefinition?.TryGetAssemblyTitle(), "Sam Porter's Paint.Net Effects - Dents Classic", StringComparison.OrdinalIgnoreCase))
                    {
                        if (string.Equals(metadata.AssemblyDefinition?.TryGetAssemblyCompany(), "Sam Porter", StringComparison.OrdinalIgnoreCase))
                        {
                            if (string.Equals(metadata.AssemblyDefinition?.TryGetAssemblyCopyright(), "Copyright ©  2006-2010, Sam Porter", StringComparison.OrdinalIgnoreCase))
                            {
                                return true;
                            }
                        }
                    }
                }
            }

            return false;
        }

        protected override Assembly OnLoad(ILoadContext loadContext, string pluginAssemblyPath)
        {
            ILTransformedRawAssembly patchedAssembly =
                new(pluginAssemblyPath,
                    new WinFormsLegacyPatchTransform(),
                    new FixTextRendererReflectionTransform());

            return loadContext.LoadFromRawAssembly(patchedAssembly);
        }

        /// <summary>
        /// Rewrites IL text in three phases that share one enumerator, so each phase resumes where
        /// the previous one stopped. It first copies lines up to the .class header of the
        /// TextBoxRenderer type, then rewrites the ldstr operands "part" and "state" inside that
        /// class, then copies the rest unchanged. Output is produced lazily, with exactly one
        /// output line per input line.
        /// </summary>
        private sealed class FixTextRendererReflectionTransform
            : IILTransform
        {
            public FixTextRendererReflectionTransform()
            {
            }

            public IEnumerable<string> Transform(IEnumerable<string> ilLines)
            {
                using IEnumerator<string> enumerator = ilLines.GetEnumerator();

                while (enumerator.MoveNext())
                {
                    string line = enumerator.Current;
                    // The header line is yielded before breaking, so it is not lost between
                    // phases. If no header matches, this loop consumes all the input, the later
                    // loops find nothing, and the IL passes through unchanged.
                    if (line.StartsWith(".class", StringComparison.OrdinalIgnoreCase) &&
                         line.Contains("EdHarvey.UI.VisualStyles.TextBoxRenderer", StringComparison.OrdinalIgnoreCase))
                    {
                        yield return line;
                        break;
                    }
                    else
                    {
                        yield return line;
                    }
                }

                while (enumerator.MoveNext())
                {
                    string line = enumerator.Current;
                    // For example, ldstr "part" becomes ldstr "<Part>k__BackingField", which is
                    // the backing field name of an auto-property. Both the test and Replace ignore
                    // case, so a quoted "Part" is rewritten as well.
                    if (line.Contains("ldstr", StringComparison.OrdinalIgnoreCase) &&
                        line.Contains("\"part\"", StringComparison.OrdinalIgnoreCase))
                    {
                        yield return line.Replace("\"part\"", "\"<Part>k__BackingField\"", StringComparison.OrdinalIgnoreCase);
                        // Without continue, the line would fall through to the else branch below
                        // and be yielded a second time in its original form.
                        continue;
                    }

                    if (line.Contains("ldstr", StringComparison.OrdinalIgnoreCase) &&
                        line.Contains("\"state\"", StringComparison.OrdinalIgnoreCase))
                    {
                        yield return line.Replace("\"state\"", "\"<State>k__BackingField\"", StringComparison.OrdinalIgnoreCase);
                        continue;
                    }

                    // The next .class header of any kind, including a nested class, ends the
                    // rewriting phase, and that header is still yielded before the break.
                    if (line.StartsWith(".class", StringComparison.OrdinalIgnoreCase))
                    {
                        yield return line;
                        break;
                    }
                    else
                    {
                        yield return line;
                    }
                }

                // Copies every remaining line verbatim.
                while (enumerator.MoveNext())
                {
                    yield return enumerator.Current;
                }

                yield break;
            }
        }
    }

    /// <summary>
    /// Matches only version 4.0.5120.42730 exactly. This suits its Cecil patch, whose Single()
    /// lookups throw InvalidOperationException unless each expected type, constructor and string
    /// occurs exactly once.
    /// </summary>
    internal sealed class EdHarveyEffectsShim : EffectPluginCompatibilityShim
    {
        public EdHarveyEffectsShim()
        {
        }

        protected override bool OnCheckIfNeedsShimming(AssemblyMetadata metadata)
        {
            if (metadata.AssemblyFileName.Equals("SamPorter.Effects.dll", StringComparison.OrdinalIgnoreCase))
            {
                // Version's == operator returns false when the left side is null, so a missing
                // AssemblyName never matches.
                if (metadata.AssemblyName?.Version == new Version(4, 0, 5120, 42730))
                {
                    if (string.Equals(metadata.AssemblyDefinition?.TryGetAssemblyTitle(), "Sam Porter's Paint.Net Effects", StringComparison.OrdinalIgnoreCase))
                    {
                        if (string.Equals(metadata.AssemblyDefinition?.TryGetAssemblyCompany(), "Sam Porter", StringComparison.OrdinalIgnoreCase))
                        {
                            if (string.Equals(metadata.AssemblyDefinition?.TryGetAssemblyCopyright(), "Copyright ©  2006-2013, Sam Porter", StringComparison.OrdinalIgnoreCase))
                            {
                                return true;
                            }
                        }
                    }
                }
            }

            return false;
        }

        protected override Assembly OnLoad(ILoadContext loadContext, string pluginAssemblyPath)
        {
            // This shim edits the assembly through Mono.Cecil instead of through IL text
            // transforms.
            EdHarveyEffectsRawAssembly patchedAssembly = new(pluginAssemblyPath);
            return loadContext.LoadFromRawAssembly(patchedAssembly);
        }

        /// <summary>
        /// Mutates, in place, the AssemblyDefinition passed to TransformAssemblyDefinition.
        /// </summary>
        private sealed class EdHarveyEffectsRawAssembly
            : CecilTransformedRawAssembly
        {
            public EdHarveyEffectsRawAssembly(string assemblyPath)
                : base(assemblyPath)
            {
            }

            /// <summary>
            /// Makes three edits in order: it drops properties typed as the Windows Forms
            /// ContextMenu together with their accessors, then renames two reflection strings in
            /// the static constructor of TextBoxRenderer, then does the same in
            /// FlipRotateSelector's nested ButtonRenderer. Any Single() call that finds zero or
            /// several matches throws and aborts the transform.
            /// </summary>
            protected override void TransformAssemblyDefinition(AssemblyDefinition assemblyDef)
            {
                // Remove ContextMenu property getter- and setter-methods as these no longer exist in .NET
                foreach (PropertyDefinition propertyDef in
                    assemblyDef.MainModule.Types
                        .SelectMany(typeDefinition => typeDefinition.Properties)
                        .Where(propertyDef => propertyDef.PropertyType.FullName.Equals("System.Windows.Forms.ContextMenu", StringComparison.OrdinalIgnoreCase))
                        .ToArray())
                {
                    // ToArray materialises the matches first, so removing items from Methods and
                    // Properties here does not alter collections the query is still walking.
                    // MainModule.Types lists only top-level types, so properties declared on
                    // nested types are not scanned.
                    TypeDefinition typeDefinition = propertyDef.DeclaringType;
                    // Both accessors are removed along with the property, because removing only
                    // the property would leave its get and set methods in the type.
                    typeDefinition.Methods.Remove(propertyDef.GetMethod);
                    typeDefinition.Methods.Remove(propertyDef.SetMethod);
                    typeDefinition.Properties.Remove(propertyDef);
                }

                // Requires exactly one top-level type named TextBoxRenderer (ignoring case) and
                // exactly one static constructor in it.
                var instructions = assemblyDef.MainModule.Types
                    .Where(typeDef => typeDef.Name.Equals("TextBoxRenderer", StringComparison.OrdinalIgnoreCase))
                    .Single()
                    .Methods
                    .Where(m => m.Name.Equals(".cctor", StringComparison.OrdinalIgnoreCase))
                    .Single()
                    .Body
                    .Instructions;

                // Changing Operand on the existing instruction edits the method body in place, so
                // "part" becomes "<Part>k__BackingField". Any casing of "part" matches, so two
                // such ldstr instructions would make Single() throw.
                instructions
                    .Where(i => i.OpCode == OpCodes.Ldstr && i.Operand is string str && str.Equals("part", StringComparison.OrdinalIgnoreCase))
                    .Single()
                    .Operand = "<Part>k__BackingField";

                instructions
                    .Where(i => i.OpCode == OpCodes.Ldstr && i.Operand is string str && str.Equals("state", StringComparison.OrdinalIgnoreCase))
                    .Single()
                    .Operand = "<State>k__BackingField";

                // ButtonRenderer is reached through FlipRotateSelector's NestedTypes, because
                // nested types do not appear in MainModule.Types.
                var instructions2 = assemblyDef.MainModule.Types
                    .Where(typeDef => typeDef.Name.Equals("FlipRotateSelector", StringComparison.OrdinalIgnoreCase))
                    .SelectMany(typeDef => typeDef.NestedTypes)
                    .Where(typeDef => typeDef.Name.Equals("ButtonRenderer", StringComparison.OrdinalIgnoreCase))
                    .Single()
                    .Methods
                    .Where(m => m.Name.Equals(".cctor", StringComparison.OrdinalIgnoreCase))
                    .Single()
                    .Body
                    .Instructions;

                // Applies the same two renames as for TextBoxRenderer, this time to
                // ButtonRenderer's static constructor, with the same exactly-once requirement.
                instructions2
                    .Where(i => i.OpCode == OpCodes.Ldstr && i.Operand is string str && str.Equals("part", StringComparison.OrdinalIgnoreCase))
                    .Single()
                    .Operand = "<Part>k__BackingField";

                instructions2
                    .Where(i => i.OpCode == OpCodes.Ldstr && i.Operand is string str && str.Equals("state", StringComparison.OrdinalIgnoreCase))
                    .Single()
                    .Operand = "<State>k__BackingField";
            }
        }
    }
}
