using System;
using System.Windows.Forms;
using Agilent.Vee.ObjectModel;
using Agilent.Vee.Services;

namespace Agilent.Vee.Ide.Services
{
    internal class PropertiesWindowInternal : SPropertiesWindowInternal, IPropertiesWindowInternal
    {
        /// <summary> Do not want client anyway to trigger this event. <br/>
        /// VEE internal invoke this event to refresh property descriptors.
        /// </summary>
        public event EventHandler UpdatePropertyDescriptors;

        /// <summary> Raise UpdatePropertyDescriptors event.
        /// </summary>
        public void RaiseUpdatePropertyDescriptorsEvent()
        {
            // Copy the delegate first so a handler unsubscribing between the null check and the
            // call cannot cause a null reference.
            EventHandler handler = UpdatePropertyDescriptors;
            if (handler != null)
            {
                handler(this, EventArgs.Empty);
            }

        }

        /// <summary> Do not want client anyway to trigger this event. <br/> 
        /// VEE internal invoke this event to update carrier property. 
        /// </summary>
        public event System.EventHandler<PropertiesCarrierEventArgs> UpdateCarrierRClickContextProperty;

        /// <summary> Raise the UpdateCarrierRClickContextProperty event.
        /// </summary>
        /// <param name="pCarrier"></param>
        public void RaiseUpdateCarrierRClickContextProperty(IntPtr pCarrier)
        {
            // Arguments are built only when a handler is attached, so nothing is allocated when no
            // one listens.
            EventHandler<PropertiesCarrierEventArgs> handler = UpdateCarrierRClickContextProperty;
            if (handler != null)
            {
                PropertiesCarrierEventArgs args = new PropertiesCarrierEventArgs(pCarrier);
                handler(this, args);
            }
        }

        /// <summary> Do not want client anyway to trigger this event. <br/>
        /// VEE internal invoke this event to show context carrier property. 
        /// </summary>
        public event EventHandler<PropertiesWindowContextEventArgs> ShowContextProperty;

        /// <summary>
        /// raise ShowContextProperty event
        /// </summary>
        /// <param name="context"></param>
        public void RaiseShowContextPropertyEvent(IContext context)
        {
            // The same copy-then-check pattern as the other raise methods; the context is passed
            // to handlers unchanged.
            EventHandler<PropertiesWindowContextEventArgs> handler = ShowContextProperty;
            if (handler != null)
            {
                PropertiesWindowContextEventArgs args = new PropertiesWindowContextEventArgs(context);
                handler(this, args);
            }
        }

        /// <summary> Do not want client anyway to trigger this event. <br/> 
        /// VEE internal invokes this event to set focus to default Property.
        /// </summary>
        public event EventHandler SetFocusToDefaultProperty;

        /// <summary> Raise SetFocusToDefaultProperty event.
        /// </summary>
        public void RaiseSetFocusToDefaultPropertyEvent()
        {
            // No handler means the request is silently dropped.
            EventHandler handler = SetFocusToDefaultProperty;
            if (handler != null)
            {
                handler(this, EventArgs.Empty);
            }
        }
    }
}
