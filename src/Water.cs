/*
 * Scrolls the main texture of rd's material each frame, with each axis offset equal to its speed
 * times Time.time.
 */
using UnityEngine;

public class Water : MonoBehaviour
{
    private Vector2 uvOffset = Vector2.zero;

    public Renderer rd;
    private Material mat;
    public float animSpeedX;
    public float animSpeedY;

    private Vector2 uvAnimationRate;

    void Start()
    {
        uvAnimationRate = new Vector2(0f, 1f);

    }

    // Update is called once per frame
    void Update()
    {
        Vector2 uvOffset = Vector2.zero;

        uvOffset.x = animSpeedX * Time.time;
        uvOffset.y = animSpeedY * Time.time;

        // sharedMaterial is the material asset itself, so every renderer using it scrolls
        // together.
        rd.sharedMaterial.SetTextureOffset("_MainTex", uvOffset);

    }
}
