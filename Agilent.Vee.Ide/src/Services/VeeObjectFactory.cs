/*
 * Builds a table from names to serialized object text by reading the public static string fields
 * of SerializedVeeObject. The same table answers name listings and lookups. Creation hands the
 * serialized text to the native runtime's "createObject:" message, with placement left to the
 * user.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Collections.ObjectModel;
using Agilent.Vee.VeerunInterop;
using Agilent.Vee.ObjectModel;

namespace Agilent.Vee.Ide.Services
{
    class VeeObjectFactory : SVeeObjectFactory, IVeeObjectFactory
    {
        private Dictionary<string, string> m_veeObjectDict;
        private ReadOnlyCollection<string> m_objectNames;
        
        public VeeObjectFactory()
        {
            m_veeObjectDict = new Dictionary<string,string>();
            // Each public static field's name becomes a key and its value the serialized text; a
            // non-string field makes the cast throw.
            FieldInfo[] infos = typeof(SerializedVeeObject).GetFields(BindingFlags.Public | BindingFlags.Static);
            foreach (FieldInfo info in infos)
            {
                m_veeObjectDict.Add(info.Name, (string)info.GetValue(null));
            }
        }

        #region IVeeObjectFactory Members

        public ReadOnlyCollection<string> ObjectNames
        {
            get 
            {
                 // The list is built on first read and then cached, which holds because the
                 // dictionary never changes after construction.
                 if (m_objectNames == null)
                 {
                    string[] objName = new string[m_veeObjectDict.Count];
                    m_veeObjectDict.Keys.CopyTo(objName, 0);
                    m_objectNames = new ReadOnlyCollection<string>(objName);
                 }
                 return m_objectNames; 
            }
        }

        public string GetSerializedObjectByName(string objectName)
        {
            // An unknown name throws KeyNotFoundException.
            return m_veeObjectDict[objectName];
        }



        public void CreateObjectWithUserPlacement(string serializedVeeObject)
        {
            // The selector is resolved first, because finding the receiver and making the call
            // both need it.
            IntPtr msgSelector = VeerunNativeMethods.ocmsgGetSelector("createObject:");
            IntPtr targetLocalRcvr = VeerunNativeMethods.ocmsgFindCmdTargetReceiverForSelector(msgSelector);
            VeerunNativeMethods.ocmsgCallMethodWithParmsStringReturningVoid(targetLocalRcvr, msgSelector, serializedVeeObject);
        }

        public void CreateObjectByNameWithUserPlacement(string objectName)
        {
            CreateObjectWithUserPlacement(m_veeObjectDict[objectName]);
        }

        #endregion
    }
}
