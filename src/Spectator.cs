/*
 * A spectator figure. At Start it gives each of its materials a random hue, then may shift itself
 * 10 units back and turn around, depending on a coin flip, index and GM.poolIndex. When a "ground"
 * or "Player" collider enters its trigger, it swaps its body for detached demolition pieces, plays
 * GM's death sound and knocks the pieces downward.
 */
using UnityEngine;

public class Spectator : MonoBehaviour
{

    public GM GM;

    public Collider col;
    public GameObject body;
    public GameObject demolition;
    public Rigidbody[] rbs;
    public Renderer rd;
    public int index;

    private Color color;
    private float H;
    private float S;
    private float V;

    // Start is called before the first frame update
    void Start()
    {
        // Renderer.materials yields this renderer's own material instances, so the recolor leaves
        // other spectators untouched. The edited array is assigned back after the loop.
        Material[] mats = rd.materials;

        foreach (Material m in mats)
        {
            color = m.color;
            Color.RGBToHSV(color, out H, out S, out V);
            // Saturation and value are kept and only the hue is replaced, with a random value
            // between 0.5 and 1.
            m.color = Color.HSVToRGB(Random.Range(0.5f, 1.0f), S, V);
        }
        rd.materials = mats;

        // change position
        if (Random.value > 0.5f)
        {

            if(index == 1)
            {
                transform.position -= new Vector3(0f, 0f, 10f);
            }
            else
            {
                // Pool indices 4 to 7 move the spectator along z instead of x, and the return
                // skips the 180-degree turn below.
                if (GM.poolIndex == 4 || GM.poolIndex == 5 || GM.poolIndex == 6 || GM.poolIndex == 7)
                {
                    transform.position -= new Vector3(0f, 0f, 10f);
                    return;
                }
                else
                {
                    transform.position -= new Vector3(10f, 0f, 0f);
                }

            }

            transform.Rotate(Vector3.up * 180);

        }
        else
        {
            if (index == 2)
            {
                if (GM.poolIndex == 4 || GM.poolIndex == 5 || GM.poolIndex == 6 || GM.poolIndex == 7)
                {
                    transform.position -= new Vector3(0f, 0f, 10f);

                }
            }
        }

        

    }

    private void OnTriggerEnter(Collider _col)
    {
        if(_col.tag == "ground" || _col.tag == "Player")
        {
            // Disabling the collider keeps later contacts from running this again.
            col.enabled = false;
            body.SetActive(false);

            demolition.transform.parent = null;
            demolition.SetActive(true);

            GM.death.Play();

            foreach (var rb in rbs)
            {
                // The impulse y component lies in [-1, -0.1], so every piece is pushed downward,
                // with random sideways drift.
                rb.AddForce(new Vector3(Random.Range(-1f, 1f), Random.Range(-1.0f, -0.1f), Random.Range(-1f, 1f)), ForceMode.Impulse);
            }
        }
    }

}
