using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One answer slot. holdedLetter is the position of the tile that filled it.
/// </summary>
public class AnswerModel : MonoBehaviour {
	public int letterPos;
	public string text = string.Empty;
	public int holdedLetter;

	public void updateState () {
		gameObject.GetComponentInChildren<Text> (true).text = text;
	}
}
