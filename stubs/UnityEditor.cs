// Stand-in for the UnityEditor namespace, which an editor-only script names; nothing in it is called.
namespace UnityEditor {
}
