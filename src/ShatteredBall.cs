using UnityEngine;

public class ShatteredBall : MonoBehaviour {

	// Use this for initialization
	void Start () {
		Destroy (gameObject, 2);
	}
}
