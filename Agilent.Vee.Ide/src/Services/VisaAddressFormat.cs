/*
 * Checks whether a VISA resource string names a TCPIP instrument and pulls the host name out of
 * it. The host is the text between the first and second "::" separators, or everything after the
 * first one when there is no second.
 */
using System;

using Microsoft.Win32;
using Agilent.Vee.ObjectModel;
using Agilent.Vee.Services;
using System.Security.Permissions;

namespace Agilent.Vee.Ide.Services
{
    internal static class VisaAddressFormat
    {
        public static bool CheckVisaAddress(string visaAddress)
        {
            if (string.IsNullOrEmpty(visaAddress))
            {
                return false;
            }
            return visaAddress.StartsWith("TCPIP") && visaAddress.EndsWith("INSTR");
        }

        public static string GetHostNameFromVisaAddress(string visaAddress)
        {
            if (string.IsNullOrEmpty(visaAddress))
            {
                return string.Empty;
            }

            string VXI11SocketPrefix = "::";
            int idx = visaAddress.IndexOf(VXI11SocketPrefix);
            if (idx == -1)
            {
                return string.Empty;
            }

            // For "TCPIP0::myhost::inst0::INSTR", r becomes "myhost::inst0::INSTR", and the next
            // search cuts it to "myhost".
            string r = visaAddress.Substring(idx + VXI11SocketPrefix.Length);

            idx = r.IndexOf(VXI11SocketPrefix);
            if (idx == -1)
            {
                return r;
            }
            return r.Substring(0, idx);
        }
    }
}
