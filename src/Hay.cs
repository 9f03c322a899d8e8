/*
 * On Start, scatters its object with an optional scale of 0.5 to 1, an x and z shift of up to 2
 * units, and a yaw within 90 degrees.
 */
using UnityEngine;

public class Hay : MonoBehaviour
{
    public bool randomScale;

    void Start()
    {
        if (randomScale)
        {
            transform.localScale = Vector3.one * Random.Range(0.5f, 1f);
        }
        transform.position += new Vector3(Random.Range(-2.0f, 2.0f), 0f, Random.Range(-2.0f, 2.0f));
        transform.Rotate(0f, Random.Range(-90f, 90f), 0f);
    }
}
