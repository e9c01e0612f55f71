using System.Runtime.CompilerServices;

#nullable enable

namespace Internal
{
    internal sealed class PaintDotNet_Windows_ComObjectRefFactoryMap
        : global::PaintDotNet.Interop.ReflectionBasedComObjectRefFactoryMap
    {
        [ModuleInitializer]
        public static void Register()
        {
            global::PaintDotNet.Interop.ComObjectRef.RegisterFactoryMap(new PaintDotNet_Windows_ComObjectRefFactoryMap());
        }

        public PaintDotNet_Windows_ComObjectRefFactoryMap()
            : base(typeof(PaintDotNet_Windows_ComObjectRefFactoryMap).Assembly, "Internal")
        {
        }
    }
}

namespace Internal
{
    internal sealed class PaintDotNet_Animation_IAnimationInterpolator_Factory
        : global::PaintDotNet.Interop.ComObjectRefFactory
    {
        public sealed override unsafe global::PaintDotNet.ComponentModel.IObjectRef? TryCreateWrapper(void* pUnknown, global::System.Type interfaceType)
        {
            return global::PaintDotNet.Animation.UIAnimationInterpolator.TryCreate((global::TerraFX.Interop.Windows.IUnknown*)pUnknown);
        }

        public sealed override unsafe global::PaintDotNet.ComponentModel.IObjectRefProxy? TryCreateProxy(
            global::PaintDotNet.ComponentModel.IObjectRef innerRef,
            void* pUnknown,
            global::System.Type interfaceType,
            global::PaintDotNet.ComponentModel.ObjectRefProxyOptions proxyOptions)
        {
            return global::PaintDotNet.Animation.UIAnimationInterpolator.TryCreateProxy(innerRef, (global::TerraFX.Interop.Windows.IUnknown*)pUnknown, proxyOptions);
        }
    }
}

namespace Internal
{
    internal sealed class PaintDotNet_Animation_IAnimationManager_Factory
        : global::PaintDotNet.Interop.ComObjectRefFactory
    {
        public sealed override unsafe global::PaintDotNet.ComponentModel.IObjectRef? TryCreateWrapper(void* pUnknown, global::System.Type interfaceType)
        {
            return global::PaintDotNet.Animation.UIAnimationManager.TryCreate((global::TerraFX.Interop.Windows.IUnknown*)pUnknown);
        }

        public sealed override unsafe global::PaintDotNet.ComponentModel.IObjectRefProxy? TryCreateProxy(
            global::PaintDotNet.ComponentModel.IObjectRef innerRef,
            void* pUnknown,
            global::System.Type interfaceType,
            global::PaintDotNet.ComponentModel.ObjectRefProxyOptions proxyOptions)
        {
            return global::PaintDotNet.Animation.UIAnimationManager.TryCreateProxy(innerRef, (global::TerraFX.Interop.Windows.IUnknown*)pUnknown, proxyOptions);
        }
    }
}

namespace Internal
{
    internal sealed class PaintDotNet_Animation_IAnimationStoryboard_Factory
        : global::PaintDotNet.Interop.ComObjectRefFactory
    {
        public sealed override unsafe global::PaintDotNet.ComponentModel.IObjectRef? TryCreateWrapper(void* pUnknown, global::System.Type interfaceType)
        {
            return global::PaintDotNet.Animation.UIAnimationStoryboard.TryCreate((global::TerraFX.Interop.Windows.IUnknown*)pUnknown);
        }

        public sealed override unsafe global::PaintDotNet.ComponentModel.IObjectRefProxy? TryCreateProxy(
            global::PaintDotNet.ComponentModel.IObjectRef innerRef,
            void* pUnknown,
            global::System.Type interfaceType,
            global::PaintDotNet.ComponentModel.ObjectRefProxyOptions proxyOptions)
        {
            return global::PaintDotNet.Animation.UIAnimationStoryboard.TryCreateProxy(innerRef, (global::TerraFX.Interop.Windows.IUnknown*)pUnknown, proxyOptions);
        }
    }
}

