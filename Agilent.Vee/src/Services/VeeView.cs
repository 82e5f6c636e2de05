using System;
using Agilent.Vee.ObjectModel;
using Agilent.Vee.VeerunInterop;

namespace Agilent.Vee.Services
{
	/// <summary>
	/// Base for views. It pairs a native carrier pointer with a managed model that may be null; in
	/// that case the public FullName returns an empty string.
	/// </summary>
	public abstract class VeeView: IVeeView, IVeeViewInternal
	{
		#region VeeView members
		private IntPtr m_carrierPtr;
		protected IVeeObject m_model;
		#endregion

		#region Constructor
		protected VeeView(IntPtr carrierPtr, IVeeObject model)
		{
			m_carrierPtr  = carrierPtr;
			m_model = model;
		}
		#endregion

		#region public properties
		/// <summary>
		/// Gets the fully qualified name of this VEE Object. This is available 
		/// if you are connected to a VEE program that is either running or paused.
		/// </summary>
		public string FullName
		{
			get
			{
				return (m_model != null)? m_model.FullName:String.Empty;
			}
		}


		/// <summary>
		/// Gets the model of this VEE Object. This is available 
		/// if you are connected to a VEE program that is either running or paused.
		/// </summary>
		public IVeeObject Model
		{
			get
			{
				return m_model;
			}
		}
		
		#endregion

		#region IVeeViewInternal Implementation

		/// <summary>
		/// Gets the pointer to carrier object, this is used for the view protocol method
		/// </summary>
		public IntPtr CarrierPtr
		{
			get
			{
				return m_carrierPtr;
			}
		}

		/// <summary>
		/// Gets the target in the view protocol.
		/// </summary>
		public virtual IntPtr Target
		{
			get
			{
				// By default the carrier itself is the view-protocol target. Derived views may
				// override this to return another pointer.
				return m_carrierPtr;
			}
		}
		#endregion
		
		#region overrides
		public override string ToString()
		{
			// Uses the public FullName, so a view without a model prints as an empty string, not
			// null.
			return this.FullName;
		}
		#endregion
	}

	#region public class VeeObjectView
	/// <summary>
	/// Represents a view to a VEE object in a VEE program, that is either running 
	/// or paused.
	/// </summary>
	public class VeeObjectView : VeeView, IVeeObjectView
	{	
		#region Constructor
		/// <summary>
		/// Constructs a newly initialized instance of the <see cref="VeeObjectView"/> class to
		/// the specified carrier pointer and model.
		/// </summary>
		/// <param name="carrierPtr">A native pointer to the VEE object carrier.</param>
		/// <param name="model"> A <see cref="IVeeObject"/> VEE object represents the model of this view.</param>
		public VeeObjectView(IntPtr carrierPtr, IVeeObject model):base(carrierPtr, model)
		{
			m_model = model;
		}
		#endregion

		#region Internal usage

		/// <summary>
		/// Intended for internal use. 
		/// </summary>
		string IVeeView.FullName
		{
			get
			{
				// Callers going through IVeeView get this version, not the public property.
				// Without a model it asks the native side instead of returning an empty string.
				if (m_model != null)
				{
					return m_model.FullName;
				}
				else
				{
					// The name is read from the native device behind the carrier.
					IntPtr nPortDevice = VeerunNativeMethods.carrierGetModel(this.Target);
					return VeerunNativeMethods.nportFullName(nPortDevice);
				}
			}
		}
		#endregion
	}
	#endregion
	
	#region public class ContextWindow
	/// <summary>
	/// Represents In-Window view to a window in a VEE program, that is either running 
	/// or paused.
	/// </summary>
	public class ContextWindow : VeeView, IContextWindow
	{
		#region Constructor
		/// <summary>
		/// Constructs a newly initialized instance of the <see cref="ContextWindow"/> class.
		/// </summary>
		/// <param name="carrierPtr">A native pointer to the VEE object carrier.</param>
		/// <param name="model"> A <see cref="IContext"/> object represents a model of this view.</param>
		public ContextWindow(IntPtr carrierPtr, IContext model)
			:base(carrierPtr, model)
		{
			m_model = model;
		}
		#endregion

		#region Internal usage

		/// <summary>
		/// Intended for internal use. 
		/// </summary>
		string IVeeView.FullName
		{
			get
			{
				// Requires a non-null model; with a null model this throws NullReferenceException.
				return m_model.FullName;
			}
		}
		#endregion
	}
	#endregion
	
}
