/*
 * Builds one level segment. Build pushes the GameManager's running z position forward by the
 * ocean's depth, tints the road, shoulder, city and ocean from Global's tables, and then fills the
 * trnBalls slots with stage prefabs loaded from Resources. Build stores the GameManager before
 * anything else, because the stage loaders it calls read game.level through that field. The public
 * methods afterwards clear, swap or trim what sits in those same slots.
 */
using UnityEngine;
using TMPro;

public class Level : MonoBehaviour
{
    public Material mtrRoad, mtrShoulder, mtrCity, mtrShattered, mtrOcean;
    public Renderer rndTunnel, rndNextRoad, rndNextShoulder1, rndNextShoulder2, rndOcean, rndPolyWater;
    public Transform[] trnBalls, trnDoors;
    public GameObject goConfetti, goOcean, goPolyWater;
    public Texture[] txtOcean;
    public bool isBonus = false;

    private GameManager game;

    public void Build(GameManager game)
    {
        this.game = game;
        this.game.zPos += rndOcean.bounds.size.z - 1.7f;

        // The mtr fields are Material assets, so changing their colour changes every renderer that
        // shares them. The rnd renderers get their own instance through .material instead.
        Color color = Global.roadColors[(game.level - 1) % Global.roadColors.Length];
        mtrRoad.color = color;
        mtrShattered.color = color;

        mtrShoulder.color = Global.shoulderColors[(game.level - 1) % Global.shoulderColors.Length];

        // Levels that are multiples of colorWorld skip this block, so city tint, poly water tint
        // and ocean texture are not set for them. Integer division already floors level /
        // colorWorld, so level 12 reads index 2 in all three tables.
        if (game.level % Global.colorWorld != 0)
        {
            mtrCity.color = Global.cityColors[Mathf.FloorToInt(game.level / Global.colorWorld) % Global.cityColors.Length];
            rndPolyWater.material.color = Global.oceanColors[Mathf.FloorToInt(game.level / Global.colorWorld) % Global.oceanColors.Length];
            mtrOcean.SetTexture("_MainTex", txtOcean[Mathf.FloorToInt(game.level / Global.colorWorld) % txtOcean.Length]);
        }

        color = Global.roadColors[(game.level) % Global.roadColors.Length];
        rndNextRoad.material.color = color;
        rndTunnel.material.color = color;

        color = Global.shoulderColors[(game.level) % Global.shoulderColors.Length];
        rndNextShoulder1.material.color = color;
        rndNextShoulder2.material.color = color;

        if (GameManager.instance.Lowpoly())
        {
            goOcean.SetActive(false);
            goPolyWater.SetActive(true);
        }
        if (isBonus)
        {
            AddBonusStages();
            GameManager.instance.picker.SetPowerUp(PowerUp.Type.Scale2x);
        }
        else AddStages();
    }

    /// <summary>
    /// For levels 1 to 50, loads the three prefabs named in that level's Global.stages row. Past
    /// level 50, it picks the first from 80–87 and the second from 90–97 (Random.Range's int upper
    /// bound is exclusive), and always uses 55 for the third. A prefab that fails to load leaves
    /// its slot empty. Each loaded prefab must have a child named "Road", since Find returns null
    /// otherwise and the SetActive call throws.
    /// </summary>
    private void AddStages()
    {
        int id = game.level - 1;
        GameObject goBall1 = null;
        GameObject goBall2 = null;
        GameObject goBall3 = null;
        if (id < 50)
        {
            goBall1 = Resources.Load<GameObject>("Stages/" + Global.stages[id, 0]);
            goBall2 = Resources.Load<GameObject>("Stages/" + Global.stages[id, 1]);
            goBall3 = Resources.Load<GameObject>("Stages/" + Global.stages[id, 2]);
        }
        else
        {
            goBall1 = Resources.Load<GameObject>("Stages/" + Random.Range(80, 88));
            goBall2 = Resources.Load<GameObject>("Stages/" + Random.Range(90, 98));
            goBall3 = Resources.Load<GameObject>("Stages/55");
        }
        if (goBall1 != null)
        {
            goBall1 = Instantiate(goBall1, trnBalls[0]);
            goBall1.transform.Find("Road").gameObject.SetActive(false);
        }
        if (goBall2 != null)
        {
            goBall2 = Instantiate(goBall2, trnBalls[1]);
            goBall2.transform.Find("Road").gameObject.SetActive(false);
        }
        if (goBall3 != null)
        {
            goBall3 = Instantiate(goBall3, trnBalls[2]);
            goBall3.transform.Find("Road").gameObject.SetActive(false);
        }
    }

    private void AddBonusStages()
    {
        int id = game.level - 1;
        GameObject goBonus = null;
        // Levels 1 to 50 read the 50-row table; later ones pick a random bonus stage.
        if (id < 50) goBonus = Resources.Load<GameObject>("Bonus/" + Global.stages[id, 0]);
        else goBonus = Resources.Load<GameObject>("Bonus/" + Random.Range(1, 11));

        if (goBonus != null)
        {
            goBonus = Instantiate(goBonus, trnBalls[0]);
            goBonus.transform.Find("Road").gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// stage is 1-based, so stage 1 clears trnBalls[0]. Each child is destroyed three seconds later
    /// rather than at once.
    /// </summary>
    public void RemoveBalls(int stage)
    {
        foreach (Transform tempBall in trnBalls[stage - 1])
        {
            Destroy(tempBall.gameObject, 3f);
        }
    }

    /// <summary>
    /// Clears slot 0 and places the emoji stage there only if the prefab loads; otherwise the
    /// current stage stays as it is.
    /// </summary>
    public void SetEmojiStage()
    {
        GameObject goBall = Resources.Load<GameObject>("Stages/emoji");
        if (goBall != null)
        {
            foreach (Transform tempBall in trnBalls[0])
            {
                Destroy(tempBall.gameObject);
            }
            goBall = Instantiate(goBall, trnBalls[0]);
            goBall.transform.Find("Road").gameObject.SetActive(false);
        }
    }

    public void RemovePowerUp()
    {
        // trnBalls[0] must have at least one child, or GetChild(0) throws. Only that first child
        // is searched for a PowerUp.
        Transform powerup = trnBalls[0].GetChild(0).Find("PowerUp");
        if (powerup != null)
        {
            // Deactivating first hides the object at once, since Destroy only takes effect after
            // the current frame's update.
            powerup.gameObject.SetActive(false);
            Destroy(powerup.gameObject);
        }
    }
}
