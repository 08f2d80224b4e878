// Stand-in for the Unity engine namespace. Six files import it, but nothing from it is used;
// this empty namespace lets the terminal build compile without the engine.
namespace UnityEngine {
}
