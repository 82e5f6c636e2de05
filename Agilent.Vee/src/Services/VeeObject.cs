/*
 * Wraps one native VEE device pointer as an IVeeObject. The constructor registers the wrapper in
 * its code model's pointer dictionary, which is how GetVeeObjectFromPointer later finds it. Title,
 * names, description and id are fetched from the native side on every read. Change notifications
 * go out either through the VeeObjectTitleChanged event or through the program explorer service
 * found via ServiceManager.
 */
using System;
using Agilent.Vee.ObjectModel;
using Agilent.Vee.VeerunInterop;
using Agilent.Vee.Ide.Services;

namespace Agilent.Vee.Services
{
    public class VeeObject : IVeeObject, IVeeObjectInternal
    {
        private IntPtr m_nportPtr;

        /// <summary>
        /// Context and CodeModel are set before registration. Registration goes through codeModel's
        /// ICodeModelInternal interface. Registering a pointer that is already in the dictionary
        /// throws from Dictionary.Add.
        /// </summary>
        public VeeObject(IntPtr nportPtr, IContext parent, ICodeModel codeModel)
        {
            m_nportPtr = nportPtr;
            this.Context = parent;
            this.CodeModel = codeModel;
            ICodeModelInternal codeModelInternal = codeModel as ICodeModelInternal;
            codeModelInternal.AddNPortDeviceToDictionary(nportPtr, this);
        }

        public IntPtr NPortDevicePtr
        {
            get { return m_nportPtr; }
        }

        /// <summary>
        /// Compares raw pointer values, so it tells whether this wrapper refers to the given native
        /// device.
        /// </summary>
        public bool IsSameNPortDeviceAs(IntPtr anNPortDevice)
        {
            if (anNPortDevice == m_nportPtr)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Only raises the event. Title re-reads the native title, so handlers see the new text.
        /// </summary>
        public void OnTitleChanged()
        {
            if (VeeObjectTitleChanged != null)
            {
                VeeObjectEventArgs eventArgs = new VeeObjectEventArgs(this);
                VeeObjectTitleChanged(this, eventArgs);
            }
        }

        public void DescriptionChanged()
        {
            // The service is looked up on every call, and when it is not registered the
            // notification is dropped. The three methods below follow the same pattern.
            IProgramExplorerInternal programExplorerInternal = ServiceManager.Instance.GetService(typeof(SProgramExplorerInternal)) as IProgramExplorerInternal;
            if (programExplorerInternal != null)
            {
                programExplorerInternal.RaiseDescriptionChangedEvent(this);
            }
        }

        public void PanelViewChanged()
        {
            IProgramExplorerInternal programExplorerInternal = ServiceManager.Instance.GetService(typeof(SProgramExplorerInternal)) as IProgramExplorerInternal;
            if (programExplorerInternal != null)
            {
                programExplorerInternal.RaisePanelViewChangedEvent(this);
            }
        }

        public void NPortDeviceHightlight()
        {
            IProgramExplorerInternal programExplorerInternal = ServiceManager.Instance.GetService(typeof(SProgramExplorerInternal)) as IProgramExplorerInternal;
            if (programExplorerInternal != null)
            {
                programExplorerInternal.RaiseNPortDeviceHighlightEvent(this);
            }
        }

        public void PrivateAttributeChanged()
        {
            IProgramExplorerInternal programExplorerInternal = ServiceManager.Instance.GetService(typeof(SProgramExplorerInternal)) as IProgramExplorerInternal;
            if (programExplorerInternal != null)
            {
                programExplorerInternal.RaisePrivateAttributeChangedEvent(this);
            }
        }

        #region IVeeObject Members

        public string Id
        {
            get 
            {
                // Like the other string properties here, the id is queried from the native device
                // on every access rather than cached.
                string nportId = VeerunNativeMethods.nportId(this.NPortDevicePtr);
                return nportId;
            }
        }

        public ICodeModel CodeModel
        {
            get;
            private set;
        }

        public IContext Context
        {
            get;
            private set;
        }

        public string Title
        {
            get 
            {
                string nportTitle = VeerunNativeMethods.nportTitle(m_nportPtr);
                return nportTitle;
            }
        }

        public string FullName
        {
            get 
            {
                string nportFullName = VeerunNativeMethods.nportFullName(m_nportPtr);
                return nportFullName;
            }
        }

        public string DeviceName
        {
            get 
            {
                string nportDeviceName = VeerunNativeMethods.nportDeviceName(m_nportPtr);
                return nportDeviceName;
            }
        }

        public string Description
        {
            get 
            {
                string nportDescription = VeerunNativeMethods.nportDescription(m_nportPtr);
                return nportDescription;
            }
        }

        #endregion

        #region IVeeObject Members

        /// <summary>
        /// Virtual, so subclasses can change how the device is brought into view. Here it asks the
        /// native side to locate the device.
        /// </summary>
        public virtual void MakeVisible()
        {
            VeerunNativeMethods.nportLocateVeeObject(m_nportPtr);
        }

        public event EventHandler<VeeObjectEventArgs> VeeObjectTitleChanged;

        #endregion
    }
}
