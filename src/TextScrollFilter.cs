using System;
using UnityEngine;

/// <summary>
/// Shows the lines of input() that contain the filter (all lines for an empty filter) in the
/// TextScroll on the same object, refreshed every frame while active.
/// </summary>
public class TextScrollFilter : MonoBehaviour
{
	public delegate string InputFunction ();

	public InputFunction input;

	private string filter = string.Empty;

	public void updateFilter (string filter, bool refreshNow)
	{
		this.filter = filter;
	}

	void Update ()
	{
		if (input == null) {
			return;
		}
		string[] lines = input ().Split ('\n');
		if (!string.IsNullOrEmpty (filter)) {
			lines = Array.FindAll (lines, line => line.Contains (filter));
		}
		GetComponent<TextScroll> ().text = string.Join ("\n", lines);
	}
}
