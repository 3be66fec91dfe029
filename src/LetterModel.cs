using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One of the 14 letter tiles. item is the tile the player clicks; lockedItem is shown instead once the
/// letter is placed in the answer or taken away by a hint.
/// </summary>
public class LetterModel : MonoBehaviour {
	public string letter;
	public int letterPos;
	public GameObject item;
	public GameObject lockedItem;

	// The letter is set after Instantiate, so the tile shows it here, before its first frame.
	void Start () {
		item.GetComponentInChildren<Text> (true).text = letter;
	}
}
