/*
 * Exception that only passes its message and inner exception to Exception.
 */
using System;

namespace SVJManazer.Data
{
    public class FractionException : Exception
    {
        public FractionException(string Message, Exception InnerException) : base(Message, InnerException)
        {
        }
    }
}
