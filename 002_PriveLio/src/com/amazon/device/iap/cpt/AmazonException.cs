/*
 * Exception type for the Amazon IAP plugin namespace; each constructor, including the
 * serialization one, only forwards its arguments to ApplicationException.
 */
using System;
using System.Runtime.Serialization;


namespace com.amazon.device.iap.cpt {
    public class AmazonException : ApplicationException {
        public AmazonException() : base() { }

        public AmazonException(String message) : base(message) { }

        public AmazonException(String message, Exception inner) : base(message, inner) { }

        protected AmazonException(SerializationInfo info, StreamingContext context) : base(info, context) { }
    }
}
