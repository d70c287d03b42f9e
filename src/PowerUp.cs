/*
 * A power-up pickup that rolls a type if left at Random and shows the matching sprite. Picker
 * reads its type on contact.
 */
using UnityEngine;

public class PowerUp : MonoBehaviour {

	public enum Type {
		Random = -1,
		Blade2x = 0,
		Blade = 1,
		Scale2x = 2,
		Arm = 3,
		Magnet = 4
	}

	public Type type = Type.Random;
	public Sprite[] powerup;

	void Start() {
		if (this.type == Type.Random) {
			bool[] unlocked = GameManager.instance.unlocked;

			// Range(0, 5) yields 0 to 4, and the roll repeats until the type is allowed. Below
			// level 50, Blade, Scale2x, Arm and Magnet each need their unlocked slot; Blade2x
			// always passes.
			do {
				this.type = (Type)Random.Range(0, 5);
			} while (!(GameManager.instance.level >= 50) && ((this.type == Type.Blade && !unlocked[1]) || (this.type == Type.Scale2x && !unlocked[6]) || (this.type == Type.Arm && !unlocked[4]) || (this.type == Type.Magnet && !unlocked[2])));
		}

		SpriteRenderer sprRnd = base.gameObject.GetComponentInChildren<SpriteRenderer>();
		if (sprRnd != null)
			sprRnd.sprite = this.powerup[(int)this.type];
	}
}
