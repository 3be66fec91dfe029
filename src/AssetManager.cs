using UnityEngine;

/// <summary>
/// Loads the logos asset bundle from StreamingAssets. Until it is loaded, assetBundle is null and
/// GameManager keeps waiting for it.
/// </summary>
public class AssetManager : MonoBehaviour {
	public AssetBundle assetBundle;

	void Start () {
		assetBundle = AssetBundle.LoadFromFile (Application.streamingAssetsPath + "/logos");
	}
}
