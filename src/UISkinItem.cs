/*
 * One tile of the skin store. Build places the tile in a 3x3 grid by id, shows its price or
 * "Default", sets its lock and selected state, and wires its button to Unlock. Update keeps the
 * selected marker in step with GameManager.skin, so choosing another tile clears this one.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class UISkinItem : MonoBehaviour
{
	public TextMeshProUGUI lblCost;

	public GameObject goSelected;

	public GameObject goLocked;

	public Image imgSkin;

	public GameObject goStar;

	public Sprite[] sprSkins;

	public Button btnSelect;

	public RectTransform recTransform;

	/// <summary>
	/// Nine tile slots, row by row, spaced 205 units across and 235 down, indexed by skin id.
	/// </summary>
	private readonly Vector3[] pos = new Vector3[]
	{
		new Vector3(-205f, 235f, 0f),
		new Vector3(0f, 235f, 0f),
		new Vector3(205f, 235f, 0f),
		new Vector3(-205f, 0f, 0f),
		new Vector3(0f, 0f, 0f),
		new Vector3(205f, 0f, 0f),
		new Vector3(-205f, -235f, 0f),
		new Vector3(0f, -235f, 0f),
		new Vector3(205f, -235f, 0f)
	};

	/// <summary>
	/// Price per skin id. The -1 marks the default skin, id 8, which SetSkin draws with the plain
	/// material.
	/// </summary>
	private readonly int[] costs = new int[]
	{
		500,
		500,
		500,
		1000,
		1000,
		1000,
		1500,
		1500,
		-1
	};

	private int id;

	private int cost;

	private bool selected;

	private void Update()
	{
		if (this.selected && GameManager.instance.skin != this.id)
		{
			this.goSelected.SetActive(false);
			this.selected = false;
		}
		if (!this.selected && GameManager.instance.skin == this.id)
		{
			this.goSelected.SetActive(true);
			this.selected = true;
		}
	}

	public void Build(int id)
	{
		this.id = id;
		this.cost = this.costs[id];
		this.recTransform.localPosition = this.pos[id];
		this.imgSkin.sprite = this.sprSkins[id];
		if (this.cost == -1)
		{
			this.lblCost.text = "Default";
			this.goStar.SetActive(false);
		}
		else
		{
			this.lblCost.text = this.cost.ToString();
			this.goStar.SetActive(true);
		}
		if (GameManager.instance.skin == id)
		{
			this.goSelected.SetActive(true);
			this.selected = true;
		}
		else
		{
			this.goSelected.SetActive(false);
		}
		if (!GameManager.instance.skins[id])
		{
			this.goLocked.SetActive(true);
		}
		else
		{
			this.goLocked.SetActive(false);
		}
		this.btnSelect.onClick.AddListener(new UnityEngine.Events.UnityAction(this.Unlock));
	}

	/// <summary>
	/// An owned skin is just equipped. Otherwise, with enough score, the cost is subtracted by
	/// passing its negative to SetScore, and the skin is marked owned and equipped. With too little
	/// score nothing happens.
	/// </summary>
	private void Unlock()
	{
		if (GameManager.instance.skins[this.id])
		{
			GameManager.instance.skin = this.id;
			GameManager.instance.picker.SetSkin(this.id);
			return;
		}
		if (GameManager.instance.score >= this.cost)
		{
			GameManager.instance.SetScore(-this.cost);
			GameManager.instance.skin = this.id;
			GameManager.instance.skins[this.id] = true;
			GameManager.instance.picker.SetSkin(this.id);
			this.goLocked.SetActive(false);
		}
	}
}
