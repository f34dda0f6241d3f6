// Stand-in for the plug-ins Odin Inspector, UniFlux, ObservableEvent and Particle Playground: the code only names their namespaces in `using`.
namespace Sirenix.OdinInspector
{
    // C# needs a type in a namespace for `using` to find it.
    internal class Placeholder { }
}

namespace Kingdox.UniFlux
{
    // C# needs a type in a namespace for `using` to find it.
    internal class Placeholder { }
}

namespace RalleTix.ObservableEvent
{
    // C# needs a type in a namespace for `using` to find it.
    internal class Placeholder { }
}

namespace ParticlePlayground
{
    // C# needs a type in a namespace for `using` to find it.
    internal class Placeholder { }
}
