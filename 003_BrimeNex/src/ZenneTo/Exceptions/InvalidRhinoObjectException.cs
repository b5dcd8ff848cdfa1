/*
 * Defines an exception with the four standard Exception constructors: parameterless, with a
 * message, with a message and inner exception, and the protected serialization constructor, each
 * passing its arguments to the base class.
 */
using System;
using System.Runtime.Serialization;

namespace ZenneTo.Exceptions
{
    public class InvalidRhinoObjectException : Exception
    {
        public InvalidRhinoObjectException()
        {
        }

        public InvalidRhinoObjectException(string message) : base(message)
        {
        }

        public InvalidRhinoObjectException(string message, Exception innerException) : base(message, innerException)
        {
        }

        protected InvalidRhinoObjectException(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }
    }
}
