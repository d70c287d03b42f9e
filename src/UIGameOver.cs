/*
 * Game-over panel that shows a random emoji and reveals the decline button after 2 seconds.
 * Continue requests a rewarded ad and resumes the run only if the reward is granted; otherwise it
 * restarts. Restart also raises the game-over interstitial counter and shows an interstitial.
 */
using System;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class UIGameOver : MonoBehaviour
{
	public GameObject goNoThanks;

	public Sprite[] sprEmoji;

	public Image imgEmoji;

	private MoPubAdaptor mopub;

	private void Start()
	{
		this.mopub = GameManager.instance.mopub;
		this.goNoThanks.SetActive(false);
		base.Invoke("ShowNoThanks", 2f);
		this.imgEmoji.sprite = this.sprEmoji[UnityEngine.Random.Range(0, this.sprEmoji.Length)];
	}

	private void ShowNoThanks()
	{
		this.goNoThanks.SetActive(true);
	}

	public void OnClickContinue()
	{
		GameManager.instance.ShowRewarded(9, this, "RewardCallback");
	}

	public void OnClickRestart()
	{
		GameManager.instance.RestartGame();
		GameManager.instance.gameOverInterstital++;
		GameManager.instance.ShowIntertitial();
	}

	public void RewardCallback(bool isRewarded)
	{
		if (isRewarded)
		{
			GameManager.instance.ContinueGame();
		}
		else
		{
			GameManager.instance.RestartGame();
		}
	}
}
