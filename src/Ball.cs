/*
 * Sets up and drives one ball: SetBall chooses its mesh, material and single active collider from
 * Type, and its flags decide whether it hangs asleep, is pushed toward negative z, or bursts on
 * contact. Awake applies the inspector values through SetBall, Start caches the picker transform,
 * and Update wakes a sleeping ball once the picker comes near along z. Collisions lead to Explode,
 * which spawns ten balls from GameManager's prefab, or to a delayed shatter after touching the
 * Door. InPicker and OutPicker swap the physic material on every collider, and Kick uses OutPicker
 * before throwing the ball.
 */
using UnityEngine;
using TMPro;

public class Ball : MonoBehaviour
{
    public Type type;
    /// <summary>
    /// One-based index into txtEmoji, used only when type is Emoji; 1 selects txtEmoji[0].
    /// </summary>
    public int emoji = 1;
    public bool sleep;
    public bool explode;
    public bool attack;
    /// <summary>
    /// Cleared by InPicker; nothing here sets it back to true.
    /// </summary>
    public bool magnetizable = true;

    public Mesh[] mshBall;
    public Material[] mtrBall;
    public PhysicMaterial mtrPhysic;
    public PhysicMaterial mtrPhysic2;

    public GameObject goShattered;
    public Texture[] txtEmoji;

    public BoxCollider cllBox;
    public SphereCollider cllSphere;
    public CapsuleCollider cllCapsule;
    public MeshCollider cllMesh;
    public BoxCollider cllTruck;

    public Rigidbody rigidbody;
    public Renderer renderer;
    public MeshFilter meshFilter;
    public AudioSource asBall;

    /// <summary>
    /// Cached in Start and read by Update for the wake-up distance.
    /// </summary>
    private Transform picker;

    /// <summary>
    /// Separate from the sleep setting: sleep says the ball should start asleep, while isSleep says
    /// it is asleep right now, so Wake can end it while sleep stays true.
    /// </summary>
    private bool isSleep;
    /// <summary>
    /// Makes Explode run at most once even if several collisions arrive before the delayed Destroy.
    /// </summary>
    private bool isExploded;

    private bool isPlayedPickerSound;

    private void Awake()
    {
        SetBall(type, sleep, explode, attack, emoji);
    }
    private void Start()
    {
        // Start resets these flags, so the Sleep call made by SetBall in Awake is lost here and
        // Sleep must run again below.
        isSleep = false;
        isExploded = false;
        isPlayedPickerSound = false;

        picker = GameManager.instance.picker.gameObject.transform;
        
        if (sleep)
            Sleep();
    }

    private void Update()
    {
        if (sleep&&isSleep)
        {
            // Only z is compared, so the ball wakes by how far ahead of the picker it is along the
            // track, whatever its side offset or height.
            Vector3 p1 = new Vector3(0, 0, picker.position.z);
            Vector3 p2 = new Vector3(0, 0, transform.position.z);

            if (Vector3.Distance(p1, p2) < Global.ballWakeUpDistance)
                Wake();
        }
    }

    private void OnCollisionEnter(Collision other)
    {
        // A ball set to explode returns early on any collision that isn't a trigger, which also
        // skips the Door and Picker sound checks below.
        if(explode && isExploded == false)
        {
            // Compares tags here but object names below, so the Door and Picker checks depend on
            // GameObject names, not tags.
            if (attack&&other.gameObject.tag!="Picker")
            {
                return;
            }
            else if(!attack&&other.gameObject.tag!="Road"&&other.gameObject.tag!= "Picker")
            {
                return;
            }
            isExploded = true;
            Explode();
        }

        if (other.gameObject.name == "Door")
        {
            // ExplodeOnTray runs half a second later, leaving time for the ball to settle before
            // it shatters.
            Invoke("ExplodeOnTray", 0.5f);
            GameManager.instance.PlayBallSound(GameManager.HapticType.Select);
        }
        if(other.gameObject.name == "Picker"&&!isPlayedPickerSound)
        {
            isPlayedPickerSound = true;
            GameManager.instance.PlayBallSound(GameManager.HapticType.Select);
        }
    }