namespace Internal
{
    internal sealed class PaintDotNet_Animation_IAnimationTimer_Factory
        : global::PaintDotNet.Interop.ComObjectRefFactory
    {
        public sealed override unsafe global::PaintDotNet.ComponentModel.IObjectRef? TryCreateWrapper(void* pUnknown, global::System.Type interfaceType)
        {
            return global::PaintDotNet.Animation.UIAnimationTimer.TryCreate((global::TerraFX.Interop.Windows.IUnknown*)pUnknown);
        }

        public sealed override unsafe global::PaintDotNet.ComponentModel.IObjectRefProxy? TryCreateProxy(
            global::PaintDotNet.ComponentModel.IObjectRef innerRef,
            void* pUnknown,
            global::System.Type interfaceType,
            global::PaintDotNet.ComponentModel.ObjectRefProxyOptions proxyOptions)
        {
            return global::PaintDotNet.Animation.UIAnimationTimer.TryCreateProxy(innerRef, (global::TerraFX.Interop.Windows.IUnknown*)pUnknown, proxyOptions);
        }
    }
}

namespace Internal
{
    internal sealed class PaintDotNet_Animation_IAnimationTransition_Factory
        : global::PaintDotNet.Interop.ComObjectRefFactory
    {
        public sealed override unsafe global::PaintDotNet.ComponentModel.IObjectRef? TryCreateWrapper(void* pUnknown, global::System.Type interfaceType)
        {
            return global::PaintDotNet.Animation.UIAnimationTransition.TryCreate((global::TerraFX.Interop.Windows.IUnknown*)pUnknown);
        }

        public sealed override unsafe global::PaintDotNet.ComponentModel.IObjectRefProxy? TryCreateProxy(
            global::PaintDotNet.ComponentModel.IObjectRef innerRef,
            void* pUnknown,
            global::System.Type interfaceType,
            global::PaintDotNet.ComponentModel.ObjectRefProxyOptions proxyOptions)
        {
            return global::PaintDotNet.Animation.UIAnimationTransition.TryCreateProxy(innerRef, (global::TerraFX.Interop.Windows.IUnknown*)pUnknown, proxyOptions);
        }
    }
}

namespace Internal
{
    internal sealed class PaintDotNet_Animation_IAnimationTransitionFactory_Factory
        : global::PaintDotNet.Interop.ComObjectRefFactory
    {
        public sealed override unsafe global::PaintDotNet.ComponentModel.IObjectRef? TryCreateWrapper(void* pUnknown, global::System.Type interfaceType)
        {
            return global::PaintDotNet.Animation.UIAnimationTransitionFactory.TryCreate((global::TerraFX.Interop.Windows.IUnknown*)pUnknown);
        }

        public sealed override unsafe global::PaintDotNet.ComponentModel.IObjectRefProxy? TryCreateProxy(
            global::PaintDotNet.ComponentModel.IObjectRef innerRef,
            void* pUnknown,
            global::System.Type interfaceType,
            global::PaintDotNet.ComponentModel.ObjectRefProxyOptions proxyOptions)
        {
            return global::PaintDotNet.Animation.UIAnimationTransitionFactory.TryCreateProxy(innerRef, (global::TerraFX.Interop.Windows.IUnknown*)pUnknown, proxyOptions);
        }
    }
}

namespace Internal
{
    internal sealed class PaintDotNet_Animation_IAnimationTransitionLibrary_Factory
        : global::PaintDotNet.Interop.ComObjectRefFactory
    {
        public sealed override unsafe global::PaintDotNet.ComponentModel.IObjectRef? TryCreateWrapper(void* pUnknown, global::System.Type interfaceType)
        {
            return global::PaintDotNet.Animation.UIAnimationTransitionLibrary.TryCreate((global::TerraFX.Interop.Windows.IUnknown*)pUnknown);
        }

        public sealed override unsafe global::PaintDotNet.ComponentModel.IObjectRefProxy? TryCreateProxy(
            global::PaintDotNet.ComponentModel.IObjectRef innerRef,
            void* pUnknown,
            global::System.Type interfaceType,
            global::PaintDotNet.ComponentModel.ObjectRefProxyOptions proxyOptions)
        {
            return global::PaintDotNet.Animation.UIAnimationTransitionLibrary.TryCreateProxy(innerRef, (global::TerraFX.Interop.Windows.IUnknown*)pUnknown, proxyOptions);
        }
    }
}

