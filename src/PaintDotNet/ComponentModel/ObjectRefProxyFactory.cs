/*
 * Finds the factory that builds the proxy for an IObjectRef interface by deriving the factory's
 * assembly-qualified type name from the interface's namespace, name and assembly. TypeAssociateMap
 * accepts only interfaces that extend IObjectRef and are not themselves proxy interfaces.
 * GetProxyFactory and TryGetProxyFactory pass the interface to the inherited map. VerifyProxies
 * gives that map every qualifying interface in an assembly. A single shared map is reached through
 * Instance.
 */
using System;
using System.Collections.Concurrent;
using System.Linq;
using System.Reflection;

namespace PaintDotNet.ComponentModel
{
    internal abstract class ObjectRefProxyFactory
    {
        public abstract ObjectRefProxy CreateProxy(IObjectRef objectRef, ObjectRefProxyOptions proxyOptions);
    }

    internal sealed class ObjectRefProxyFactoryMap
    {
        private sealed class TypeAssociateMap : TypeAssociateMap<ObjectRefProxyFactory>
        {
            public override bool CheckTargetType(Type targetType)
            {
                return
                    targetType.IsInterface &&
                    typeof(IObjectRef).IsAssignableFrom(targetType) &&
                    !typeof(IObjectRefProxy).IsAssignableFrom(targetType);
            }

            protected override string GetAssociateAssemblyQualifiedTypeName(Type targetType)
            {
                // This will generate type proxy names like the following:
                //
                // [TargetInterfaceNamespace].Proxies.[TargetInterfaceName]ProxyFactory[`n]
                //

                string typeFullNamespace = targetType.Namespace + ".Proxies";

                // Example: for a generic definition A.B.IFoo`1, Name is "IFoo`1", so the name
                // becomes "A.B.Proxies.IFooProxyFactory`1" followed by the assembly. Without a
                // backtick, the suffix is empty.
                int backtickIndex = targetType.Name.IndexOf('`', StringComparison.Ordinal);
                string nameWithoutBacktickN;
                string backtickNPart;

                if (backtickIndex == -1)
                {
                    nameWithoutBacktickN = targetType.Name;
                    backtickNPart = string.Empty;
                }
                else
                {
                    nameWithoutBacktickN = targetType.Name.Substring(0, backtickIndex);
                    int fullBacktickIndex = targetType.FullName.IndexOf('`', StringComparison.Ordinal);
                    // The suffix is cut from FullName rather than Name, so any text after the
                    // backtick in FullName is kept in the factory name.
                    backtickNPart = targetType.FullName.Substring(fullBacktickIndex);
                }

                string typeName = nameWithoutBacktickN + "ProxyFactory" + backtickNPart;
                string assemblyName = targetType.Assembly.FullName;
                string assemblyQualifiedTypeName = typeFullNamespace + "." + typeName + ", " + assemblyName;
                // The older generation of the wrappers names its factories without the interface's
                // leading "I" (DeviceBitmapProxyFactory for IDeviceBitmap); it is used where no other stands.
                if (nameWithoutBacktickN.StartsWith('I') && Type.GetType(assemblyQualifiedTypeName, false) is null)
                {
                    string olderName = typeFullNamespace + "." + typeName.Substring(1) + ", " + assemblyName;
                    assemblyQualifiedTypeName = Type.GetType(olderName, false) is null ? assemblyQualifiedTypeName : olderName;
                }
                return assemblyQualifiedTypeName;
            }
        }

        private readonly TypeAssociateMap map;
        /// <summary>
        /// The constructor is private, so this static property holds the only instance.
        /// </summary>
        public static ObjectRefProxyFactoryMap Instance { get; } = new ObjectRefProxyFactoryMap();

        private ObjectRefProxyFactoryMap()
        {
            map = new TypeAssociateMap();
        }

        public void VerifyProxies(Assembly assembly)
        {
            // IObjectRef is filtered out by hand, so the root interface itself is never required
            // to have a factory.
            map.VerifyAssociates(
                assembly.GetTypes()
                    .Where(t => map.CheckTargetType(t))
                    .Where(t => t != typeof(IObjectRef)));
        }


        public ObjectRefProxyFactory GetProxyFactory(Type interfaceType)
        {
            return this.map.GetAssociate(interfaceType);
        }

        public ObjectRefProxyFactory? TryGetProxyFactory(Type interfaceType)
        {
            return this.map.TryGetAssociate(interfaceType);
        }
    }
}
