// Stand-in for Unity: namespaces the game names in a using without calling anything in them.
namespace UnityEngine.Assertions { }

namespace UnityEngine.Scripting { }