namespace Internal
{
    internal sealed class PaintDotNet_Animation_IAnimationVariable_Factory
        : global::PaintDotNet.Interop.ComObjectRefFactory
    {
        public sealed override unsafe global::PaintDotNet.ComponentModel.IObjectRef? TryCreateWrapper(void* pUnknown, global::System.Type interfaceType)
        {
            return global::PaintDotNet.Animation.UIAnimationVariable.TryCreate((global::TerraFX.Interop.Windows.IUnknown*)pUnknown);
        }

        public sealed override unsafe global::PaintDotNet.ComponentModel.IObjectRefProxy? TryCreateProxy(
            global::PaintDotNet.ComponentModel.IObjectRef innerRef,
            void* pUnknown,
            global::System.Type interfaceType,
            global::PaintDotNet.ComponentModel.ObjectRefProxyOptions proxyOptions)
        {
            return global::PaintDotNet.Animation.UIAnimationVariable.TryCreateProxy(innerRef, (global::TerraFX.Interop.Windows.IUnknown*)pUnknown, proxyOptions);
        }
    }
}

namespace Internal
{
    internal sealed class PaintDotNet_ComponentModel_IInspectableRef_Factory
        : global::PaintDotNet.Interop.ComObjectRefFactory
    {
        public sealed override unsafe global::PaintDotNet.ComponentModel.IObjectRef? TryCreateWrapper(void* pUnknown, global::System.Type interfaceType)
        {
            return global::PaintDotNet.ComponentModel.WinRTInspectable.TryCreate((global::TerraFX.Interop.Windows.IUnknown*)pUnknown);
        }

        public sealed override unsafe global::PaintDotNet.ComponentModel.IObjectRefProxy? TryCreateProxy(
            global::PaintDotNet.ComponentModel.IObjectRef innerRef,
            void* pUnknown,
            global::System.Type interfaceType,
            global::PaintDotNet.ComponentModel.ObjectRefProxyOptions proxyOptions)
        {
            return global::PaintDotNet.ComponentModel.WinRTInspectable.TryCreateProxy(innerRef, (global::TerraFX.Interop.Windows.IUnknown*)pUnknown, proxyOptions);
        }
    }
}

namespace Internal
{
    internal sealed class PaintDotNet_ComponentModel_IObjectRef_Factory
        : global::PaintDotNet.Interop.ComObjectRefFactory
    {
        public sealed override unsafe global::PaintDotNet.ComponentModel.IObjectRef? TryCreateWrapper(void* pUnknown, global::System.Type interfaceType)
        {
            return global::PaintDotNet.Interop.ComObjectRef.TryCreate((global::TerraFX.Interop.Windows.IUnknown*)pUnknown);
        }

        public sealed override unsafe global::PaintDotNet.ComponentModel.IObjectRefProxy? TryCreateProxy(
            global::PaintDotNet.ComponentModel.IObjectRef innerRef,
            void* pUnknown,
            global::System.Type interfaceType,
            global::PaintDotNet.ComponentModel.ObjectRefProxyOptions proxyOptions)
        {
            return global::PaintDotNet.Interop.ComObjectRef.TryCreateProxy(innerRef, (global::TerraFX.Interop.Windows.IUnknown*)pUnknown, proxyOptions);
        }
    }
}

