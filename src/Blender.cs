/*
 * Drives an animated drone: when the picker is playing and comes within Global.droneWakeUpDistance
 * along z, it passes its fly mode to the Animator once, and its body and propeller colours follow
 * the current level. The body spins around its y axis in every physics step.
 */
using UnityEngine;

public class Blender : MonoBehaviour
{
    public FlyMode flyMode;
    public Renderer rndPropeller, rndBody;
    public Animator animator;
    /// <summary>
    /// Makes sure the Animator is told the fly mode only once.
    /// </summary>
    private bool isRunning;

    public enum FlyMode
    {
        Random = -1,
        Sinus,
        Line,
        Z,
        Haci,
        Sinus2
    }

    private void Start()
    {
        if (flyMode == FlyMode.Random)
            flyMode = (FlyMode)Random.Range(0, 5);

        // level / colorWorld is integer division, so the colour changes every colorWorld levels and
        // wraps. For example, level 12 gives index 2.
        Color col = Global.droneColors[Mathf.FloorToInt(GameManager.instance.level / Global.colorWorld) % Global.droneColors.Length];
        rndBody.material.color = col;
        // The propeller uses the same level band as the body, indexed into its own palette.
        col = Global.propellerColors[Mathf.FloorToInt(GameManager.instance.level / Global.colorWorld) % Global.propellerColors.Length];
        rndPropeller.material.color = col;
    }

    private void Update()
    {
        if (!isRunning && GameManager.instance.picker.play)
        {
            Vector3 p1 = new Vector3(0, 0, GameManager.instance.picker.transform.position.z);
            Vector3 p2 = new Vector3(0, 0, transform.position.z);
            if (Vector3.Distance(p1, p2) < Global.droneWakeUpDistance)
            {
                isRunning = true;
                StartBlender();
            }
        }
    }

    private void FixedUpdate()
    {
        // Inside FixedUpdate, Time.deltaTime returns the fixed step, so this spins at 600 degrees
        // per second.
        transform.Rotate(0f, 600 * Time.deltaTime, 0f);
    }

    public void StartBlender()
    {
        // The Animator's FlyMode parameter gets the enum value, from 0 for Sinus to 4 for Sinus2.
        animator.SetInteger("FlyMode", (int)flyMode);
    }

    public void EndDrone()
    {
        Destroy(gameObject);
    }

    public void StopBall()
    {

    }

    public void StartBall()
    {

    }
}
