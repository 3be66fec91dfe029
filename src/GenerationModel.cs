using UnityEngine;

/// <summary>
/// One pack button: its id, its number of levels, and the holder shown while it is locked.
/// </summary>
public class GenerationModel : MonoBehaviour {
	public int generationId;
	public int limit;
	public GameObject lockedHolder;
}