namespace Internal
{
    internal sealed class PaintDotNet_ComponentModel_IObjectRefEnumerable_Factory
        : global::PaintDotNet.Interop.ComObjectRefFactory
    {
        public sealed override unsafe global::PaintDotNet.ComponentModel.IObjectRef? TryCreateWrapper(void* pUnknown, global::System.Type interfaceType)
        {
            return global::PaintDotNet.ComponentModel.ObjectRefEnumerable.TryCreate((global::TerraFX.Interop.Windows.IUnknown*)pUnknown);
        }

        public sealed override unsafe global::PaintDotNet.ComponentModel.IObjectRefProxy? TryCreateProxy(
            global::PaintDotNet.ComponentModel.IObjectRef innerRef,
            void* pUnknown,
            global::System.Type interfaceType,
            global::PaintDotNet.ComponentModel.ObjectRefProxyOptions proxyOptions)
        {
            return global::PaintDotNet.ComponentModel.ObjectRefEnumerable.TryCreateProxy(innerRef, (global::TerraFX.Interop.Windows.IUnknown*)pUnknown, proxyOptions);
        }
    }
}

namespace Internal
{
    internal sealed class PaintDotNet_ComponentModel_IPropertyBag2_Factory
        : global::PaintDotNet.Interop.ComObjectRefFactory
    {
        public sealed override unsafe global::PaintDotNet.ComponentModel.IObjectRef? TryCreateWrapper(void* pUnknown, global::System.Type interfaceType)
        {
            return global::PaintDotNet.ComponentModel.PropertyBag2.TryCreate((global::TerraFX.Interop.Windows.IUnknown*)pUnknown);
        }

        public sealed override unsafe global::PaintDotNet.ComponentModel.IObjectRefProxy? TryCreateProxy(
            global::PaintDotNet.ComponentModel.IObjectRef innerRef,
            void* pUnknown,
            global::System.Type interfaceType,
            global::PaintDotNet.ComponentModel.ObjectRefProxyOptions proxyOptions)
        {
            return global::PaintDotNet.ComponentModel.PropertyBag2.TryCreateProxy(innerRef, (global::TerraFX.Interop.Windows.IUnknown*)pUnknown, proxyOptions);
        }
    }
}

namespace Internal
{
    internal sealed class PaintDotNet_ComponentModel_IStringEnumerable_Factory
        : global::PaintDotNet.Interop.ComObjectRefFactory
    {
        public sealed override unsafe global::PaintDotNet.ComponentModel.IObjectRef? TryCreateWrapper(void* pUnknown, global::System.Type interfaceType)
        {
            return global::PaintDotNet.ComponentModel.StringEnumerable.TryCreate((global::TerraFX.Interop.Windows.IUnknown*)pUnknown);
        }

        public sealed override unsafe global::PaintDotNet.ComponentModel.IObjectRefProxy? TryCreateProxy(
            global::PaintDotNet.ComponentModel.IObjectRef innerRef,
            void* pUnknown,
            global::System.Type interfaceType,
            global::PaintDotNet.ComponentModel.ObjectRefProxyOptions proxyOptions)
        {
            return global::PaintDotNet.ComponentModel.StringEnumerable.TryCreateProxy(innerRef, (global::TerraFX.Interop.Windows.IUnknown*)pUnknown, proxyOptions);
        }
    }
}

namespace Internal
{
    internal sealed class PaintDotNet_Composition_ICompositorDesktopInterop_Factory
        : global::PaintDotNet.Interop.ComObjectRefFactory
    {
        public sealed override unsafe global::PaintDotNet.ComponentModel.IObjectRef? TryCreateWrapper(void* pUnknown, global::System.Type interfaceType)
        {
            return global::PaintDotNet.Composition.CompositorDesktopInterop.TryCreate((global::TerraFX.Interop.Windows.IUnknown*)pUnknown);
        }

        public sealed override unsafe global::PaintDotNet.ComponentModel.IObjectRefProxy? TryCreateProxy(
            global::PaintDotNet.ComponentModel.IObjectRef innerRef,
            void* pUnknown,
            global::System.Type interfaceType,
            global::PaintDotNet.ComponentModel.ObjectRefProxyOptions proxyOptions)
        {
            return global::PaintDotNet.Composition.CompositorDesktopInterop.TryCreateProxy(innerRef, (global::TerraFX.Interop.Windows.IUnknown*)pUnknown, proxyOptions);
        }
    }
}

