/*
 * Declares an empty class; only the Unity editor namespace is imported.
 */
using UnityEditor;

public class CreateAssetBundles {
}
