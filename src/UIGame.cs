/*
 * Controls the in-game HUD. Show picks which layers (logo, hint hand, buttons, stage bar) are
 * visible for Home, Game or Start. The buttons toggle haptics and low-poly water and run level
 * controls that work only in debug. While the stage bar is visible, Update copies level, score and
 * stage from GameManager into the labels, rewriting each one only when its cached value differs.
 */
using System;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class UIGame : MonoBehaviour
{
	public GameObject lyrStageBar;

	public GameObject lyrButtons;

	public GameObject lyrLogo;

	public GameObject lyrHand;

	public GameObject lyrReset;

	public TextMeshProUGUI lblLevel;

	public TextMeshProUGUI lblNextLevel;

	public TextMeshProUGUI lblScore;

	public Image btnHaptic;

	public Image btnLowPoly;

	public Sprite sprStageWhite;

	public Sprite sprStageOrange;

	public Image[] imgStage;

	private readonly Color[] opacity = new Color[]
	{
		new Color(1f, 1f, 1f, 0.5f),
		new Color(1f, 1f, 1f, 1f)
	};

	private int level;

	private int score;

	private int stage;

	private void Awake()
	{
		// -1 never matches a real value, so the first Update fills every label.
		this.level = -1;
		this.score = -1;
		this.stage = -1;
		this.lyrReset.SetActive(Global.debug);
	}

	private void Update()
	{
		if (this.lyrStageBar.activeSelf)
		{
			this.SetLabel();
		}
	}

	public void Show(UIGame.Type type)
	{
		switch (type)
		{
		case UIGame.Type.Home:
			this.lyrLogo.SetActive(true);
			this.lyrHand.SetActive(true);
			this.lyrButtons.SetActive(true);
			this.lyrStageBar.SetActive(false);
			break;
		case UIGame.Type.Game:
			this.lyrLogo.SetActive(false);
			this.lyrHand.SetActive(false);
			this.lyrButtons.SetActive(false);
			this.lyrStageBar.SetActive(true);
			break;
		case UIGame.Type.Start:
			this.lyrLogo.SetActive(false);
			this.lyrHand.SetActive(true);
			this.lyrButtons.SetActive(true);
			this.lyrStageBar.SetActive(true);
			break;
		}

		// Full opacity marks a setting that is on, half opacity one that is off. The low-poly
		// button appears only once unlocked slot 5 is set.
		this.btnHaptic.color = this.opacity[GameManager.instance.Haptic() ? 1 : 0];
		if (GameManager.instance.unlocked[5])
		{
			this.btnLowPoly.gameObject.SetActive(true);
			this.btnLowPoly.color = this.opacity[GameManager.instance.Lowpoly() ? 1 : 0];
		}
		else
		{
			this.btnLowPoly.gameObject.SetActive(false);
		}
	}

	private void SetLabel()
	{
		if (this.level != GameManager.instance.level)
		{
			this.level = GameManager.instance.level;
			this.lblLevel.text = this.level.ToString();
			this.lblNextLevel.text = (this.level + 1).ToString();
		}
		if (this.score != GameManager.instance.score)
		{
			this.score = GameManager.instance.score;
			this.lblScore.text = this.score.ToString();
		}
		if (this.stage != GameManager.instance.stage)
		{
			this.stage = GameManager.instance.stage;
			// A bonus level past stage 1 is shown as stage 4, which fills all three pips.
			if (GameManager.instance.currentLevel.isBonus && this.stage > 1)
			{
				this.stage = 4;
			}

			// Pips below stage - 1 turn orange and the rest turn white. For example, stage 3 gives
			// pips 0 and 1 orange and pip 2 white.
			int pip = 0;
			for (; pip < this.stage - 1; pip++)
			{
				this.imgStage[pip].sprite = this.sprStageOrange;
			}
			for (; pip < 3; pip++)
			{
				this.imgStage[pip].sprite = this.sprStageWhite;
			}
		}
	}

	public void OnClickHaptic()
	{
		// The colour is taken from the state before the flip, so it shows the setting after the
		// toggle. OnClickOcean works the same way and also swaps the level's water objects.
		this.btnHaptic.color = this.opacity[GameManager.instance.Haptic() ? 0 : 1];
		GameManager.instance.Haptic(!GameManager.instance.Haptic());
	}

	public void OnClickStore()
	{
		GameManager.instance.ui.ShowStore();
	}

	public void OnClickReset()
	{
		if (Global.debug)
		{
			GameManager.instance.Reset();
		}
	}

	public void OnClickNextLevel()
	{
		if (Global.debug)
		{
			GameManager.instance.SkipLevel(true);
		}
	}

	public void OnClickPrevLevel()
	{
		if (Global.debug)
		{
			GameManager.instance.SkipLevel(false);
		}
	}

	public void OnClickOcean()
	{
		Level currentLevel = GameManager.instance.currentLevel;
		if (!GameManager.instance.Lowpoly())
		{
			currentLevel.goOcean.SetActive(false);
			currentLevel.goPolyWater.SetActive(true);
		}
		else
		{
			currentLevel.goOcean.SetActive(true);
			currentLevel.goPolyWater.SetActive(false);
		}
		this.btnLowPoly.color = this.opacity[GameManager.instance.Lowpoly() ? 0 : 1];
		GameManager.instance.Lowpoly(!GameManager.instance.Lowpoly());
	}

	public enum Type
	{
		Home,
		Game,
		Start
	}
}