namespace Internal
{
    internal sealed class PaintDotNet_Composition_ICompositorInterop_Factory
        : global::PaintDotNet.Interop.ComObjectRefFactory
    {
        public sealed override unsafe global::PaintDotNet.ComponentModel.IObjectRef? TryCreateWrapper(void* pUnknown, global::System.Type interfaceType)
        {
            return global::PaintDotNet.Composition.CompositorInterop.TryCreate((global::TerraFX.Interop.Windows.IUnknown*)pUnknown);
        }

        public sealed override unsafe global::PaintDotNet.ComponentModel.IObjectRefProxy? TryCreateProxy(
            global::PaintDotNet.ComponentModel.IObjectRef innerRef,
            void* pUnknown,
            global::System.Type interfaceType,
            global::PaintDotNet.ComponentModel.ObjectRefProxyOptions proxyOptions)
        {
            return global::PaintDotNet.Composition.CompositorInterop.TryCreateProxy(innerRef, (global::TerraFX.Interop.Windows.IUnknown*)pUnknown, proxyOptions);
        }
    }
}

namespace Internal
{
    internal sealed class PaintDotNet_Direct2D1_IBitmapBrush_Factory
        : global::PaintDotNet.Interop.ComObjectRefFactory
    {
        public sealed override unsafe global::PaintDotNet.ComponentModel.IObjectRef? TryCreateWrapper(void* pUnknown, global::System.Type interfaceType)
        {
            return global::PaintDotNet.Direct2D1.D2D1BitmapBrush1.TryCreate((global::TerraFX.Interop.Windows.IUnknown*)pUnknown);
        }

        public sealed override unsafe global::PaintDotNet.ComponentModel.IObjectRefProxy? TryCreateProxy(
            global::PaintDotNet.ComponentModel.IObjectRef innerRef,
            void* pUnknown,
            global::System.Type interfaceType,
            global::PaintDotNet.ComponentModel.ObjectRefProxyOptions proxyOptions)
        {
            return global::PaintDotNet.Direct2D1.D2D1BitmapBrush1.TryCreateProxy(innerRef, (global::TerraFX.Interop.Windows.IUnknown*)pUnknown, proxyOptions);
        }
    }
}

namespace Internal
{
    internal sealed class PaintDotNet_Direct2D1_IBlendTransform_Factory
        : global::PaintDotNet.Interop.ComObjectRefFactory
    {
        public sealed override unsafe global::PaintDotNet.ComponentModel.IObjectRef? TryCreateWrapper(void* pUnknown, global::System.Type interfaceType)
        {
            return global::PaintDotNet.Direct2D1.D2D1BlendTransform.TryCreate((global::TerraFX.Interop.Windows.IUnknown*)pUnknown);
        }

        public sealed override unsafe global::PaintDotNet.ComponentModel.IObjectRefProxy? TryCreateProxy(
            global::PaintDotNet.ComponentModel.IObjectRef innerRef,
            void* pUnknown,
            global::System.Type interfaceType,
            global::PaintDotNet.ComponentModel.ObjectRefProxyOptions proxyOptions)
        {
            return global::PaintDotNet.Direct2D1.D2D1BlendTransform.TryCreateProxy(innerRef, (global::TerraFX.Interop.Windows.IUnknown*)pUnknown, proxyOptions);
        }
    }
}

