/*
 * Exception type that the JSON accessors throw when a key or index is missing or holds a value of
 * the wrong type; each constructor only passes its arguments on to Exception, including the
 * serialization constructor.
 */
using System;
using System.Runtime.Serialization;  //!< SerializableAttribute, ISerializable

namespace Pelvitia.MyCloudBoard.Device.Desktop.Control
{
    [Serializable]
    public class MCNPortBaseException : Exception
    {
        public MCNPortBaseException()
            : base()
        { }

        public MCNPortBaseException(string message)
            : base(message)
        { }

        public MCNPortBaseException(string message, Exception inner)
            : base(message, inner)
        { }

        protected MCNPortBaseException(
            SerializationInfo info,
            StreamingContext context)
            : base(info, context)
        { }
    }
}
