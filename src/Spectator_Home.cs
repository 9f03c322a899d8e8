/*
 * A spectator for the home scene. At Start each material gets a random hue between 0.5 and 1,
 * keeping its saturation and value. A "ground" or "Player" trigger hit swaps the body for detached
 * demolition pieces, plays GM_Home's death sound and pushes the pieces down at random.
 */
using UnityEngine;

public class Spectator_Home : MonoBehaviour
{

    public GM_Home GM;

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
        Material[] mats = rd.materials;

        foreach (Material m in mats)
        {
            color = m.color;
            Color.RGBToHSV(color, out H, out S, out V);
            m.color = Color.HSVToRGB(Random.Range(0.5f, 1.0f), S, V);
        }
        rd.materials = mats;

    }

    private void OnTriggerEnter(Collider _col)
    {
        if (_col.tag == "ground" || _col.tag == "Player")
        {
            // Disabling the collider keeps later trigger hits from repeating the demolition.
            col.enabled = false;
            body.SetActive(false);

            demolition.transform.parent = null;
            demolition.SetActive(true);

            GM.death.Play();

            foreach (var rb in rbs)
            {
                rb.AddForce(new Vector3(Random.Range(-1f, 1f), Random.Range(-1.0f, -0.1f), Random.Range(-1f, 1f)), ForceMode.Impulse);
            }
        }
    }

}
