/*
 * Scrolls mat's main texture each frame by speed times Time.time on each axis, so a speed of 0.1
 * at 20 seconds gives an offset of 2.
 */
using UnityEngine;

public class Underwater : MonoBehaviour
{
    public Material mat;

    public float animSpeedX;
    public float animSpeedY;

    void Update()
    {
        Vector2 uvOffset = Vector2.zero;

        uvOffset.x = animSpeedX * Time.time;
        uvOffset.y = animSpeedY * Time.time;

        mat.SetTextureOffset("_MainTex", uvOffset);
    }
}
