using System;
using System.Drawing;
using System.Windows.Forms;

using VeerunInterop = Agilent.Vee.VeerunInterop;
using Win32Interop = Agilent.Vee.Win32Interop;
using EvsaTroInterop = Agilent.Vee.EvsaTroInterop;


namespace Agilent.Vee.UIControls
{
    using Agilent.Vee.ErrorManagement;

    /// <summary>
    /// Attaches named script handlers to events of a .NET object in the EvsaTro AppDomain and
    /// reports a failed connect to the host.
    /// </summary>
    public class DotNetEvent
    {
        private EvsaTroEvent m_evsaTroEvent;
        private string m_pszVarName;
        private IntPtr m_idNPortIntPtr;
        private IntPtr m_pAssemTypeInfopTypeIntPtr;
        private IntPtr m_pIUnknownIntPtr;
        private int m_nEventHandlers;
        private string[] m_eventHandlerNames;

        public DotNetEvent(string pszVarName, IntPtr idNort, IntPtr pAssemTypeInfopType, IntPtr pIUnknown,
            int nEventHandlers, string[] eventHandlerNames)
        {
            m_pszVarName = pszVarName;
            m_idNPortIntPtr = idNort;
            m_pAssemTypeInfopTypeIntPtr = pAssemTypeInfopType;
            m_pIUnknownIntPtr = pIUnknown;
            m_nEventHandlers = nEventHandlers;

            m_eventHandlerNames = eventHandlerNames;
        }

        /// <summary>
        /// Returns false without reporting an error when no EvsaTro object is available; any other
        /// failure is reported to the host.
        /// </summary>
        public bool Connect()
        {
            // This will call the EvsatroWrapper to a remote procedure call to the internal
            // EvsaTro appdomain, which has it's own AddToEvent function
            bool ok = true;

            EvsaTro evsaTro = EvsaTroInterop.EvsaTroWrapper.g_evsaTroWrapper.GetEvsaTroObject();
            if (evsaTro == null)
                return false; // Fail

            // The event object is kept so that Disconnect and AddEventHandlers can act on it
            // later; before a successful Connect they return true and do nothing.
            m_evsaTroEvent = evsaTro.GetEvsaTroEvent();

            // Only the first m_nEventHandlers names are copied; a larger count than the array
            // length throws IndexOutOfRangeException here, outside the try.
            string[] tempEventHandlerNames = new string[m_nEventHandlers];

            for (int i = 0; i < m_nEventHandlers; i++)
            {
                tempEventHandlerNames[i] = m_eventHandlerNames[i];
            }

            Exception theException = null;
            try
            {
                ok = m_evsaTroEvent.AddToEvent(m_pAssemTypeInfopTypeIntPtr, m_pIUnknownIntPtr, m_idNPortIntPtr, tempEventHandlerNames);

            }
            catch (Exception ex)
            {
                theException = ex;
                ok = false;
            }

            if (theException != null)
            {
                //Exception) (and VeeErrorInfo) ends up in the internal AppDomain
                // We need to copy the information to the VeeController AppDomain
                string veeErrorInfo = ErrorUtils.GetVeeErrorInfoFromDotNetException(theException);
                // Error details from the exception are copied to the host before the generic
                // connect-failed error is reported.
                if (veeErrorInfo != null)
                    VeerunInterop.VeerunNativeMethods.addErrorInfo(veeErrorInfo);
            }
            if (!ok || theException != null)
            {
                string moduleName = VeerunInterop.VeerunNativeMethods.nportVariableName(m_idNPortIntPtr);
                short errorNumber = VeerunInterop.VeerunNativeMethods.veeErrorNumberForeDotNetEventConnectFailed();
                VeerunInterop.VeerunNativeMethods.reportErrorWithStr(errorNumber, moduleName);
            }
            return ok;
        }

        /// <summary>
        /// aName is not used; a failure is reported only through the return value.
        /// </summary>
        public bool Disconnect(string aName)
        {
            bool ok = true;
            if (m_evsaTroEvent != null)
            {
                try
                {
                    ok = m_evsaTroEvent.RemoveFromEvent(m_pIUnknownIntPtr);
                }
                catch (Exception)
                {
                    ok = false;
                }
            }
            return ok;
        }

        /// <summary>
        /// pszName is not used. The stored count and names are replaced before the call, even when
        /// that call later fails.
        /// </summary>
        public bool AddEventHandlers(string pszName, int nEventHandlers, string[] eventHandlerNames)
        {
            bool ok = true;
            if (m_evsaTroEvent != null)
            {
                try
                {
                    m_nEventHandlers = nEventHandlers;
                    m_eventHandlerNames = eventHandlerNames;
                    string[] tempEventHandlerNames = new string[m_nEventHandlers];

                    for (int i = 0; i < m_nEventHandlers; i++)
                    {
                        tempEventHandlerNames[i] = m_eventHandlerNames[i];
                    }

                    ok = m_evsaTroEvent.AddEventHandlers(m_pIUnknownIntPtr, tempEventHandlerNames);
                }
                catch (Exception)
                {
                    ok = false;
                }
            }
            return ok;
        }

        /// <summary>
        /// Translate the origin of the message to VeeController and send the message to the host parent
        /// </summary>
        /// <param name="message">The message to translate and send the host</param>
        static public void TranslateOriginAndSendMouseMessage(Message message, Control control, IntPtr parentHandle)
        {
            Point pt;
            pt = control.Location;
            short xNewOrigin = (short)pt.X;
            short yNewOrigin = (short)pt.Y;
            IntPtr lp = VeerunInterop.VeerunNativeMethods.lParamAddOrigin(xNewOrigin, yNewOrigin, message.LParam);
            message.LParam = lp;
            Win32Interop.Win32NativeMethods.SendMessage(parentHandle, message.Msg, message.WParam, message.LParam);
        }

    } // DotNetEvent
} // namespace Agilent.Vee.UIControls
