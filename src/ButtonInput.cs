/*
 * Turns a UI press into a value that ramps between 0 and 1 at sensitivity per second while held,
 * and back down when released.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class ButtonInput : MonoBehaviour, IPointerDownHandler, IPointerUpHandler {
	public float input;
	public float sensitivity = 3;

	public bool pressing { get; private set; }

	public void OnPointerDown(PointerEventData eventData) {
        this.pressing = true;
    }

    public void OnPointerUp(PointerEventData eventData) {
    	this.pressing = false;
    }

    public void reset() {
    	input = 0;
    	pressing = false;
    }

	void Update () {
		if (pressing) {
			input += Time.deltaTime * sensitivity;
		} else {
			input -= Time.deltaTime * sensitivity;
		}

		// With sensitivity 3, full input takes about a third of a second.
		input = Mathf.Clamp (input, 0, 1);
	}
}
