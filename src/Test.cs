/*
 * On any trigger contact, replaces this object with the shattered prefab at the same position and
 * rotation.
 */
using UnityEngine;

public class Test : MonoBehaviour {

	public GameObject shattered;
	public GameObject cylinder;

	private void OnTriggerEnter(Collider other) {
		Instantiate(shattered, transform.position, transform.rotation);
		Destroy(gameObject);
	}

	private void OnCollisionEnter(Collision collision) {
	}
}