namespace Internal
{
    internal sealed class PaintDotNet_Direct2D1_IBorderTransform_Factory
        : global::PaintDotNet.Interop.ComObjectRefFactory
    {
        public sealed override unsafe global::PaintDotNet.ComponentModel.IObjectRef? TryCreateWrapper(void* pUnknown, global::System.Type interfaceType)
        {
            return global::PaintDotNet.Direct2D1.D2D1BorderTransform.TryCreate((global::TerraFX.Interop.Windows.IUnknown*)pUnknown);
        }

        public sealed override unsafe global::PaintDotNet.ComponentModel.IObjectRefProxy? TryCreateProxy(
            global::PaintDotNet.ComponentModel.IObjectRef innerRef,
            void* pUnknown,
            global::System.Type interfaceType,
            global::PaintDotNet.ComponentModel.ObjectRefProxyOptions proxyOptions)
        {
            return global::PaintDotNet.Direct2D1.D2D1BorderTransform.TryCreateProxy(innerRef, (global::TerraFX.Interop.Windows.IUnknown*)pUnknown, proxyOptions);
        }
    }
}

namespace Internal
{
    internal sealed class PaintDotNet_Direct2D1_IBoundsAdjustmentTransform_Factory
        : global::PaintDotNet.Interop.ComObjectRefFactory
    {
        public sealed override unsafe global::PaintDotNet.ComponentModel.IObjectRef? TryCreateWrapper(void* pUnknown, global::System.Type interfaceType)
        {
            return global::PaintDotNet.Direct2D1.D2D1BoundsAdjustmentTransform.TryCreate((global::TerraFX.Interop.Windows.IUnknown*)pUnknown);
        }

        public sealed override unsafe global::PaintDotNet.ComponentModel.IObjectRefProxy? TryCreateProxy(
            global::PaintDotNet.ComponentModel.IObjectRef innerRef,
            void* pUnknown,
            global::System.Type interfaceType,
            global::PaintDotNet.ComponentModel.ObjectRefProxyOptions proxyOptions)
        {
            return global::PaintDotNet.Direct2D1.D2D1BoundsAdjustmentTransform.TryCreateProxy(innerRef, (global::TerraFX.Interop.Windows.IUnknown*)pUnknown, proxyOptions);
        }
    }
}

namespace Internal
{
    internal sealed class PaintDotNet_Direct2D1_ICommandList_Factory
        : global::PaintDotNet.Interop.ComObjectRefFactory
    {
        public sealed override unsafe global::PaintDotNet.ComponentModel.IObjectRef? TryCreateWrapper(void* pUnknown, global::System.Type interfaceType)
        {
            return global::PaintDotNet.Direct2D1.D2D1CommandList.TryCreate((global::TerraFX.Interop.Windows.IUnknown*)pUnknown);
        }

        public sealed override unsafe global::PaintDotNet.ComponentModel.IObjectRefProxy? TryCreateProxy(
            global::PaintDotNet.ComponentModel.IObjectRef innerRef,
            void* pUnknown,
            global::System.Type interfaceType,
            global::PaintDotNet.ComponentModel.ObjectRefProxyOptions proxyOptions)
        {
            return global::PaintDotNet.Direct2D1.D2D1CommandList.TryCreateProxy(innerRef, (global::TerraFX.Interop.Windows.IUnknown*)pUnknown, proxyOptions);
        }
    }
}

namespace Internal
{
    internal sealed class PaintDotNet_Direct2D1_ICommandSink_Factory
        : global::PaintDotNet.Interop.ComObjectRefFactory
    {
        public sealed override unsafe global::PaintDotNet.ComponentModel.IObjectRef? TryCreateWrapper(void* pUnknown, global::System.Type interfaceType)
        {
            return global::PaintDotNet.Direct2D1.D2D1CommandSink.TryCreate((global::TerraFX.Interop.Windows.IUnknown*)pUnknown);
        }

        public sealed override unsafe global::PaintDotNet.ComponentModel.IObjectRefProxy? TryCreateProxy(
            global::PaintDotNet.ComponentModel.IObjectRef innerRef,
            void* pUnknown,
            global::System.Type interfaceType,
            global::PaintDotNet.ComponentModel.ObjectRefProxyOptions proxyOptions)
        {
            return global::PaintDotNet.Direct2D1.D2D1CommandSink.TryCreateProxy(innerRef, (global::TerraFX.Interop.Windows.IUnknown*)pUnknown, proxyOptions);
        }
    }
}

