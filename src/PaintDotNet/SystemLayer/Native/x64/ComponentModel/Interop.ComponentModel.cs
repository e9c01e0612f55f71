/*
 * Wraps a set of native-interop object types in proxy subclasses that each also implement
 * IObjectRefProxy and expose a held inner object reference through InnerRef. Every proxy uses the
 * same teardown path. The sealed Dispose(bool) override sends a true flag to OnDestroy and a false
 * flag to OnFinalize, and both of these funnel into OnDispose. OnDispose reads the inner reference
 * and, when it is non-null, passes this proxy, that reference, the stored proxy options and the
 * flag to ComObjectRefProxyHelper.OnDispose before clearing the field. The base class's Dispose
 * always runs afterwards, from a finally block, with the same flag.
 */
using PaintDotNet.SystemLayer.Native.x64.Animation;
using PaintDotNet.SystemLayer.Native.x64.Direct2D1;
using System.Runtime.CompilerServices;

namespace PaintDotNet.SystemLayer.Native.x64.ComponentModel
{
	/// <summary>
	/// Proxy over UIATransitionFactory. Apart from its base type it matches every other proxy in
	/// this namespace, so a change to the teardown logic here has to be repeated in each of them.
	/// </summary>
	internal sealed class UIATransitionFactoryRefProxy
		: PaintDotNet.SystemLayer.Native.x64.Animation.UIATransitionFactory, PaintDotNet.ComponentModel.IObjectRefProxy
	{
		/// <summary>
		/// Inner reference reported by InnerRef. This is the object handed to the helper on
		/// disposal, and the field becomes null once that hand-off returns.
		/// </summary>
		PaintDotNet.ComponentModel.IObjectRef m_innerRef;
		/// <summary>
		/// Options passed unchanged to ComObjectRefProxyHelper.OnDispose; this class reads the
		/// field nowhere else.
		/// </summary>
		PaintDotNet.ComponentModel.ObjectRefProxyOptions m_proxyOptions;

		/// <summary>
		/// Entry point for explicit disposal, reached from Dispose(true).
		/// </summary>
		private void OnDestroy()
		{
			OnDispose(true);
		}

		/// <summary>
		/// Entry point for the finalizer path, reached from Dispose(false).
		/// </summary>
		private void OnFinalize()
		{
			OnDispose(false);
		}

		/// <summary>
		/// Returns null once OnDispose has run, because OnDispose clears the field.
		/// </summary>
		public PaintDotNet.ComponentModel.IObjectRef InnerRef
		{
			get
			{
				return m_innerRef;
			}
		}
	
		private void OnDispose(bool disposing)
		{
			// The local keeps the null check and the helper call working on a single read of the
			// field.
			PaintDotNet.ComponentModel.IObjectRef innerRef = m_innerRef;
	
			// A null field means disposal already ran or nothing was held, so repeated Dispose
			// calls skip the helper.
			if (innerRef != null)
			{
				ComObjectRefProxyHelper.OnDispose(this, innerRef, m_proxyOptions, disposing);
				// The field is cleared only after the helper returns. If the helper throws, the
				// field keeps its value.
				m_innerRef = null;
	
			}
		}
	
		/// <summary>
		/// Sealed, so no subclass can reorder the steps. The inner reference is handed off first,
		/// and base.Dispose runs from finally even if that hand-off throws.
		/// </summary>
		protected sealed override void Dispose(bool disposing)
		{
			if (disposing)
			{
				try
				{
					OnDestroy();
				}
				finally
				{
					// Base cleanup still runs if OnDestroy throws; the exception then propagates
					// after it.
					base.Dispose(true);
				}
			}
			else
			{
				try
				{
					// On the false path, which the standard dispose pattern uses from a finalizer,
					// the helper also receives false.
					OnFinalize();
				}
				finally
				{
					base.Dispose(false);
				}
			}
	
		}
	}
	/// <summary>
	/// Proxy over UIATransitionLibrary, built the same way as the factory proxy above.
	/// </summary>
	internal sealed class UIATransitionLibraryRefProxy
		: PaintDotNet.SystemLayer.Native.x64.Animation.UIATransitionLibrary, PaintDotNet.ComponentModel.IObjectRefProxy
	{
		PaintDotNet.ComponentModel.IObjectRef m_innerRef;
		PaintDotNet.ComponentModel.ObjectRefProxyOptions m_proxyOptions;

		private void OnDestroy()
		{
			OnDispose(true);
		}

		private void OnFinalize()
		{
			OnDispose(false);
		}

		public PaintDotNet.ComponentModel.IObjectRef InnerRef
		{
			get
			{
				return m_innerRef;
			}
		}
	
		/// <summary>
		/// Teardown core. Both entry points route here, so the helper receives the same disposing
		/// flag that Dispose was given.
		/// </summary>
		private void OnDispose(bool disposing)
		{
			PaintDotNet.ComponentModel.IObjectRef innerRef = m_innerRef;
	
			if (innerRef != null)
			{
				ComObjectRefProxyHelper.OnDispose(this, innerRef, m_proxyOptions, disposing);
				m_innerRef = null;
	
			}
		}
	
		/// <summary>
		/// A true flag routes through OnDestroy and a false flag through OnFinalize. In both cases
		/// the base type's Dispose receives the same flag afterwards.
		/// </summary>
		protected sealed override void Dispose(bool disposing)
		{
			if (disposing)
			{
				try
				{
					OnDestroy();
				}
				finally
				{
					base.Dispose(true);
				}
			}
			else
			{
				try
				{
					OnFinalize();
				}
				finally
				{
					base.Dispose(false);
				}
			}
	
		}
	}
	/// <summary>
	/// Proxy over UIAVariable, with the same single-release teardown.
	/// </summary>
	internal sealed class UIAVariableRefProxy
		: PaintDotNet.SystemLayer.Native.x64.Animation.UIAVariable, PaintDotNet.ComponentModel.IObjectRefProxy
	{
		PaintDotNet.ComponentModel.IObjectRef m_innerRef;
		PaintDotNet.ComponentModel.ObjectRefProxyOptions m_proxyOptions;

		private void OnDestroy()
		{
			OnDispose(true);
		}

		private void OnFinalize()
		{
			OnDispose(false);
		}

		public PaintDotNet.ComponentModel.IObjectRef InnerRef
		{
			get
			{
				return m_innerRef;
			}
		}
	
		private void OnDispose(bool disposing)
		{
			// Example: a first Dispose(true) finds a reference, calls the helper once and nulls
			// the field. A second Dispose(true) reads null and goes straight to
			// base.Dispose(true).
			PaintDotNet.ComponentModel.IObjectRef innerRef = m_innerRef;
	
			if (innerRef != null)
			{
				ComObjectRefProxyHelper.OnDispose(this, innerRef, m_proxyOptions, disposing);
				m_innerRef = null;
	
			}
		}
	
		/// <summary>
		/// The finally blocks make base disposal unconditional, whatever the proxy step does.
		/// </summary>
		protected sealed override void Dispose(bool disposing)
		{
			if (disposing)
			{
				try
				{
					OnDestroy();
				}
				finally
				{
					base.Dispose(true);
				}
			}
			else
			{
				try
				{
					OnFinalize();
				}
				finally
				{
					base.Dispose(false);
				}
			}
	
		}
	}
	/// <summary>
	/// Proxy over ComObjectRef. It passes itself, not the inner reference, as the first helper
	/// argument.
	/// </summary>
	internal sealed class ComObjectRefProxy
		: ComObjectRef, PaintDotNet.ComponentModel.IObjectRefProxy
	{
		PaintDotNet.ComponentModel.IObjectRef m_innerRef;
		PaintDotNet.ComponentModel.ObjectRefProxyOptions m_proxyOptions;

		private void OnDestroy()
		{
			OnDispose(true);
		}

		private void OnFinalize()
		{
			OnDispose(false);
		}

		public PaintDotNet.ComponentModel.IObjectRef InnerRef
		{
			get
			{
				return m_innerRef;
			}
		}
	
		private void OnDispose(bool disposing)
		{
			PaintDotNet.ComponentModel.IObjectRef innerRef = m_innerRef;
	
			if (innerRef != null)
			{
				// The helper receives this proxy together with its inner reference, so it can work
				// with both sides of the pair.
				ComObjectRefProxyHelper.OnDispose(this, innerRef, m_proxyOptions, disposing);
				m_innerRef = null;
	
			}
		}
	
		/// <summary>
		/// The proxy step comes before the base step on both branches.
		/// </summary>
		protected sealed override void Dispose(bool disposing)
		{
			if (disposing)
			{
				try
				{
					OnDestroy();
				}
				finally
				{
					base.Dispose(true);
				}
			}
			else
			{
				try
				{
					OnFinalize();
				}
				finally
				{
					base.Dispose(false);
				}
			}
	
		}
	}
	/// <summary>
	/// Proxy over ObjectRefEnumerable, disposed in the same order as the other proxies.
	/// </summary>
	internal sealed class ObjectRefEnumerableProxy
		: ObjectRefEnumerable, PaintDotNet.ComponentModel.IObjectRefProxy
	{
		PaintDotNet.ComponentModel.IObjectRef m_innerRef;
		PaintDotNet.ComponentModel.ObjectRefProxyOptions m_proxyOptions;

		private void OnDestroy()
		{
			OnDispose(true);
		}

		private void OnFinalize()
		{
			OnDispose(false);
		}

		/// <summary>
		/// Callers must expect null here after disposal.
		/// </summary>
		public PaintDotNet.ComponentModel.IObjectRef InnerRef
		{
			get
			{
				return m_innerRef;
			}
		}
	
		private void OnDispose(bool disposing)
		{
			PaintDotNet.ComponentModel.IObjectRef innerRef = m_innerRef;
	
			// Only a non-null inner reference reaches the helper.
			if (innerRef != null)
			{
				ComObjectRefProxyHelper.OnDispose(this, innerRef, m_proxyOptions, disposing);
				m_innerRef = null;
	
			}
		}
	
		protected sealed override void Dispose(bool disposing)
		{
			if (disposing)
			{
				try
				{
					OnDestroy();
				}
				finally
				{
					base.Dispose(true);
				}
			}
			else
			{
				try
				{
					OnFinalize();
				}
				finally
				{
					base.Dispose(false);
				}
			}
	
		}
	}
	/// <summary>
	/// Proxy over PropertyBag2.
	/// </summary>
	internal sealed class PropertyBag2RefProxy
		: PropertyBag2, PaintDotNet.ComponentModel.IObjectRefProxy
	{
		PaintDotNet.ComponentModel.IObjectRef m_innerRef;
		PaintDotNet.ComponentModel.ObjectRefProxyOptions m_proxyOptions;

		private void OnDestroy()
		{
			OnDispose(true);
		}

		private void OnFinalize()
		{
			OnDispose(false);
		}

		public PaintDotNet.ComponentModel.IObjectRef InnerRef
		{
			get
			{
				return m_innerRef;
			}
		}
	
		private void OnDispose(bool disposing)
		{
			PaintDotNet.ComponentModel.IObjectRef innerRef = m_innerRef;
	
			if (innerRef != null)
			{
				// The options field goes to the helper untouched, together with the disposing
				// flag.
				ComObjectRefProxyHelper.OnDispose(this, innerRef, m_proxyOptions, disposing);
				m_innerRef = null;
	
			}
		}
	
		/// <summary>
		/// The disposing flag is forwarded unchanged, both to the helper through OnDestroy or
		/// OnFinalize and to the base class.
		/// </summary>
		protected sealed override void Dispose(bool disposing)
		{
			if (disposing)
			{
				try
				{
					OnDestroy();
				}
				finally
				{
					base.Dispose(true);
				}
			}
			else
			{
				try
				{
					OnFinalize();
				}
				finally
				{
					base.Dispose(false);
				}
			}
	
		}
	}
	/// <summary>
	/// Proxy over StringEnumerable.
	/// </summary>
	internal sealed class StringEnumerableRefProxy
		: StringEnumerable, PaintDotNet.ComponentModel.IObjectRefProxy
	{
		PaintDotNet.ComponentModel.IObjectRef m_innerRef;
		PaintDotNet.ComponentModel.ObjectRefProxyOptions m_proxyOptions;

		private void OnDestroy()
		{
			OnDispose(true);
		}

		private void OnFinalize()
		{
			OnDispose(false);
		}

		public PaintDotNet.ComponentModel.IObjectRef InnerRef
		{
			get
			{
				return m_innerRef;
			}
		}
	
		private void OnDispose(bool disposing)
		{
			PaintDotNet.ComponentModel.IObjectRef innerRef = m_innerRef;
	
			if (innerRef != null)
			{
				ComObjectRefProxyHelper.OnDispose(this, innerRef, m_proxyOptions, disposing);
				// Nulling the field makes later disposal calls skip the helper.
				m_innerRef = null;
	
			}
		}
	
		protected sealed override void Dispose(bool disposing)
		{
			if (disposing)
			{
				try
				{
					OnDestroy();
				}
				finally
				{
					base.Dispose(true);
				}
			}
			else
			{
				try
				{
					// The finalizer-path release runs before base.Dispose(false).
					OnFinalize();
				}
				finally
				{
					base.Dispose(false);
				}
			}
	
		}
	}
	/// <summary>
	/// Proxy over D2DBitmapBrush, one of the Direct2D wrapper proxies that follow.
	/// </summary>
	internal sealed class D2DBitmapBrushRefProxy
		: PaintDotNet.SystemLayer.Native.x64.Direct2D1.D2DBitmapBrush, PaintDotNet.ComponentModel.IObjectRefProxy
	{
		PaintDotNet.ComponentModel.IObjectRef m_innerRef;
		PaintDotNet.ComponentModel.ObjectRefProxyOptions m_proxyOptions;

		private void OnDestroy()
		{
			OnDispose(true);
		}

		private void OnFinalize()
		{
			OnDispose(false);
		}

		public PaintDotNet.ComponentModel.IObjectRef InnerRef
		{
			get
			{
				return m_innerRef;
			}
		}
	
		private void OnDispose(bool disposing)
		{
			PaintDotNet.ComponentModel.IObjectRef innerRef = m_innerRef;
	
			if (innerRef != null)
			{
				// Hands the inner reference to the shared helper, which all proxies here use for
				// release.
				ComObjectRefProxyHelper.OnDispose(this, innerRef, m_proxyOptions, disposing);
				m_innerRef = null;
	
			}
		}
	
		protected sealed override void Dispose(bool disposing)
		{
			if (disposing)
			{
				try
				{
					OnDestroy();
				}
				finally
				{
					// Runs even when OnDestroy throws.
					base.Dispose(true);
				}
			}
			else
			{
				try
				{
					OnFinalize();
				}
				finally
				{
					base.Dispose(false);
				}
			}
	
		}
	}
	/// <summary>
	/// Proxy over D2DBitmapBrush1, disposed the same way as the D2DBitmapBrush proxy.
	/// </summary>
	internal sealed class D2DBitmapBrush1RefProxy
		: PaintDotNet.SystemLayer.Native.x64.Direct2D1.D2DBitmapBrush1, PaintDotNet.ComponentModel.IObjectRefProxy
	{
		PaintDotNet.ComponentModel.IObjectRef m_innerRef;
		PaintDotNet.ComponentModel.ObjectRefProxyOptions m_proxyOptions;

		private void OnDestroy()
		{
			OnDispose(true);
		}

		private void OnFinalize()
		{
			OnDispose(false);
		}

		public PaintDotNet.ComponentModel.IObjectRef InnerRef
		{
			get
			{
				return m_innerRef;
			}
		}
	
		private void OnDispose(bool disposing)
		{
			PaintDotNet.ComponentModel.IObjectRef innerRef = m_innerRef;
	
			// A repeat call sees null and does nothing beyond the base disposal.
			if (innerRef != null)
			{
				ComObjectRefProxyHelper.OnDispose(this, innerRef, m_proxyOptions, disposing);
				m_innerRef = null;
	
			}
		}
	
		protected sealed override void Dispose(bool disposing)
		{
			if (disposing)
			{
				try
				{
					OnDestroy();
				}
				finally
				{
					base.Dispose(true);
				}
			}
			else
			{
				try
				{
					OnFinalize();
				}
				finally
				{
					base.Dispose(false);
				}
			}
	
		}
	}
	/// <summary>
	/// Proxy over D2DBitmapRenderTarget.
	/// </summary>
	internal sealed class D2DBitmapRenderTargetRefProxy
		: PaintDotNet.SystemLayer.Native.x64.Direct2D1.D2DBitmapRenderTarget, PaintDotNet.ComponentModel.IObjectRefProxy
	{
		PaintDotNet.ComponentModel.IObjectRef m_innerRef;
		PaintDotNet.ComponentModel.ObjectRefProxyOptions m_proxyOptions;

		private void OnDestroy()
		{
			OnDispose(true);
		}

		private void OnFinalize()
		{
			OnDispose(false);
		}

		public PaintDotNet.ComponentModel.IObjectRef InnerRef
		{
			get
			{
				return m_innerRef;
			}
		}
	
		private void OnDispose(bool disposing)
		{
			PaintDotNet.ComponentModel.IObjectRef innerRef = m_innerRef;
	
			if (innerRef != null)
			{
				// Passing the disposing flag on lets the helper tell explicit disposal from the
				// finalizer path.
				ComObjectRefProxyHelper.OnDispose(this, innerRef, m_proxyOptions, disposing);
				m_innerRef = null;
	
			}
		}
	
		protected sealed override void Dispose(bool disposing)
		{
			if (disposing)
			{
				try
				{
					OnDestroy();
				}
				finally
				{
					base.Dispose(true);
				}
			}
			else
			{
				try
				{
					OnFinalize();
				}
				finally
				{
					base.Dispose(false);
				}
			}
	
		}
	}
	/// <summary>
	/// Proxy over D2DBlendTransform.
	/// </summary>
	internal sealed class D2DBlendTransformRefProxy
		: PaintDotNet.SystemLayer.Native.x64.Direct2D1.D2DBlendTransform, PaintDotNet.ComponentModel.IObjectRefProxy
	{
		PaintDotNet.ComponentModel.IObjectRef m_innerRef;
		PaintDotNet.ComponentModel.ObjectRefProxyOptions m_proxyOptions;

		private void OnDestroy()
		{
			OnDispose(true);
		}

		private void OnFinalize()
		{
			OnDispose(false);
		}

		public PaintDotNet.ComponentModel.IObjectRef InnerRef
		{
			get
			{
				return m_innerRef;
			}
		}
	
		private void OnDispose(bool disposing)
		{
			// A single read of the field, checked before use.
			PaintDotNet.ComponentModel.IObjectRef innerRef = m_innerRef;
	
			if (innerRef != null)
			{
				ComObjectRefProxyHelper.OnDispose(this, innerRef, m_proxyOptions, disposing);
				m_innerRef = null;
	
			}
		}
	
		protected sealed override void Dispose(bool disposing)
		{
			if (disposing)
			{
				try
				{
					OnDestroy();
				}
				finally
				{
					base.Dispose(true);
				}
			}
			else
			{
				try
				{
					OnFinalize();
				}
				finally
				{
					base.Dispose(false);
				}
			}
	
		}
	}
	/// <summary>
	/// Proxy over D2DBorderTransform.
	/// </summary>
	internal sealed class D2DBorderTransformRefProxy
		: PaintDotNet.SystemLayer.Native.x64.Direct2D1.D2DBorderTransform, PaintDotNet.ComponentModel.IObjectRefProxy
	{
		PaintDotNet.ComponentModel.IObjectRef m_innerRef;
		PaintDotNet.ComponentModel.ObjectRefProxyOptions m_proxyOptions;

		private void OnDestroy()
		{
			OnDispose(true);
		}

		private void OnFinalize()
		{
			OnDispose(false);
		}

		public PaintDotNet.ComponentModel.IObjectRef InnerRef
		{
			get
			{
				return m_innerRef;
			}
		}
	
		private void OnDispose(bool disposing)
		{
			PaintDotNet.ComponentModel.IObjectRef innerRef = m_innerRef;
	
			if (innerRef != null)
			{
				ComObjectRefProxyHelper.OnDispose(this, innerRef, m_proxyOptions, disposing);
				m_innerRef = null;
	
			}
		}
	
		protected sealed override void Dispose(bool disposing)
		{
			if (disposing)
			{
				try
				{
					OnDestroy();
				}
				finally
				{
					// The base type's Dispose runs from finally on the explicit path.
					base.Dispose(true);
				}
			}
			else
			{
				try
				{
					OnFinalize();
				}
				finally
				{
					base.Dispose(false);
				}
			}
	
		}
	}
	/// <summary>
	/// Proxy over D2DBoundsAdjustmentTransform.
	/// </summary>
	internal sealed class D2DBoundsAdjustmentTransformRefProxy
		: PaintDotNet.SystemLayer.Native.x64.Direct2D1.D2DBoundsAdjustmentTransform, PaintDotNet.ComponentModel.IObjectRefProxy
	{
		PaintDotNet.ComponentModel.IObjectRef m_innerRef;
		PaintDotNet.ComponentModel.ObjectRefProxyOptions m_proxyOptions;

		private void OnDestroy()
		{
			OnDispose(true);
		}

		private void OnFinalize()
		{
			OnDispose(false);
		}

		public PaintDotNet.ComponentModel.IObjectRef InnerRef
		{
			get
			{
				return m_innerRef;
			}
		}
	
		private void OnDispose(bool disposing)
		{
			PaintDotNet.ComponentModel.IObjectRef innerRef = m_innerRef;
	
			if (innerRef != null)
			{
				ComObjectRefProxyHelper.OnDispose(this, innerRef, m_proxyOptions, disposing);
				// Cleared only after a successful helper call.
				m_innerRef = null;
	
			}
		}
	
		protected sealed override void Dispose(bool disposing)
		{
			if (disposing)
			{
				try
				{
					OnDestroy();
				}
				finally
				{
					base.Dispose(true);
				}
			}
			else
			{
				try
				{
					OnFinalize();
				}
				finally
				{
					base.Dispose(false);
				}
			}
	
		}
	}
	/// <summary>
	/// Proxy over D2DBrush, the base brush type.
	/// </summary>
	internal sealed class D2DBrushRefProxy
		: PaintDotNet.SystemLayer.Native.x64.Direct2D1.D2DBrush, PaintDotNet.ComponentModel.IObjectRefProxy
	{
		PaintDotNet.ComponentModel.IObjectRef m_innerRef;
		PaintDotNet.ComponentModel.ObjectRefProxyOptions m_proxyOptions;

		private void OnDestroy()
		{
			OnDispose(true);
		}

		private void OnFinalize()
		{
			OnDispose(false);
		}

		public PaintDotNet.ComponentModel.IObjectRef InnerRef
		{
			get
			{
				return m_innerRef;
			}
		}
	
		private void OnDispose(bool disposing)
		{
			PaintDotNet.ComponentModel.IObjectRef innerRef = m_innerRef;
	
			if (innerRef != null)
			{
				// Releases the inner reference through the shared helper with this proxy's
				// options.
				ComObjectRefProxyHelper.OnDispose(this, innerRef, m_proxyOptions, disposing);
				m_innerRef = null;
	
			}
		}
	
		protected sealed override void Dispose(bool disposing)
		{
			if (disposing)
			{
				try
				{
					OnDestroy();
				}
				finally
				{
					base.Dispose(true);
				}
			}
			else
			{
				try
				{
					OnFinalize();
				}
				finally
				{
					base.Dispose(false);
				}
			}
	
		}
	}
	/// <summary>
	/// Proxy over D2DColorContext.
	/// </summary>
	internal sealed class D2DColorContextRefProxy
		: PaintDotNet.SystemLayer.Native.x64.Direct2D1.D2DColorContext, PaintDotNet.ComponentModel.IObjectRefProxy
	{
		PaintDotNet.ComponentModel.IObjectRef m_innerRef;
		PaintDotNet.ComponentModel.ObjectRefProxyOptions m_proxyOptions;

		private void OnDestroy()
		{
			OnDispose(true);
		}

		private void OnFinalize()
		{
			OnDispose(false);
		}

		public PaintDotNet.ComponentModel.IObjectRef InnerRef
		{
			get
			{
				return m_innerRef;
			}
		}
	
		private void OnDispose(bool disposing)
		{
			PaintDotNet.ComponentModel.IObjectRef innerRef = m_innerRef;
	
			if (innerRef != null)
			{
				ComObjectRefProxyHelper.OnDispose(this, innerRef, m_proxyOptions, disposing);
				m_innerRef = null;
	
			}
		}
	
		protected sealed override void Dispose(bool disposing)
		{
			if (disposing)
			{
				try
				{
					OnDestroy();
				}
				finally
				{
					base.Dispose(true);
				}
			}
			else
			{
				try
				{
					// The false path reaches the helper with disposing set to false.
					OnFinalize();
				}
				finally
				{
					base.Dispose(false);
				}
			}
	
		}
	}
	/// <summary>
	/// Proxy over D2DCommandList.
	/// </summary>
	internal sealed class D2DCommandListRefProxy
		: PaintDotNet.SystemLayer.Native.x64.Direct2D1.D2DCommandList, PaintDotNet.ComponentModel.IObjectRefProxy
	{
		PaintDotNet.ComponentModel.IObjectRef m_innerRef;
		PaintDotNet.ComponentModel.ObjectRefProxyOptions m_proxyOptions;

		private void OnDestroy()
		{
			OnDispose(true);
		}

		private void OnFinalize()
		{
			OnDispose(false);
		}

		public PaintDotNet.ComponentModel.IObjectRef InnerRef
		{
			get
			{
				return m_innerRef;
			}
		}
	
		private void OnDispose(bool disposing)
		{
			PaintDotNet.ComponentModel.IObjectRef innerRef = m_innerRef;
	
			// After the first disposal the field is null, so this branch runs at most once per
			// held reference.
			if (innerRef != null)
			{
				ComObjectRefProxyHelper.OnDispose(this, innerRef, m_proxyOptions, disposing);
				m_innerRef = null;
	
			}
		}
	
		protected sealed override void Dispose(bool disposing)
		{
			if (disposing)
			{
				try
				{
					OnDestroy();
				}
				finally
				{
					base.Dispose(true);
				}
			}
			else
			{
				try
				{
					OnFinalize();
				}
				finally
				{
					base.Dispose(false);
				}
			}
	
		}
	}
	/// <summary>
	/// Proxy over D2DConcreteTransform.
	/// </summary>
	internal sealed class D2DConcreteTransformRefProxy
		: PaintDotNet.SystemLayer.Native.x64.Direct2D1.D2DConcreteTransform, PaintDotNet.ComponentModel.IObjectRefProxy
	{
		PaintDotNet.ComponentModel.IObjectRef m_innerRef;
		PaintDotNet.ComponentModel.ObjectRefProxyOptions m_proxyOptions;

		private void OnDestroy()
		{
			OnDispose(true);
		}

		private void OnFinalize()
		{
			OnDispose(false);
		}

		public PaintDotNet.ComponentModel.IObjectRef InnerRef
		{
			get
			{
				return m_innerRef;
			}
		}
	
		private void OnDispose(bool disposing)
		{
			PaintDotNet.ComponentModel.IObjectRef innerRef = m_innerRef;
	
			if (innerRef != null)
			{
				ComObjectRefProxyHelper.OnDispose(this, innerRef, m_proxyOptions, disposing);
				m_innerRef = null;
	
			}
		}
	
		protected sealed override void Dispose(bool disposing)
		{
			if (disposing)
			{
				try
				{
					OnDestroy();
				}
				finally
				{
					// Base disposal with true, even if OnDestroy throws.
					base.Dispose(true);
				}
			}
			else
			{
				try
				{
					OnFinalize();
				}
				finally
				{
					base.Dispose(false);
				}
			}
	
		}
	}
	/// <summary>
	/// Proxy over D2DDCRenderTarget.
	/// </summary>
	internal sealed class D2DDCRenderTargetRefProxy
		: PaintDotNet.SystemLayer.Native.x64.Direct2D1.D2DDCRenderTarget, PaintDotNet.ComponentModel.IObjectRefProxy
	{
		PaintDotNet.ComponentModel.IObjectRef m_innerRef;
		PaintDotNet.ComponentModel.ObjectRefProxyOptions m_proxyOptions;

		private void OnDestroy()
		{
			OnDispose(true);
		}

		private void OnFinalize()
		{
			OnDispose(false);
		}

		public PaintDotNet.ComponentModel.IObjectRef InnerRef
		{
			get
			{
				return m_innerRef;
			}
		}
	
		private void OnDispose(bool disposing)
		{
			PaintDotNet.ComponentModel.IObjectRef innerRef = m_innerRef;
	
			if (innerRef != null)
			{
				// The same helper call as every other proxy here; only the base type differs.
				ComObjectRefProxyHelper.OnDispose(this, innerRef, m_proxyOptions, disposing);
				m_innerRef = null;
	
			}
		}
	
		protected sealed override void Dispose(bool disposing)
		{
			if (disposing)
			{
				try
				{
					OnDestroy();
				}
				finally
				{
					base.Dispose(true);
				}
			}
			else
			{
				try
				{
					OnFinalize();
				}
				finally
				{
					base.Dispose(false);
				}
			}
	
		}
	}
	/// <summary>
	/// Proxy over D2DDevice.
	/// </summary>
	internal sealed class D2DDeviceRefProxy
		: PaintDotNet.SystemLayer.Native.x64.Direct2D1.D2DDevice, PaintDotNet.ComponentModel.IObjectRefProxy
	{
		PaintDotNet.ComponentModel.IObjectRef m_innerRef;
		PaintDotNet.ComponentModel.ObjectRefProxyOptions m_proxyOptions;

		private void OnDestroy()
		{
			OnDispose(true);
		}

		private void OnFinalize()
		{
			OnDispose(false);
		}

		public PaintDotNet.ComponentModel.IObjectRef InnerRef
		{
			get
			{
				return m_innerRef;
			}
		}
	
		private void OnDispose(bool disposing)
		{
			PaintDotNet.ComponentModel.IObjectRef innerRef = m_innerRef;
	
			if (innerRef != null)
			{
				ComObjectRefProxyHelper.OnDispose(this, innerRef, m_proxyOptions, disposing);
				// Cleared after the hand-off, so InnerRef then reports null.
				m_innerRef = null;
	
			}
		}
	
		protected sealed override void Dispose(bool disposing)
		{
			if (disposing)
			{
				try
				{
					OnDestroy();
				}
				finally
				{
					base.Dispose(true);
				}
			}
			else
			{
				try
				{
					OnFinalize();
				}
				finally
				{
					base.Dispose(false);
				}
			}
	
		}
	}
	/// <summary>
	/// Proxy over D2DDevice1.
	/// </summary>
	internal sealed class D2DDevice1RefProxy
		: PaintDotNet.SystemLayer.Native.x64.Direct2D1.D2DDevice1, PaintDotNet.ComponentModel.IObjectRefProxy
	{
		PaintDotNet.ComponentModel.IObjectRef m_innerRef;
		PaintDotNet.ComponentModel.ObjectRefProxyOptions m_proxyOptions;

		private void OnDestroy()
		{
			OnDispose(true);
		}

		private void OnFinalize()
		{
			OnDispose(false);
		}

		public PaintDotNet.ComponentModel.IObjectRef InnerRef
		{
			get
			{
				return m_innerRef;
			}
		}
	
		private void OnDispose(bool disposing)
		{
			PaintDotNet.ComponentModel.IObjectRef innerRef = m_innerRef;
	
			if (innerRef != null)
			{
				ComObjectRefProxyHelper.OnDispose(this, innerRef, m_proxyOptions, disposing);
				m_innerRef = null;
	
			}
		}
	
		/// <summary>
		/// The same two-branch order: release the inner reference, then dispose the base, with the
		/// finally guarding the base step.
		/// </summary>
		protected sealed override void Dispose(bool disposing)
		{
			if (disposing)
			{
				try
				{
					OnDestroy();
				}
				finally
				{
					base.Dispose(true);
				}
			}
			else
			{
				try
				{
					OnFinalize();
				}
				finally
				{
					base.Dispose(false);
				}
			}
	
		}
	}
	/// <summary>
	/// Proxy over D2DDevice2.
	/// </summary>
	internal sealed class D2DDevice2RefProxy
		: PaintDotNet.SystemLayer.Native.x64.Direct2D1.D2DDevice2, PaintDotNet.ComponentModel.IObjectRefProxy
	{
		PaintDotNet.ComponentModel.IObjectRef m_innerRef;
		PaintDotNet.ComponentModel.ObjectRefProxyOptions m_proxyOptions;

		private void OnDestroy()
		{
			OnDispose(true);
		}

		private void OnFinalize()
		{
			OnDispose(false);
		}

		public PaintDotNet.ComponentModel.IObjectRef InnerRef
		{
			get
			{
				return m_innerRef;
			}
		}
	
		private void OnDispose(bool disposing)
		{
			PaintDotNet.ComponentModel.IObjectRef innerRef = m_innerRef;
	
			if (innerRef != null)
			{
				// The helper receives this proxy, the inner reference, the options and the flag,
				// in that order.
				ComObjectRefProxyHelper.OnDispose(this, innerRef, m_proxyOptions, disposing);
				m_innerRef = null;
	
			}
		}
	
		protected sealed override void Dispose(bool disposing)
		{
			if (disposing)
			{
				try
				{
					OnDestroy();
				}
				finally
				{
					base.Dispose(true);
				}
			}
			else
			{
				try
				{
					OnFinalize();
				}
				finally
				{
					base.Dispose(false);
				}
			}
	
		}
	}
	/// <summary>
	/// Proxy over D2DDeviceBitmap.
	/// </summary>
	internal sealed class D2DDeviceBitmapRefProxy
		: PaintDotNet.SystemLayer.Native.x64.Direct2D1.D2DDeviceBitmap, PaintDotNet.ComponentModel.IObjectRefProxy
	{
		PaintDotNet.ComponentModel.IObjectRef m_innerRef;
		PaintDotNet.ComponentModel.ObjectRefProxyOptions m_proxyOptions;

		private void OnDestroy()
		{
			OnDispose(true);
		}

		private void OnFinalize()
		{
			OnDispose(false);
		}

		public PaintDotNet.ComponentModel.IObjectRef InnerRef
		{
			get
			{
				return m_innerRef;
			}
		}
	
		private void OnDispose(bool disposing)
		{
			PaintDotNet.ComponentModel.IObjectRef innerRef = m_innerRef;
	
			if (innerRef != null)
			{
				ComObjectRefProxyHelper.OnDispose(this, innerRef, m_proxyOptions, disposing);
				m_innerRef = null;
	
			}
		}
	
		protected sealed override void Dispose(bool disposing)
		{
			// A true flag means explicit disposal and routes through OnDestroy.
			if (disposing)
			{
				try
				{
					OnDestroy();
				}
				finally
				{
					base.Dispose(true);
				}
			}
			else
			{
				try
				{
					OnFinalize();
				}
				finally
				{
					base.Dispose(false);
				}
			}
	
		}
	}
	/// <summary>
	/// Proxy over D2DDeviceBitmap1, the last of the proxies, with the same teardown.
	/// </summary>
	internal sealed class D2DDeviceBitmap1RefProxy
		: PaintDotNet.SystemLayer.Native.x64.Direct2D1.D2DDeviceBitmap1, PaintDotNet.ComponentModel.IObjectRefProxy
	{
		PaintDotNet.ComponentModel.IObjectRef m_innerRef;
		PaintDotNet.ComponentModel.ObjectRefProxyOptions m_proxyOptions;

		private void OnDestroy()
		{
			OnDispose(true);
		}

		private void OnFinalize()
		{
			OnDispose(false);
		}

		public PaintDotNet.ComponentModel.IObjectRef InnerRef
		{
			get
			{
				return m_innerRef;
			}
		}
	
		private void OnDispose(bool disposing)
		{
			PaintDotNet.ComponentModel.IObjectRef innerRef = m_innerRef;
	
			// A null field skips the helper entirely.
			if (innerRef != null)
			{
				ComObjectRefProxyHelper.OnDispose(this, innerRef, m_proxyOptions, disposing);
				m_innerRef = null;
	
			}
		}
	
		protected sealed override void Dispose(bool disposing)
		{
			if (disposing)
			{
				try
				{
					OnDestroy();
				}
				finally
				{
					base.Dispose(true);
				}
			}
			else
			{
				try
				{
					OnFinalize();
				}
				finally
				{
					// Base cleanup with false runs even if OnFinalize throws.
					base.Dispose(false);
				}
			}
	
		}
	}
}
