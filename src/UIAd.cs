/*
 * Ad overlay that clears its title after 2 seconds unless SetError runs first. SetError shows a
 * failure message and removes the overlay after 1 second.
 */
using TMPro;
using UnityEngine;

public class UIAd : MonoBehaviour
{
	public TextMeshProUGUI lblTitle;

	private void Start()
	{
		base.Invoke("SetSuccess", 2f);
	}

	private void SetSuccess()
	{
		this.lblTitle.text = "";
	}

	public void SetError()
	{
		base.CancelInvoke("SetSuccess");
		this.lblTitle.text = "AD FAILED TO LOAD! \n:(";
		Object.Destroy(base.gameObject, 1f);
	}
}
