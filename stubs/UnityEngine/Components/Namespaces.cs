// Stands in for the engine's UnityEngine.Events and UnityEngine.UI namespaces, which the game's scripts import without using a type of them.
namespace UnityEngine.Events
{
    public delegate void UnityAction();
}

namespace UnityEngine.UI
{
    public abstract partial class Graphic : Behaviour { }
}
