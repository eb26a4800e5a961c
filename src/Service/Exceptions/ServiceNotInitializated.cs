/*
 * Exception that only passes its message to the base Exception.
 */
using System;

namespace Assets.Scripts.Service.Exceptions
{
    public class ServiceNotInitializated : Exception
    {
        public ServiceNotInitializated(string message)
            : base(message)
        {
        }
    }
}
