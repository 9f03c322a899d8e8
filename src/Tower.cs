/*
 * Places the object at a height set by GM.subLevel: 6 gives y = -50, any other n above 1 gives
 * -5(n - 1) (so 3 gives -10), and anything else gives -1.
 */
using UnityEngine;

public class Tower : MonoBehaviour
{

    public GM GM;

    void Start()
    {
        float y = -1;

        if (GM.subLevel == 6)
        {
            y = -50f;
        }
        else if (GM.subLevel > 1)
        {
            y = -5f * (GM.subLevel - 1);
        }

        transform.position = new Vector3(transform.position.x, y, transform.position.z);
    }
}