namespace Internal
{
    internal sealed class PaintDotNet_Direct2D1_ICompatibleDeviceContext_Factory
        : global::PaintDotNet.Interop.ComObjectRefFactory
    {
        public sealed override unsafe global::PaintDotNet.ComponentModel.IObjectRef? TryCreateWrapper(void* pUnknown, global::System.Type interfaceType)
        {
            return global::PaintDotNet.Direct2D1.D2D1BitmapRenderTarget.TryCreate((global::TerraFX.Interop.Windows.IUnknown*)pUnknown);
        }

        public sealed override unsafe global::PaintDotNet.ComponentModel.IObjectRefProxy? TryCreateProxy(
            global::PaintDotNet.ComponentModel.IObjectRef innerRef,
            void* pUnknown,
            global::System.Type interfaceType,
            global::PaintDotNet.ComponentModel.ObjectRefProxyOptions proxyOptions)
        {
            return global::PaintDotNet.Direct2D1.D2D1BitmapRenderTarget.TryCreateProxy(innerRef, (global::TerraFX.Interop.Windows.IUnknown*)pUnknown, proxyOptions);
        }
    }
}

namespace Internal
{
    internal sealed class PaintDotNet_Direct2D1_IComputeInfo_Factory
        : global::PaintDotNet.Interop.ComObjectRefFactory
    {
        public sealed override unsafe global::PaintDotNet.ComponentModel.IObjectRef? TryCreateWrapper(void* pUnknown, global::System.Type interfaceType)
        {
            return global::PaintDotNet.Direct2D1.D2D1ComputeInfo.TryCreate((global::TerraFX.Interop.Windows.IUnknown*)pUnknown);
        }

        public sealed override unsafe global::PaintDotNet.ComponentModel.IObjectRefProxy? TryCreateProxy(
            global::PaintDotNet.ComponentModel.IObjectRef innerRef,
            void* pUnknown,
            global::System.Type interfaceType,
            global::PaintDotNet.ComponentModel.ObjectRefProxyOptions proxyOptions)
        {
            return global::PaintDotNet.Direct2D1.D2D1ComputeInfo.TryCreateProxy(innerRef, (global::TerraFX.Interop.Windows.IUnknown*)pUnknown, proxyOptions);
        }
    }
}

namespace Internal
{
    internal sealed class PaintDotNet_Direct2D1_IConcreteTransform_Factory
        : global::PaintDotNet.Interop.ComObjectRefFactory
    {
        public sealed override unsafe global::PaintDotNet.ComponentModel.IObjectRef? TryCreateWrapper(void* pUnknown, global::System.Type interfaceType)
        {
            global::PaintDotNet.ComponentModel.IObjectRef? candidate = global::PaintDotNet.Direct2D1.D2D1BlendTransform.TryCreate((global::TerraFX.Interop.Windows.IUnknown*)pUnknown);
            global::PaintDotNet.ComponentModel.IObjectRef? result = candidate;
            if (candidate is null)
            {
                candidate = global::PaintDotNet.Direct2D1.D2D1BorderTransform.TryCreate((global::TerraFX.Interop.Windows.IUnknown*)pUnknown);
                result = candidate ?? global::PaintDotNet.Direct2D1.D2D1ConcreteTransform.TryCreate((global::TerraFX.Interop.Windows.IUnknown*)pUnknown);
            }
            return result;
        }

        public sealed override unsafe global::PaintDotNet.ComponentModel.IObjectRefProxy? TryCreateProxy(
            global::PaintDotNet.ComponentModel.IObjectRef innerRef,
            void* pUnknown,
            global::System.Type interfaceType,
            global::PaintDotNet.ComponentModel.ObjectRefProxyOptions proxyOptions)
        {
            return global::PaintDotNet.Direct2D1.D2D1BlendTransform.TryCreateProxy(innerRef, (global::TerraFX.Interop.Windows.IUnknown*)pUnknown, proxyOptions)
                ?? global::PaintDotNet.Direct2D1.D2D1BorderTransform.TryCreateProxy(innerRef, (global::TerraFX.Interop.Windows.IUnknown*)pUnknown, proxyOptions)
                ?? global::PaintDotNet.Direct2D1.D2D1ConcreteTransform.TryCreateProxy(innerRef, (global::TerraFX.Interop.Windows.IUnknown*)pUnknown, proxyOptions);
        }
    }
}

