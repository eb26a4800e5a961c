using System;

namespace Core.Testing.Integration
{
    /// <summary>
    /// Marks a view whose events an integration test may dispatch; names the enum of those events.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    public class IntegrationTestableAttribute : Attribute
    {
        public IntegrationTestableAttribute(Type eventEnumType)
        {
            EventEnumType = eventEnumType;
        }

        public Type EventEnumType { get; private set; }
    }
}
