/*
 * Lazily maps each target type to one instance of an associate type, whose assembly-qualified name
 * the subclass derives from the target type. The first request for a target type resolves that
 * name with Type.GetType, creates an instance, and stores it in a concurrent cache, so later
 * requests for the type get the same instance. The Try path caches null when the name cannot be
 * resolved, while the throwing path lets the error propagate and caches nothing.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;

namespace PaintDotNet.ComponentModel
{
    internal abstract class TypeAssociateMap<TAssociate>
        where TAssociate : class
    {
        private readonly ConcurrentDictionary<Type, TAssociate> targetTypeToAssociateMap;
        /// <summary>
        /// Both delegates are built once in the constructor, so GetOrAdd does not allocate a new
        /// delegate on each lookup.
        /// </summary>
        private readonly Func<Type, TAssociate> tryGetAssociateValueFactory;
        private readonly Func<Type, TAssociate> getAssociateValueFactory;

        public abstract bool CheckTargetType(Type targetType);

        protected abstract string GetAssociateAssemblyQualifiedTypeName(Type targetType);

        public TypeAssociateMap()
        {
            targetTypeToAssociateMap = new ConcurrentDictionary<Type, TAssociate>();
            getAssociateValueFactory = CreateAssociateFor;

            tryGetAssociateValueFactory = TryCreateAssociateFor;
        }

        public void VerifyTargetType(Type targetType)
        {
            if (!CheckTargetType(targetType))
            {
                throw new ArgumentException("invalid target type for this map", nameof(targetType));
            }
        }

        public void VerifyAssociates(IEnumerable<Type> targetTypes)
        {
            // Only resolves each name with throwOnError set, so a missing associate type throws
            // here; nothing is instantiated or cached.
            foreach (var targetType in targetTypes.ToArray())
            {
                _ = GetAssociateType(targetType);
            }
        }

        public TAssociate? TryGetAssociate(Type targetType)
        {
            // A null result is cached as well. Once a type fails here, GetAssociate for it finds
            // that null and throws TypeLoadException without resolving again.
            return targetTypeToAssociateMap.GetOrAdd(targetType, tryGetAssociateValueFactory);
        }

        public TAssociate GetAssociate(Type targetType)
        {
            // Under contention the factory may run more than once for a type, but only one result
            // is stored, and every caller gets that one.
            var associate = targetTypeToAssociateMap.GetOrAdd(targetType, getAssociateValueFactory);
            if (associate is null)
            {
                throw new TypeLoadException(targetType.FullName);
            }

            return associate;
        }

        protected TAssociate? TryCreateAssociateFor(Type targetType)
        {            
            return CreateAssociateFor(targetType, false);
        }

        protected TAssociate CreateAssociateFor(Type targetType)
        {
            return CreateAssociateFor(targetType, true)!;
        }

        private TAssociate? CreateAssociateFor(Type targetType, bool throwOnError)
        {
            Type? associateType = GetAssociateType(targetType, throwOnError);
            if (associateType is null)
            {
                return null;
            }

            return CreateAssociateInstance(associateType);
        }

        protected virtual TAssociate CreateAssociateInstance(Type associateType)
        {
            // Needs a public parameterless constructor, and the cast throws if the created object
            // is not a TAssociate. Subclasses override this to construct instances differently.
            return (TAssociate)Activator.CreateInstance(associateType)!;
        }

        protected Type? TryGetAssociateType(Type targetType)
        {
            return GetAssociateType(targetType, false);
        }

        protected Type GetAssociateType(Type targetType)
        {
            return GetAssociateType(targetType, true)!;
        }

        private Type? GetAssociateType(Type targetType, bool throwOnError)
        {
            // With throwOnError false, a name that cannot be found yields null rather than an
            // exception.
            return Type.GetType(
                GetAssociateAssemblyQualifiedTypeName(targetType),
                throwOnError);
        }
    }    
}
