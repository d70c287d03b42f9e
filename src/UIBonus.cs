/*
 * Bonus overlay hooks that play its sound, or hide and destroy it.
 */
using UnityEngine;

public class UIBonus : MonoBehaviour
{
	public AudioSource sound;

	public void OnRemove()
	{
		base.gameObject.SetActive(false);
		Object.Destroy(base.gameObject);
	}

	public void OnPlaySound()
	{
		this.sound.Play();
	}
}
