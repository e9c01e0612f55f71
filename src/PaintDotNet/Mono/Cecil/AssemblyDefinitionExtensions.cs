using Mono.Cecil;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace PaintDotNet.Mono.Cecil
{
    internal static class AssemblyDefinitionExtensions
    {
        public static IEnumerable<CustomAttribute> GetCustomAttributes<TAttribute>(
            this AssemblyDefinition assemblyDef)
            where TAttribute : Attribute
        {
            // Types are matched by full name string and not resolved, so any attribute type with
            // the same namespace and name matches, whatever assembly defines it.
            return assemblyDef.CustomAttributes.Where(ca => ca.AttributeType.FullName == typeof(TAttribute).FullName);
        }

        public static string TryGetAssemblyTitle(this AssemblyDefinition assemblyDef)
        {
            // The as string cast turns both a missing attribute and a first argument that is not a
            // string into null, so none of these getters throws for those cases.
            return assemblyDef.TryGetAttributeCtorArg<AssemblyTitleAttribute>(0) as string;
        }

        public static string TryGetAssemblyCompany(this AssemblyDefinition assemblyDef)
        {
            return assemblyDef.TryGetAttributeCtorArg<AssemblyCompanyAttribute>(0) as string;
        }

        public static string TryGetAssemblyCopyright(this AssemblyDefinition assemblyDef)
        {
            return assemblyDef.TryGetAttributeCtorArg<AssemblyCopyrightAttribute>(0) as string;
        }

        public static string TryGetAssemblyDescription(this AssemblyDefinition assemblyDef)
        {
            return assemblyDef.TryGetAttributeCtorArg<AssemblyDescriptionAttribute>(0) as string;
        }

        public static string TryGetAssemblyProduct(this AssemblyDefinition assemblyDef)
        {
            return assemblyDef.TryGetAttributeCtorArg<AssemblyProductAttribute>(0) as string;
        }

        private static object? TryGetAttributeCtorArg<TAttribute>(this AssemblyDefinition assemblyDef, int index)
            where TAttribute : Attribute
        {
            // Only the first matching attribute is read, and any later ones are ignored.
            CustomAttribute? attribute = assemblyDef
                .GetCustomAttributes<TAttribute>()
                .FirstOrDefault();

            if (attribute is null)
            {
                return null;
            }

            // An attribute applied with no constructor arguments also yields null, so callers
            // cannot tell it apart from a missing attribute.
            if (!attribute.HasConstructorArguments)
            {
                return null;
            }

            return attribute.ConstructorArguments[index].Value;
        }
    }
}
