using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A long scrollable text; the text is shown through the Text on the same object.
/// </summary>
public class TextScroll : MonoBehaviour
{
	public string text {
		get{ return GetComponent<Text> ().text;}
		set{ GetComponent<Text> ().text = value;}
	}
}