    /// <summary>
    /// Callers can reconfigure an existing ball; Explode uses this to turn each spawned copy into a
    /// plain ball of the given type.
    /// </summary>
    public void SetBall(Type type, bool sleep = false, bool explode = false, bool attack = false, int emoji = 1)
    {
        this.emoji = emoji;

        this.sleep = sleep;
        this.explode = explode;
        this.attack = attack;
        this.type = type;

        SetMesh();
        SetCollider();

        if (sleep)
            Sleep();
        // A sleeping attacker gets its push from Wake instead, once the picker comes near.
        if (attack && !sleep)
            Attack();
    }

    private void SetCollider()
    {
        // All five colliders are switched off first so exactly one matching the new type is left
        // enabled.
        cllBox.enabled = false;
        cllSphere.enabled = false;
        cllCapsule.enabled = false;
        cllMesh.enabled = false;
        cllTruck.enabled = false;
        switch (type)
        {
            case Type.Sphere:
            case Type.IcoSpehere:
            case Type.Duck:
            case Type.Emoji:
            case Type.Color:
                cllSphere.enabled = true;
                break;
            case Type.Cube:
                cllBox.enabled = true;
                break;
            case Type.Cylinder:
                // Height is shrunk by a fixed amount each time this runs, not set to a fixed
                // value.
                transform.localScale -= new Vector3(0, 0.07f, 0);
                cllMesh.enabled = true;
                // mshBall is indexed by the Type value, so its order must follow the enum (Sphere
                // at 0, Cone at 6).
                cllMesh.sharedMesh = mshBall[(int)type];
                break;
            case Type.Capsule:
            case Type.Heart:
                transform.localScale -= new Vector3(0, 0.03f, 0);
                cllCapsule.enabled = true;
                break;
            case Type.Pyramid:
            case Type.Cone:
                cllMesh.enabled = true;
                cllMesh.sharedMesh = mshBall[(int)type];
                break;
            case Type.Truck:
                cllTruck.enabled = true;
                break;
        }
    }

    private void SetMesh()
    {
        // Types with no case below keep whatever material the renderer already has.
        meshFilter.mesh = mshBall[(int)type];
        switch (type)
        {
            case Type.Emoji:
                renderer.material = mtrBall[0];
                // emoji is one-based, so emoji 3 reads txtEmoji[2].
                renderer.material.SetTexture("_MainTex", txtEmoji[emoji - 1]);
                transform.eulerAngles = new Vector3(-4f, 86f, 40f);
                break;
            case Type.Truck:
                renderer.material = mtrBall[1];
                break;
            case Type.Duck:
                renderer.material = mtrBall[2];
                break;
            case Type.Heart:
                // Integer Random.Range excludes the maximum, giving any of ballColors.
                renderer.material.color = Global.ballColors[Random.Range(0, Global.ballColors.Length)];
                break;
            case Type.Color:
                renderer.material = mtrBall[3];
                break;
            default:
                break;
        }
    }

    private void Sleep()
    {
        rigidbody.useGravity = false;
        isSleep = true;
        // Clearing velocity with gravity off leaves the ball hanging where it is until Wake.
        rigidbody.velocity = new Vector3(0, 0, 0);
    }

    private void Wake()
    {
        isSleep = false;
        if(attack==false)
        {
            // A small downward push plus spin so the ball starts falling and tumbling as gravity
            // comes back on.
            rigidbody.AddForce(new Vector3(0f, -0.3f, 0f), ForceMode.Impulse);
            rigidbody.AddTorque(new Vector3(0.5f, 0.5f, 0.5f), ForceMode.Impulse);
            rigidbody.useGravity = true;
        }
        else
        {
            Attack();
        }
    }

    private void Attack()
    {
        // A one-off impulse toward negative z; gravity is left as it was.
        rigidbody.AddForce(new Vector3(0, 0, -7), ForceMode.Impulse);
    }

