/*
 * Counts the balls that hit the door once the picker arrives and decides whether the stage is
 * passed. Either the picker's trigger or the first ball starts the counting. CheckResult runs 3 s
 * after the picker enters or 1.2 s after the goal is met; the first call to run decides, and later
 * calls find isRunning cleared and do nothing. A pass plays the tray animation, and OnDoorOpened
 * then moves GameManager to its next stage; a miss calls GameManager.GameOver.
 */
using UnityEngine;
using TMPro;

public class Door : MonoBehaviour
{
    public TextMeshPro lblGoal;
    public TextMeshPro lblWarning;
    public GameObject lyrWarning;
    public GameObject prtCompleted;
    public GameObject lyrTray;
    public Renderer[] rndShoulders;
    public Transform trnBarrier1;
    public Transform trnBarrier2;
    public Animator anim;
    public BoxCollider cllDoor;
    public int stage;
    public bool noGoal;

    private int goal;
    private int collected;
    private bool isRunning;
    private bool isEnded;
    private bool isGoalReached;

    void Start()
    {
        this.anim.enabled = false;

        // Each door stage adds 10 to the level goal: a level goal of 20 gives 30 at stage 1 and 50
        // at stage 3.
        this.goal = GameManager.instance.goal + this.stage * 10;
        this.collected = 0;

        string txt = this.collected + "";
        if (!this.noGoal) txt = txt + " / " + this.goal;
        this.lblGoal.text = txt;
        this.lblWarning.text = Global.greeting[Random.Range(0, Global.greeting.Length)];
        this.prtCompleted.SetActive(false);
    }

    void Update()
    {
        if (this.isRunning)
        {
            string txt = this.collected + "";
            if (!this.noGoal) txt = txt + " / " + this.goal;
            // The label is assigned only when the text differs, not on every frame.
            if (this.lblGoal.text != txt) this.lblGoal.text = txt;

            // isGoalReached allows only one scheduled check from here, and that check can come
            // sooner than the picker's 3 s timer.
            if (!this.noGoal && this.collected >= this.goal && !this.isGoalReached)
            {
                Invoke("CheckResult", 1.2f);
                this.isGoalReached = true;
            }
        }
    }

    void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.tag == "Picker")
        {
            this.cllDoor.enabled = false;
            // isEnded keeps a later hit from restarting a door that has already been decided.
            if (!this.isRunning && !this.isEnded) this.isRunning = true;
            // The guard keeps one pending check, so if reaching the goal already scheduled one,
            // the 3 s timeout is not added.
            if (!IsInvoking("CheckResult")) Invoke("CheckResult", 3.0f);
        }
    }

    void OnCollisionEnter(Collision other)
    {
        if (other.gameObject.tag == "Ball")
        {
            if (!this.isRunning && !this.isEnded) this.isRunning = true;
            this.collected++;
            GameManager.instance.SetScore(1);
        }
    }

    void CheckResult()
    {
        if (this.isRunning)
        {
            this.isEnded = true;
            this.isRunning = false;

            // With noGoal set the door always passes; otherwise 29 of 30 fails.
            if (this.noGoal || this.collected >= this.goal) this.Completed();
            else GameManager.instance.GameOver();
        }
    }

    void Completed()
    {
        this.ChangeColor();

        this.anim.enabled = true;
        this.anim.SetTrigger("Tray");
    }

    void OnDoorOpened()
    {
        GameManager.instance.PlayHaptic(GameManager.HapticType.Impact);
        this.prtCompleted.SetActive(true);
        GameManager.instance.NextStage();
    }

    /// <summary>
    /// Sets the passed pose directly, without the animator. GameManager.ContinueGame calls this on
    /// the door the picker is restarted beyond.
    /// </summary>
    public void Close()
    {
        this.GetComponent<BoxCollider>().enabled = false;
        this.lyrTray.transform.localPosition = new Vector3(0, 0.190667698f, 3);
        this.ChangeColor();
        this.trnBarrier1.eulerAngles = new Vector3(150, -90, -90);
        this.trnBarrier2.eulerAngles = new Vector3(30, -90, -90);
    }

    public void ChangeColor()
    {
        // Level 1 takes color 0 and the index wraps, so with 4 colors level 5 uses color 0 again.
        Color color = Global.roadColors[(GameManager.instance.level - 1) % Global.roadColors.Length];

        this.lyrTray.GetComponent<Renderer>().material.color = color;
        foreach (Renderer r in this.rndShoulders) r.material.color = color;
    }
}
