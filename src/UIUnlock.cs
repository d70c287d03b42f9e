/*
 * Unlock panel that picks one of eight rewards and shows its title and image. The player can watch
 * a rewarded ad to claim it, or decline once the button appears after 2 seconds. Every path ends
 * in StartNextLevel. A granted reward sets unlocked[id - 1], which PowerUp and UIGame read to
 * allow power-ups and the low-poly button.
 */
using System;
using Facebook.Unity;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class UIUnlock : MonoBehaviour
{
	public TextMeshProUGUI lblTitle;

	public Image imgReward;

	public GameObject goNoThanks;

	public Sprite[] sprRewards;

	public Animator anim;

	private MoPubAdaptor mopub;

	private int unlockReward;

	private int maxReward;

	private void Start()
	{
		this.maxReward = 8;
		this.mopub = GameManager.instance.mopub;

		// Early milestones map straight to reward ids. Milestone 0 matches no case in SetReward,
		// so the title and image keep their defaults.
		int milestone = (GameManager.instance.level - 1) / Global.unlockLevel;
		if (milestone < 9)
		{
			this.SetReward(milestone);
		}
		else
		{
			// Later milestones cycle through the eight slots from unlockedPointer, skipping
			// claimed ones for at most 11 steps. The reward id is slot + 1, and the pointer then
			// moves past it. With pointer 10 and slot 2 unclaimed, reward 3 is offered and the
			// pointer becomes 11.
			bool[] unlocked = GameManager.instance.unlocked;
			int steps = 0;
			while (unlocked[GameManager.instance.unlockedPointer % this.maxReward])
			{
				GameManager.instance.unlockedPointer++;
				if (++steps > 10)
				{
					break;
				}
			}
			if (unlocked[GameManager.instance.unlockedPointer % this.maxReward])
			{
				GameManager.instance.StartNextLevel();
			}
			this.SetReward(GameManager.instance.unlockedPointer % this.maxReward + 1);
			GameManager.instance.unlockedPointer++;
		}
		this.goNoThanks.SetActive(false);
		base.Invoke("ShowNoThanks", 2f);
	}

	private void SetReward(int id)
	{
		this.unlockReward = id;
		// Each id shows sprite id - 1 and one of four shared titles.
		switch (id)
		{
		case 1:
			this.lblTitle.text = Global.rewardedTitle[0];
			this.imgReward.sprite = this.sprRewards[0];
			break;
		case 2:
			this.lblTitle.text = Global.rewardedTitle[1];
			this.imgReward.sprite = this.sprRewards[1];
			break;
		case 3:
			this.lblTitle.text = Global.rewardedTitle[1];
			this.imgReward.sprite = this.sprRewards[2];
			break;
		case 4:
			this.lblTitle.text = Global.rewardedTitle[2];
			this.imgReward.sprite = this.sprRewards[3];
			break;
		case 5:
			this.lblTitle.text = Global.rewardedTitle[1];
			this.imgReward.sprite = this.sprRewards[4];
			break;
		case 6:
			this.lblTitle.text = Global.rewardedTitle[3];
			this.imgReward.sprite = this.sprRewards[5];
			break;
		case 7:
			this.lblTitle.text = Global.rewardedTitle[1];
			this.imgReward.sprite = this.sprRewards[6];
			break;
		case 8:
			this.lblTitle.text = Global.rewardedTitle[0];
			this.imgReward.sprite = this.sprRewards[7];
			break;
		}
		this.imgReward.SetNativeSize();
	}

	private void ShowNoThanks()
	{
		this.goNoThanks.SetActive(true);
	}

	public void OnClickAd()
	{
		if (Application.isEditor)
		{
			this.RewardCallback(true);
			return;
		}
		int rewardID = -1;
		switch (this.unlockReward)
		{
		case 1:
		case 8:
			rewardID = 11;
			break;
		case 2:
		case 3:
		case 5:
		case 7:
			rewardID = 10;
			break;
		case 4:
			rewardID = 7;
			break;
		case 6:
			rewardID = 8;
			break;
		}
		// A logging failure is only reported, so the ad request below still runs.
		try
		{
			FB.LogAppEvent("fb_mobile_achievement_unlocked", null, new Dictionary<string, object> {
				{ "PowerUp", unlockReward}
			});
		}
		catch (Exception e)
		{
			Debug.LogError(e.Source);
		}

		GameManager.instance.ShowRewarded(rewardID, this, "RewardCallback");
	}

	public void OnClickThanks()
	{
		GameManager.instance.ShowIntertitial();
		GameManager.instance.StartNextLevel();
	}

	public void RewardCallback(bool isRewarded)
	{
		if (isRewarded)
		{
			// Rewards 1 and 8 grant and equip skins 6 and 7. Rewards 2, 3, 4, 5 and 7 are stored
			// as nextReward. Reward 6 switches the level to low-poly water.
			GameManager.instance.unlocked[this.unlockReward - 1] = true;
			switch (this.unlockReward)
			{
			case 1:
			case 8:
			{
				int skin = (this.unlockReward == 1) ? 6 : 7;
				GameManager.instance.skin = skin;
				GameManager.instance.skins[skin] = true;
				GameManager.instance.picker.SetSkin(skin);
				break;
			}
			case 2:
			case 3:
			case 4:
			case 5:
			case 7:
				GameManager.instance.nextReward = this.unlockReward;
				break;
			case 6:
			{
				Level currentLevel = GameManager.instance.currentLevel;
				currentLevel.goOcean.SetActive(false);
				currentLevel.goPolyWater.SetActive(true);
				GameManager.instance.Lowpoly(true);
				break;
			}
			}
		}
		GameManager.instance.StartNextLevel();
	}

	public void OnSunTrigger()
	{
		this.anim.SetTrigger("SunRotate");
	}
}