    private void Explode()
    {
        GameManager.instance.PlayBallSound(GameManager.HapticType.Select);

        float a = 0.3f;

        // Each piece's scale is the prefab's scale times the per-type factor, taken component by
        // component; for a factor of (0.5, 1, 0.5) on a prefab of scale 1 the pieces are (0.5, 1,
        // 0.5).
        Vector3 scale = GameManager.instance.preBall.transform.localScale;
        Vector3 scl = Global.ballScaleFact[(int)type];
        scale.x *= scl.x;
        scale.y *= scl.y;
        scale.z *= scl.z;

        // A 3×3 grid of offsets 0.3 apart around the ball, followed by two more entries.
        Vector3[] points = {new Vector3(-a,0,0),new Vector3(0,0,0),new Vector3(a,0,0),
                            new Vector3(-a,0,-a),new Vector3(0,0,-a),new Vector3(a,0,-a),
                            new Vector3(-a,0,a),new Vector3(0,0,a),new Vector3(a,0,a),new Vector3(0,0,0),new Vector3(0,0,a+0.3f)};

        // Ten pieces are spawned, all placed at height 0.1 whatever the ball's own height.
        for (int i = 0; i < 10; i++)
        {
            Vector3 pos = transform.position + points[i];
            pos = new Vector3(pos.x, 0.1f, pos.z);

            GameObject go = Instantiate(GameManager.instance.preBall, pos, Quaternion.identity, transform.parent);
            go.transform.localScale = scale;
            Ball ball = go.GetComponent<Ball>();
            if (type != Type.Color)
            {
                ball.SetBall(type);
            }
            else
            {
                // Colour balls split into spheres, each tinted with a random entry of
                // Global.ballColors.
                ball.SetBall(Type.Sphere);
                go.GetComponent<Renderer>().material.color = Global.ballColors[Random.Range(0, Global.ballColors.Length)];
            }
            // Upward speed between 3.5 and 8.5 with little sideways drift, so the pieces fly up
            // like a fountain.
            ball.rigidbody.velocity = new Vector3(Random.Range(-0.1f, 0.1f), Random.Range(3.5f, 8.5f),Random.Range(-0.1f, 0.1f));
        }
        // The short delay keeps this ball alive briefly after its pieces are spawned.
        Destroy(gameObject, 0.05f);
    }

    private void ExplodeOnTray()
    {
        Instantiate(goShattered, transform.position, Quaternion.identity, transform.parent);
        // Destroy is deferred to the end of the frame, so transform.position below still gives
        // this ball's position.
        Destroy(gameObject);

        float radius = 0.2f;
        Vector3 pos = transform.position;
        Collider[] colliders = Physics.OverlapSphere(pos, radius);
        foreach (Collider nearbyObject in colliders)
        {
            Rigidbody rb = nearbyObject.GetComponent<Rigidbody>();
            if (rb != null)
            {
                // Every rigidbody within 0.2 gets an impulse of 6, with the upward modifier of 3
                // lifting it as well as pushing it outward.
                rb.AddExplosionForce(6f, pos, radius, 3f, ForceMode.Impulse);
            }
        }
    }

    public void Kick()
    {

        OutPicker();

        // Integer Random.Range excludes the maximum, so x is from -8 to 7 and z from 10 to 12; for
        // example x = -3, z = 11 sends the ball left and forward.
        float x = Random.Range(-8, 8);
        float z = Random.Range(10, 13);

        rigidbody.velocity = new Vector3(x, 0, z);
    }

    /// <summary>
    /// Gives all five colliders the second physic material, enabled or not, so a later type change
    /// keeps it.
    /// </summary>
    public void InPicker()
    {
        cllBox.material = mtrPhysic2;
        cllSphere.material = mtrPhysic2;
        cllCapsule.material = mtrPhysic2;
        cllMesh.material = mtrPhysic2;
        cllTruck.material = mtrPhysic2;

        magnetizable = false;
    }

    public void OutPicker()
    {
        cllBox.material = mtrPhysic;
        cllSphere.material = mtrPhysic;
        cllCapsule.material = mtrPhysic;
        cllMesh.material = mtrPhysic;
        cllTruck.material = mtrPhysic;
    }

    /// <summary>
    /// Random is -1 so Sphere starts at 0; these values index mshBall and Global.ballScaleFact.
    /// </summary>
    public enum Type
    {
        Random = -1,
        Sphere,
        Cube,
        Cylinder,
        Pyramid,
        Capsule,
        IcoSpehere,
        Cone,
        Truck,
        Duck,
        Heart,
        Emoji,
        Color
    }
}
