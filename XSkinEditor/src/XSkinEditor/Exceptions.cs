/*
 * Two exception types for skin application and skin object collection errors. Each offers the
 * usual three constructors, which pass straight to Exception and add no members, so callers can
 * tell them apart only by type.
 */
using System;

namespace XSkinEditor
{
    public class SkinApplicationException : Exception
    {
        public SkinApplicationException() : base() { }
        public SkinApplicationException(string message) : base(message) { }
        public SkinApplicationException(string message, Exception innerException) : base(message, innerException) { }   
    }
    public class InvalidSkinObjectCollectionException : Exception
    {
        public InvalidSkinObjectCollectionException() : base() { }
        public InvalidSkinObjectCollectionException(string message) : base(message) { }
        public InvalidSkinObjectCollectionException(string message, Exception innerException)
            : base(message, innerException) { }   
    }
}
