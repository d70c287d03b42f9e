/*
 * Gives every child of this object the same mesh, chosen at random from seven, and lifts the
 * children for two of the shapes.
 */
using UnityEngine;

public class City : MonoBehaviour
{
    public Mesh[] mshModel;
    public float speed = 1f;

    public enum CityType
    {
        Sphere = 0,
        Cube,
        Cylinder,
        Pyramid,
        Capsule,
        IcoSpehere,
        Cone
    }

    void Start()
    {
        // Integer Random.Range gives 0 to 6, one value per CityType entry.
        int r = Random.Range(0, 7);
        foreach (Transform child in transform)
        {
            child.gameObject.GetComponent<MeshFilter>().mesh = mshModel[r];
            // Values 3 and 6 are Pyramid and Cone in CityType; those children are raised by 3.8.
            if (r == 3 || r == 6)
                child.transform.position += new Vector3(0, 3.8f, 0);
        }
    }
}
