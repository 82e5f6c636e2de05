/*
 * Pairs four properties window events with Raise methods: two carry no data, one takes a native
 * IntPtr carrier, and one takes an IContext.
 */
using System;
using Agilent.Vee.ObjectModel;

namespace Agilent.Vee.Ide.Services
{
	/// <summary>
	/// Defines the C# internal interface of the Properties window.
	/// </summary>
	public interface IPropertiesWindowInternal
	{
		event EventHandler UpdatePropertyDescriptors;
		void RaiseUpdatePropertyDescriptorsEvent();
		event EventHandler<PropertiesCarrierEventArgs> UpdateCarrierRClickContextProperty;
		/// <summary>
		/// The carrier arrives as a raw IntPtr and reaches handlers through
		/// PropertiesCarrierEventArgs.
		/// </summary>
		void RaiseUpdateCarrierRClickContextProperty( IntPtr pCarrier );
		event EventHandler SetFocusToDefaultProperty;
		void RaiseSetFocusToDefaultPropertyEvent();
		event EventHandler<PropertiesWindowContextEventArgs> ShowContextProperty;
		void RaiseShowContextPropertyEvent( IContext context );
	}
}
