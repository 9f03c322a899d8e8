/*
 * Each frame moves this object to one unit less in z than the Player-tagged object, keeping its
 * own x and y.
 */
using UnityEngine;

public class PoolDepth : MonoBehaviour
{
    public float zMin, zMax;

    Transform diver;

    private void Start()
    {
        diver = GameObject.FindGameObjectWithTag("Player").transform;
    }

    private void Update()
    {
        transform.position = new Vector3(transform.position.x, transform.position.y, diver.position.z - 1);
    }
}
