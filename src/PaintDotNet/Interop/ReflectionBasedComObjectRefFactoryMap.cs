/*
 * Finds the factory for a COM object reference interface by deriving a type name from the
 * interface and resolving it in one assembly and namespace. Lookups go through a TypeAssociateMap
 * subclass that accepts only closed IObjectRef interfaces that are not proxies. That subclass asks
 * the owner for the assembly-qualified factory name.
 */
using PaintDotNet.ComponentModel;
using System;
using System.Reflection;
using System.Runtime.InteropServices;

namespace PaintDotNet.Interop;

internal class ReflectionBasedComObjectRefFactoryMap
    : ComObjectRefFactoryMap
{
    private readonly Assembly assembly;
    private readonly string assemblyFullName;
    private readonly string factoriesNamespace;
    private readonly TypeAssociateMapImpl map;

    public ReflectionBasedComObjectRefFactoryMap(
        Assembly assembly,
        string factoriesNamespace)
    {
        this.assembly = assembly;
        this.assemblyFullName = this.assembly.FullName!;
        this.factoriesNamespace = factoriesNamespace;
        this.map = new(this);
    }

    public sealed override ComObjectRefFactory GetFactory(
        Type interfaceType)
    {
        return this.map.GetAssociate(interfaceType);
    }

    public sealed override ComObjectRefFactory? TryGetFactory(
        Type interfaceType)
    {
        return this.map.TryGetAssociate(interfaceType);
    }

    /// <summary>
    /// The inner map calls this for every lookup, so overriding it changes the naming rule for all
    /// factories.
    /// </summary>
    protected virtual string GetComObjectRefFactoryAssemblyQualifiedTypeName(
        Type interfaceType)
    {
        // For example, interface Sample.IItem`1 with namespace N becomes
        // "N.Sample_IItem__1_Factory, " followed by the assembly full name; closed generics use
        // their definition, so all instantiations map to one factory name.
        var genericBaseName = interfaceType.IsGenericType ? interfaceType.GetGenericTypeDefinition().FullName! : interfaceType.FullName!;
        var underscoredBaseName = genericBaseName.Replace('.', '_').Replace("`", "__");
        return $"{this.factoriesNamespace}.{underscoredBaseName}_Factory, {this.assemblyFullName}";
    }

    private sealed class TypeAssociateMapImpl
        : TypeAssociateMap<ComObjectRefFactory>
    {
        private readonly ReflectionBasedComObjectRefFactoryMap owner;

        public TypeAssociateMapImpl(ReflectionBasedComObjectRefFactoryMap owner)
        {
            this.owner = owner;
        }

        public override bool CheckTargetType(Type targetType)
        {
            return targetType.IsInterface
                && !targetType.ContainsGenericParameters
                && typeof(IObjectRef).IsAssignableFrom(targetType)
                && !typeof(IObjectRefProxy).IsAssignableFrom(targetType);
        }

        protected override string GetAssociateAssemblyQualifiedTypeName(
            Type targetType)
        {
            return this.owner.GetComObjectRefFactoryAssemblyQualifiedTypeName(targetType);
        }
    }
}