namespace Internal
{
    internal sealed class PaintDotNet_Direct2D1_IDCDeviceContext_Factory
        : global::PaintDotNet.Interop.ComObjectRefFactory
    {
        public sealed override unsafe global::PaintDotNet.ComponentModel.IObjectRef? TryCreateWrapper(void* pUnknown, global::System.Type interfaceType)
        {
            return global::PaintDotNet.Direct2D1.D2D1DCRenderTarget.TryCreate((global::TerraFX.Interop.Windows.IUnknown*)pUnknown);
        }

        public sealed override unsafe global::PaintDotNet.ComponentModel.IObjectRefProxy? TryCreateProxy(
            global::PaintDotNet.ComponentModel.IObjectRef innerRef,
            void* pUnknown,
            global::System.Type interfaceType,
            global::PaintDotNet.ComponentModel.ObjectRefProxyOptions proxyOptions)
        {
            return global::PaintDotNet.Direct2D1.D2D1DCRenderTarget.TryCreateProxy(innerRef, (global::TerraFX.Interop.Windows.IUnknown*)pUnknown, proxyOptions);
        }
    }
}

namespace Internal
{
    internal sealed class PaintDotNet_Direct2D1_IDevice_Factory
        : global::PaintDotNet.Interop.ComObjectRefFactory
    {
        public sealed override unsafe global::PaintDotNet.ComponentModel.IObjectRef? TryCreateWrapper(void* pUnknown, global::System.Type interfaceType)
        {
            return global::PaintDotNet.Direct2D1.D2D1Device6.TryCreate((global::TerraFX.Interop.Windows.IUnknown*)pUnknown);
        }

        public sealed override unsafe global::PaintDotNet.ComponentModel.IObjectRefProxy? TryCreateProxy(
            global::PaintDotNet.ComponentModel.IObjectRef innerRef,
            void* pUnknown,
            global::System.Type interfaceType,
            global::PaintDotNet.ComponentModel.ObjectRefProxyOptions proxyOptions)
        {
            return global::PaintDotNet.Direct2D1.D2D1Device6.TryCreateProxy(innerRef, (global::TerraFX.Interop.Windows.IUnknown*)pUnknown, proxyOptions);
        }
    }
}

namespace Internal
{
    internal sealed class PaintDotNet_Direct2D1_IDeviceBitmap_Factory
        : global::PaintDotNet.Interop.ComObjectRefFactory
    {
        public sealed override unsafe global::PaintDotNet.ComponentModel.IObjectRef? TryCreateWrapper(void* pUnknown, global::System.Type interfaceType)
        {
            return global::PaintDotNet.Direct2D1.D2D1Bitmap1.TryCreate((global::TerraFX.Interop.Windows.IUnknown*)pUnknown);
        }

        public sealed override unsafe global::PaintDotNet.ComponentModel.IObjectRefProxy? TryCreateProxy(
            global::PaintDotNet.ComponentModel.IObjectRef innerRef,
            void* pUnknown,
            global::System.Type interfaceType,
            global::PaintDotNet.ComponentModel.ObjectRefProxyOptions proxyOptions)
        {
            return global::PaintDotNet.Direct2D1.D2D1Bitmap1.TryCreateProxy(innerRef, (global::TerraFX.Interop.Windows.IUnknown*)pUnknown, proxyOptions);
        }
    }
}
