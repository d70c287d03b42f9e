/*
 * A drone that wakes when the picker comes within Global.droneWakeUpDistance along z. On waking it
 * hands its flight pattern to the animator, and it drops balls of one type and size at a fixed
 * interval. Nothing in this class calls StartBall, StopBall or EndDrone; between StartBall and
 * StopBall, ThrowBall repeats and spawns at most totalBall balls under the drone's parent. Colors
 * are picked per band of levels in Start.
 */
using UnityEngine;

public class Drone : MonoBehaviour
{
    public enum BallSize { Normal = 1, Big, Random};
    public enum FlyMode { Random = -1, Sinus, Line , Z , Haci, Sinus2};

    public BallSize ballSize = BallSize.Normal;
    public FlyMode flyMode;
    public Ball.Type ballType;
    public bool explode;

    private readonly float droneY = 3.5f;
    private float throwTimer;

    public GameObject preBall;
    public Renderer rndPropeller;
    public Renderer rndBody;
    public Animator animator;

    private bool isRunning;
    private int ballCount;
    private int totalBall;

    void Start()
    {
        this.ballCount = 0;
        this.totalBall = 0;

        // Integer Random.Range excludes its upper bound, so 0-4 picks one of the five real modes
        // and never Random (-1).
        if (this.flyMode == FlyMode.Random) this.flyMode = (FlyMode)Random.Range(0, 5);
        if (this.ballType == Ball.Type.Random)
        {
            bool[] skins = GameManager.instance.unlocked;
            do
            {
                // The pick is rolled again while it is Emoji and slot 2 of the unlocked flags is
                // still false.
                this.ballType = (Ball.Type)Random.Range(0, 7);
            }
            while (this.ballType == Ball.Type.Emoji && (!skins[2]));
        }

        // Integer division changes the color every colorWorld levels: levels 0-4 use entry 0, 5-9
        // entry 1, wrapping around the array.
        Color color = Global.droneColors[(Mathf.FloorToInt(GameManager.instance.level / Global.colorWorld)) % Global.droneColors.Length];
        this.rndBody.material.color = color;

        color = Global.propellerColors[Mathf.FloorToInt(GameManager.instance.level / Global.colorWorld) % Global.propellerColors.Length];
        this.rndPropeller.material.color = color;
    }

    void Update()
    {
        if (!this.isRunning && GameManager.instance.picker.play)
        {
            // Only z is compared, so the wake-up distance is measured along the track.
            Vector3 pPos = new Vector3(0, 0, GameManager.instance.picker.transform.position.z);

            Vector3 pos = new Vector3(0, 0, this.transform.position.z); 
            if (Vector3.Distance(pPos, pos) < Global.droneWakeUpDistance)
            {
                this.isRunning = true;
                this.StartDrone();
            }
        }

        // The spin runs on every frame, before and after waking.
        this.transform.Rotate(0,700 * Time.deltaTime,0 );
    }

    public void StartDrone()
    {
        this.animator.SetInteger("FlyMode", (int)this.flyMode);
    }

    public void StartBall()
    {
        // Goal 20 at stage 2 gives 20 + 10 + 10 = 40 balls, the same number as the Door goal for
        // stage 2.
        this.totalBall = (GameManager.instance.goal + (GameManager.instance.stage - 1) * 10 + 10);

        // Normal throws spread the balls over 2.8 s, so 40 balls come 0.07 s apart; an exploding
        // drone waits ten times as long, here 0.7 s.
        if (!this.explode) this.throwTimer = 2.8f / totalBall;
        else this.throwTimer = 2.8f / (totalBall / 10.0f);
        InvokeRepeating("ThrowBall", 0, this.throwTimer);
    }

    void ThrowBall()
    {
        this.ballCount++;

        // ballCount keeps rising past totalBall; the repeating call goes on but spawns nothing
        // until StopBall cancels it.
        if (this.ballCount <= this.totalBall)
        {
            GameObject ball = Instantiate(this.preBall, this.transform.position, Quaternion.identity, this.transform.parent);
            Vector3 scale = ball.transform.localScale;

            // Normal keeps the prefab scale, Big sets 1 and Random a uniform 0.2-0.5; every size
            // is then multiplied per axis by the type's factor.
            if (this.ballSize == BallSize.Big)
            {
                scale = new Vector3(1, 1, 1);
             }
            else if (this.ballSize == BallSize.Random)
            {
                float random = Random.Range(0.2f, 0.5f);
                scale = new Vector3(random, random, random);
            }
            Vector3 sf = Global.ballScaleFact[(int)this.ballType];
            scale.x *= sf.x;
            scale.y *= sf.y;
            scale.z *= sf.z;
            // Larger balls start lower: a scale.x of 0.4 puts the ball at y 3.1.
            ball.transform.position = new Vector3(ball.transform.position.x, this.droneY - scale.x, ball.transform.position.z);

            ball.GetComponent<Ball>().SetBall(this.ballType, false, this.explode, false, 1);

            ball.transform.localScale = scale;
        }
    }

    public void StopBall()
    {
        CancelInvoke("ThrowBall");
    }

    public void EndDrone()
    {
        Destroy(this.gameObject);
    }
}
