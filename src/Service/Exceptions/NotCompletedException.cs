/*
 * Exception that only passes its message to the base Exception.
 */
using System;

namespace Assets.Scripts.Service.Exceptions
{
    public class NotCompletedException : Exception
    {
        public NotCompletedException(string message)
            : base(message)
        {
        }
    }
}
