/*
 * Exception type for reporting failures while parsing the custom menu XML, with the standard
 * constructors plus a serialization constructor so instances can cross serialization boundaries.
 */
using System;
using System.Runtime.Serialization;

namespace Agilent.Vee.Ide
{
    [Serializable]
    public class MenuParseXMLException: Exception
    {
        public MenuParseXMLException()
        {
        }

        public MenuParseXMLException(string message) : base(message)
        {
        }

        public MenuParseXMLException(string message, Exception innerException) : base(message, innerException)
        {
        }

        protected MenuParseXMLException(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }
    }
}
