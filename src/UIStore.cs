/*
 * Store panel. On start it clears the skin layer and builds nine tiles for ids 0 to 8, and each
 * frame it refreshes the score label when a purchase changes the score. Closing returns to Home on
 * stage 1 and to the Start view otherwise.
 */
using System;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class UIStore : MonoBehaviour
{
	public GameObject preSkin;

	public GameObject lyrSkins;

	public TextMeshProUGUI lblScore;

	private int score;

	private void Start()
	{
		this.score = GameManager.instance.score;
		this.lblScore.text = this.score.ToString();
		foreach (Transform child in this.lyrSkins.transform)
		{
			UnityEngine.Object.Destroy(child.gameObject);
		}
		for (int i = 0; i < 9; i++)
		{
			UISkinItem item = UnityEngine.Object.Instantiate<GameObject>(this.preSkin, this.lyrSkins.transform).GetComponent<UISkinItem>();
			item.Build(i);
		}
	}

	private void Update()
	{
		if (this.score != GameManager.instance.score)
		{
			this.score = GameManager.instance.score;
			this.lblScore.text = this.score.ToString();
		}
	}

	public void OnClickClose()
	{
		if (GameManager.instance.stage == 1)
		{
			GameManager.instance.ui.ShowHome();
			return;
		}
		GameManager.instance.ui.ShowStart();
	}
}
