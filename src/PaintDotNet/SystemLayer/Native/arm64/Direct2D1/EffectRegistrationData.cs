/*
 * Builds and caches, once per EffectRegistrationInfo, the native-callable pieces needed to
 * register an effect: a trampoline for the effect factory, the property XML text, and a name and a
 * trampoline for each property. Get attaches one instance to each registration info through
 * AttachedData. EnsurePrepared fills the fields lazily under a lock, so preparation runs once even
 * with concurrent callers. The name and trampoline arrays are parallel, and both are indexed by
 * property position.
 */
using PaintDotNet.ComponentModel;
using PaintDotNet.Diagnostics;
using PaintDotNet.Direct2D1;
using PaintDotNet.Runtime;
using System;

namespace PaintDotNet.SystemLayer.Native.arm64.Direct2D1
{
    internal class EffectRegistrationData
    {
        private EffectRegistrationInfo m_registrationInfo;
        /// <summary>
        /// Set only after Prepare has returned without throwing.
        /// </summary>
        private bool m_bIsPrepared;
        private EffectImplFactoryTrampoline m_effectImplFactoryTrampoline;
        private string m_propertyXml;
        private string[] m_propertyNames;
        private EffectPropertyTrampoline[] m_propertyTrampolines;

        /// <summary>
        /// Key under which the instance is attached to its registration info.
        /// </summary>
        private static readonly string s_attachedDataKey = "EffectRegistrationData";
        /// <summary>
        /// Cached delegate handed to AttachedData, so every Get call reuses the same delegate
        /// instance.
        /// </summary>
        private static readonly Func<object, object> s_attachedDataValueFactory = Construct;

        private EffectRegistrationData(EffectRegistrationInfo registrationInfo)
        {
            m_registrationInfo = registrationInfo;
            m_bIsPrepared = false;
            Validate.IsNotNull(registrationInfo, nameof(registrationInfo));
            GC.KeepAlive(this);
        }

        /// <summary>
        /// Factory for AttachedData; the object passed in is the registration info itself.
        /// </summary>
        private static object Construct(object effectRegistrationInfo)
        {
            return new EffectRegistrationData((EffectRegistrationInfo)effectRegistrationInfo);
        }

        /// <summary>
        /// Looks up the instance attached to registrationInfo under s_attachedDataKey, and
        /// Construct builds it when none is attached yet.
        /// </summary>
        public static EffectRegistrationData Get(EffectRegistrationInfo registrationInfo)
        {
            return (EffectRegistrationData)AttachedData.GetOrSetValue(registrationInfo, s_attachedDataKey, s_attachedDataValueFactory);
        }

        private void EnsurePrepared()
        {
            lock (this)
            {
                // If Prepare throws, the exception leaves the lock before m_bIsPrepared is set, so
                // a later call retries preparation from the start.
                if (!m_bIsPrepared)
                {
                    Prepare();
                }

                m_bIsPrepared = true;
            }
        }

        private void Prepare()
        {
            m_effectImplFactoryTrampoline = new EffectImplFactoryTrampoline(m_registrationInfo.Factory);

            // The property XML text is taken from the registration info's ToString.
            m_propertyXml = m_registrationInfo.ToString();

            // With no properties, both arrays are the shared empty instances instead of newly
            // allocated zero-length arrays.
            if (m_registrationInfo.Properties.Count == 0)
            {
                m_propertyNames = Array.Empty<string>();
                m_propertyTrampolines = Array.Empty<EffectPropertyTrampoline>();
            }
            else
            {
                m_propertyNames = new string[m_registrationInfo.Properties.Count];
                m_propertyTrampolines = new EffectPropertyTrampoline[m_registrationInfo.Properties.Count];

                for (int i = 0; i < m_registrationInfo.Properties.Count; ++i)
                {
                    m_propertyNames[i] = m_registrationInfo.Properties[i].Name;
                    // Position i becomes the index the trampoline passes to the marshaler, so the
                    // third property, for example, is marshaled with index 2.
                    m_propertyTrampolines[i] = CreatePropertyTrampoline(m_registrationInfo.Properties[i], i);
                }
            }

            GC.KeepAlive(this);
        }

        /// <summary>
        /// Chooses the trampoline family by property type. The fifteen fixed-format types get a
        /// value trampoline, Blob gets a blob trampoline, and ColorContext and IUnknown get a
        /// reference trampoline. Any other type throws NotSupportedException, which aborts Prepare.
        /// </summary>
        private EffectPropertyTrampoline CreatePropertyTrampoline(EffectPropertyDefinition property, int index)
        {
            switch (property.Type)
            {
                case PropertyType.String:
                case PropertyType.Bool:
                case PropertyType.UInt32:
                case PropertyType.Int32:
                case PropertyType.Float:
                case PropertyType.Vector2:
                case PropertyType.Vector3:
                case PropertyType.Vector4:
                case PropertyType.Matrix3x2:
                case PropertyType.Matrix4x3:
                case PropertyType.Matrix4x4:
                case PropertyType.Matrix5x4:
                case PropertyType.Enum:
                case PropertyType.Array:
                case PropertyType.Clsid:
                    {
                        EffectPropertyValueTrampoline valueTrampoline = new EffectPropertyValueTrampoline(m_registrationInfo.PropertyMarshaler, index, property.Type);
                        GC.KeepAlive(this);
                        return valueTrampoline;
                    }

                case PropertyType.Blob:
                    {
                        EffectPropertyBlobTrampoline blobTrampoline = new EffectPropertyBlobTrampoline(m_registrationInfo.PropertyMarshaler, index);
                        GC.KeepAlive(this);
                        return blobTrampoline;
                    }

                case PropertyType.ColorContext:
                case PropertyType.IUnknown:
                    {
                        EffectPropertyRefTrampoline valueTrampoline = new EffectPropertyRefTrampoline(m_registrationInfo.PropertyMarshaler, index, property.Type);
                        GC.KeepAlive(this);
                        return valueTrampoline;
                    }

                default: throw new NotSupportedException($"effect properties of type {((PropertyType)property.Type).ToString()} are not yet supported");
            }
        }
    }
}
