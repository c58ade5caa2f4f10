/*
 * Warning dialog with header, info text and an OK button whose label can be changed; clicking OK
 * calls the caller-assigned onOKButton, and nothing happens if it is null.
 */
using UnityEngine;
using UnityEngine.UI;

public class WarningMenu : MonoBehaviour, MenuController.MenuInterface
{

	public Button OKButton;
	public Text OKButtonText;
	public Text infoText;
	public Text headerText;

	public void editor_start ()
	{
		OKButton = transform.FindChild ("OKButton").GetComponent<Button> ();
		// The label is the Text child nested under the OK button.
		OKButtonText = transform.FindChild ("OKButton/Text").GetComponent<Text> ();
		infoText = transform.FindChild ("infoText").GetComponent<Text> ();
		headerText = transform.FindChild ("headerText").GetComponent<Text> ();
	}

	public void updateValues (GameObject backMenu)
	{
	}

	public delegate void VoidFunction ();

	/// <summary>
	/// Read when the button is clicked, so callers can set it after Start has wired the listener.
	/// </summary>
	public VoidFunction onOKButton;

	void Start ()
	{
		OKButton.onClick.AddListener (() => {

			if (onOKButton != null) {
				onOKButton.Invoke ();
			}
		});
	}
}
