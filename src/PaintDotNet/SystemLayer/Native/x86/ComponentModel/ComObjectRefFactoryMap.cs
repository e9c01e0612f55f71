/*
 * Finds the ComObjectRefFactory for each IObjectRef interface type through a naming convention and
 * reflection. A private TypeAssociateMap subclass supplies the two rules the base map needs: which
 * target types it accepts, and how to build the assembly-qualified name of the associated factory
 * type. The outer class creates one instance of that map in its constructor and forwards
 * TryGetFactory and GetFactory to it. VerifyFactories walks the native library types ahead of time
 * and requests a factory for each attributed IObjectRef interface they implement.
 */
using PaintDotNet.ComponentModel;
using PaintDotNet.Interop;
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.InteropServices;


namespace PaintDotNet.SystemLayer.Native.x86.ComponentModel
{
    public sealed class ComObjectRefFactoryMap
    {
        /// <summary>
        /// Implements a TypeAssociateMap of ComObjectRefFactory.
        /// </summary>
        private sealed class TypeAssociateMap
            : TypeAssociateMap<ComObjectRefFactory>
        {
            [return: MarshalAs(UnmanagedType.U1)]
            public sealed override bool CheckTargetType(Type targetType)
            {
                // A type is accepted only if it is a closed interface that derives from IObjectRef
                // but not from IObjectRefProxy.
                bool result = (targetType.IsInterface &&
                    !targetType.ContainsGenericParameters &&
                    typeof(IObjectRef).IsAssignableFrom(targetType) &&
                    !typeof(IObjectRefProxy).IsAssignableFrom(targetType));

                GC.KeepAlive(this);
                return result;
            }

            private string m_namespacePrefix = "PaintDotNet.SystemLayer.Native." + "x86" + ".ComponentModel.";

            protected sealed override string GetAssociateAssemblyQualifiedTypeName(Type targetType)
            {
                string fullName;

                if (targetType.IsGenericType)
                {
                    fullName = targetType.GetGenericTypeDefinition().FullName!;
                }
                else
                {
                    fullName = targetType.FullName!;
                }

                // Dots become underscores and the generic backtick becomes a double underscore,
                // then _Factory and the ComObjectRef assembly name are appended. A non-generic
                // N.IFoo maps to PaintDotNet.SystemLayer.Native.x86.ComponentModel.N_IFoo_Factory,
                // and a generic N.IBar`1 uses its definition name to give ...N_IBar__1_Factory.
                string result = m_namespacePrefix + fullName.Replace('.', '_').Replace("`", "__") +
                    "_Factory" + ", " + typeof(ComObjectRef).Assembly.FullName;

                GC.KeepAlive(this);
                return result;
            }
        }

        private TypeAssociateMap m_map;

        public ComObjectRefFactoryMap()
        {
            m_map = new TypeAssociateMap();
        }

        public ComObjectRefFactory? TryGetFactory(Type interfaceType)
        {
            ComObjectRefFactory? result = m_map.TryGetAssociate(interfaceType);
            GC.KeepAlive(this);
            return result;
        }

        public ComObjectRefFactory GetFactory(Type interfaceType)
        {
            ComObjectRefFactory result = m_map.GetAssociate(interfaceType);
            GC.KeepAlive(this);
            return result;
        }

        public void VerifyFactories()
        {
            IEnumerable<Type> nativeLibraryTypes = NativeModule.GetNativeLibraryTypes();
            HashSet<Type> foundInterfaces = new();

            foreach (Type nativeLibraryType in nativeLibraryTypes)
            {
                Type[] interfaces = nativeLibraryType.GetInterfaces();

                for (int i = 0; i < interfaces.Length; ++i)
                {
                    if (typeof(IObjectRef).IsAssignableFrom(interfaces[i]))
                    {
                        foundInterfaces.Add(interfaces[i]);
                    }
                }
            }

            foreach (Type type in foundInterfaces)
            {
                // Only interfaces that declare NativeInterfaceIDAttribute themselves are checked,
                // since inherit is false. The factory returned is discarded, so the call serves
                // only to resolve it.
                object[] attribs = type.GetCustomAttributes(typeof(NativeInterfaceIDAttribute), false);

                if (attribs != null && attribs.Length > 0)
                {
                    this.GetFactory(type);
                }
            }

            GC.KeepAlive(this);
        }
    }
}
