/*
 * Wait panel with an info text and a cancel button; clicking cancel calls whatever onCancel the
 * caller assigned, and does nothing if none is set.
 */
using UnityEngine;
using UnityEngine.UI;

public class WaitMenu : MonoBehaviour, MenuController.MenuInterface
{
	public Button cancelButton;
	public Text infoText;

	public delegate void VoidFunction ();

	/// <summary>
	/// Read at click time, so it may be assigned or replaced while the panel is open.
	/// </summary>
	public VoidFunction onCancel;

	public void editor_start ()
	{
		cancelButton = transform.FindChild ("cancelButton").GetComponent<Button> ();
		infoText = transform.FindChild ("infoText").GetComponent<Text> ();
	}

	public void updateValues (GameObject backMenu)
	{
	}

	void Start ()
	{					
		cancelButton.onClick.AddListener (() => {

			if (onCancel != null) {
				onCancel ();
			}
		});
	}
}
