/*
 * Finds the ComObjectRefFactory for an object-reference interface. It builds a factory type name
 * from the interface's full name and lets the base TypeAssociateMap resolve that name.
 * TryGetFactory and GetFactory both forward to one private map created in the constructor.
 * VerifyFactories walks the native types and requests a factory for each attributed interface.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using PaintDotNet.ComponentModel;

namespace PaintDotNet.SystemLayer.Native.arm64.ComponentModel
{
    public sealed class ComObjectRefFactoryMap
    {
        private sealed class TypeAssociateMap
            : PaintDotNet.ComponentModel.TypeAssociateMap<ComObjectRefFactory>
        {
            private string m_namespacePrefix = "PaintDotNet.SystemLayer.Native.arm64.ComponentModel.";

            [return: MarshalAs(UnmanagedType.U1)]
            public sealed override bool CheckTargetType(Type targetType)
            {
                var result = 
                    (targetType.IsInterface && !targetType.ContainsGenericParameters
                        && typeof(PaintDotNet.ComponentModel.IObjectRef).IsAssignableFrom(targetType)
                        && !typeof(PaintDotNet.ComponentModel.IObjectRefProxy).IsAssignableFrom(targetType));

                // GC.KeepAlive(this) keeps the instance reachable until the computed result is
                // about to be returned; the same pattern repeats in the methods below.
                GC.KeepAlive(this);
                return result;
            }

            protected sealed override string GetAssociateAssemblyQualifiedTypeName(Type targetType)
            {
                // Generic interfaces use their definition's name, so every construction of one
                // generic interface resolves to the same factory type.
                var typeFullName = targetType.IsGenericType
                    ? targetType.GetGenericTypeDefinition().FullName
                    : targetType.FullName;

                // Example: PaintDotNet.Foo.IBar`1 becomes
                // PaintDotNet.SystemLayer.Native.arm64.ComponentModel.PaintDotNet_Foo_IBar__1_Factory,
                // qualified with the full name of the assembly holding ComObjectRef.
                var result = $"{m_namespacePrefix}{typeFullName.Replace('.', '_').Replace("`", "__")}_Factory, {typeof(ComObjectRef).Assembly.FullName}";

                GC.KeepAlive(this);
                return result;
            }
        }

        private TypeAssociateMap m_map;

        public ComObjectRefFactoryMap()
        {
            m_map = new TypeAssociateMap();
        }

        public ComObjectRefFactory TryGetFactory(Type interfaceType)
        {
            var result = m_map.TryGetAssociate(interfaceType);
            GC.KeepAlive(this);
            return result;
        }

        public ComObjectRefFactory GetFactory(Type interfaceType)
        {
            var result = m_map.GetAssociate(interfaceType);
            GC.KeepAlive(this);
            return result;
        }

        public void VerifyFactories()
        {
            var nativeTypes = global::Module1.GetComObjectRefTypes();
            // A HashSet, so an interface implemented by several native types is checked only once.
            var comObjectRefTypes = new HashSet<Type>();

            foreach (var nativeType in nativeTypes)
            {
                var ifaces = nativeType.GetInterfaces();

                for (int i = 0; i < ifaces.Length; ++i)
                {
                    if (typeof(PaintDotNet.ComponentModel.IObjectRef).IsAssignableFrom(ifaces[i]))
                    {
                        comObjectRefTypes.Add(ifaces[i]);
                    }
                }
            }

            foreach (var iface in comObjectRefTypes)
            {
                // Only interfaces that carry NativeInterfaceIDAttribute directly (inherit is
                // false) are checked.
                var nativeIfaceIdAttr = iface.GetCustomAttributes(typeof(PaintDotNet.Interop.NativeInterfaceIDAttribute), false);

                if (nativeIfaceIdAttr != null && nativeIfaceIdAttr.Length > 0)
                {
                    // The returned factory is discarded; the call is made only so that every such
                    // interface has its factory resolved up front.
                    GetFactory(iface);
                }
            }

            GC.KeepAlive(this);
        }
    }
}
