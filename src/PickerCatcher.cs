/*
 * Passes ball collisions with the catcher on to Ball: InPicker when contact starts, OutPicker when
 * it ends.
 */
using UnityEngine;

public class PickerCatcher : MonoBehaviour {

	void OnCollisionEnter( Collision collision ) {
		if (collision.gameObject.tag == "Ball") {
			collision.gameObject.GetComponent<Ball>().InPicker();
		}
	}

	void OnCollisionExit( Collision collision ) {
		if (collision.gameObject.tag == "Ball") {
			collision.gameObject.GetComponent<Ball>().OutPicker();
		}
	}
}
