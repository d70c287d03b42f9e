/*
 * Level-complete panel that shows the finished level as level - 1 along with progress toward the
 * next gift. The gift element is hidden past level 50. Continue shows an interstitial and starts
 * the next level.
 */
using System;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class UILevelComplete : MonoBehaviour
{
	public TextMeshProUGUI lblGiftLevel;

	public TextMeshProUGUI lblLevel;

	public RectTransform rtBar;

	public GameObject goGift;

	public Animator anim;

	public Sprite[] sprEmoji;

	public Image imgEmoji;

	private MoPubAdaptor mopub;

	private void Start()
	{
		this.mopub = GameManager.instance.mopub;
		this.lblLevel.text = "LEVEL " + (GameManager.instance.level - 1);
		if (GameManager.instance.level > 50)
		{
			this.goGift.SetActive(false);
		}
		// Progress counts levels within the current block of Global.unlockLevel. A remainder of 0
		// means the block is complete, so the bar is full, the label reads N / N and the Gift
		// animation plays.
		int progress = (GameManager.instance.level - 1) % Global.unlockLevel;
		progress = ((progress == 0) ? Global.unlockLevel : progress);
		this.rtBar.localScale = new Vector3((float)progress / Global.unlockLevel, 1f, 1f);
		this.lblGiftLevel.text = progress + " / " + Global.unlockLevel;
		if (progress == Global.unlockLevel)
		{
			this.anim.SetTrigger("Gift");
		}
		this.imgEmoji.sprite = this.sprEmoji[UnityEngine.Random.Range(0, this.sprEmoji.Length)];
	}

	public void OnClickContinue()
	{
		GameManager.instance.ShowIntertitial();
		GameManager.instance.StartNextLevel();
	}
}
