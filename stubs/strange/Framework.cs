// Stand-in for StrangeIoC's framework pieces the game names: the [Inject], [PostConstruct] and [Deconstruct]
// attributes (global namespace, as in StrangeIoC) and the IBinder base interface.
using System;

/// <summary>Marks a property the injector sets (public or not).</summary>
[AttributeUsage(AttributeTargets.Property, AllowMultiple = false, Inherited = true)]
public class Inject : Attribute
{
    public Inject() { }

    public Inject(object n) { name = n; }

    /// <summary>Binding name (an enum value or a ContextKeys key); null for the unnamed binding.</summary>
    public object name { get; set; }
}

/// <summary>Marks a method called once all [Inject] properties are set.</summary>
[AttributeUsage(AttributeTargets.Method, AllowMultiple = false, Inherited = true)]
public class PostConstruct : Attribute
{
}

/// <summary>Marks a method called when the instance is uninjected (its singleton unbound or its context removed).</summary>
[AttributeUsage(AttributeTargets.Method, AllowMultiple = false, Inherited = true)]
public class Deconstruct : Attribute
{
}

namespace strange.framework.api
{
    public interface IBinder
    {
        void Unbind(object key);
    }
}
