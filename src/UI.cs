/*
 * Manages full-screen panels as children of this object, creating one prefab copy per panel and
 * finding it by name. The Game, Home and Start views share the game prefab and differ only in
 * which UIGame layers are shown. Store, unlock, game-over and level-complete also turn gameplay
 * input off.
 */
using UnityEngine;

public class UI : MonoBehaviour
{
	public GameObject preGame;

	public GameObject preGameOver;

	public GameObject preLevelComplete;

	public GameObject preUnlock;

	public GameObject preStore;

	public GameObject preBonus;

	public GameObject preAd;

	public void ShowGame()
	{
		GameManager.instance.SetPlayable(true);
		this.ShowGameUI(UIGame.Type.Game);
	}

	public void ShowHome()
	{
		GameManager.instance.SetPlayable(true);
		this.ShowGameUI(UIGame.Type.Home);
	}

	public void ShowStart()
	{
		GameManager.instance.SetPlayable(true);
		this.ShowGameUI(UIGame.Type.Start);
	}

	public void ShowBonus()
	{
		this.Show(this.preBonus);
	}

	public void ShowUnlock()
	{
		GameManager.instance.SetPlayable(false);
		this.Show(this.preUnlock);
	}

	public void ShowStore()
	{
		GameManager.instance.SetPlayable(false);
		this.Show(this.preStore);
	}

	public void ShowGamOver()
	{
		GameManager.instance.SetPlayable(false);
		this.Show(this.preGameOver);
	}

	public void ShowLevelComplete()
	{
		GameManager.instance.SetPlayable(false);
		this.Show(this.preLevelComplete);
	}

	private void ShowGameUI(UIGame.Type type)
	{
		GameObject screen = this.Show(this.preGame);
		screen.GetComponent<UIGame>().Show(type);
	}

	public GameObject ShowAd()
	{
		return this.Show(this.preAd);
	}

	public void HideAd()
	{
		Transform ad = base.transform.Find(this.preAd.name);
		if (ad != null)
		{
			Object.Destroy(ad.gameObject);
		}
	}

	/// <summary>
	/// Returns the existing copy if there is one. Otherwise every panel except the bonus and ad
	/// overlays clears the others first. The copy is renamed to the prefab's name so that Find and
	/// HideAd can locate it later. The banner is hidden in either case.
	/// </summary>
	private GameObject Show(GameObject ui)
	{
		GameManager.instance.HideBanner();
		Transform shown = base.transform.Find(ui.name);
		if (shown != null)
		{
			return shown.gameObject;
		}
		if (ui.name != "UI Bonus" && ui.name != "UI Ad")
		{
			this.HideAll();
		}
		GameObject obj = Object.Instantiate<GameObject>(ui);
		obj.name = ui.name;
		obj.transform.SetParent(base.transform);
		return obj;
	}

	public void HideAll()
	{
		foreach (Transform child in base.transform)
		{
			Object.Destroy(child.gameObject);
		}
	}
}
