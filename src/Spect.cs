/*
 * Randomises a spectator figure at start. It may be destroyed, with about a 10% chance. The figure
 * is shifted along axis in either direction, gets one random material on all its renderers, and
 * waves both hands in an endless yoyo. Each wave lasts 0.5 to 1.5 s, after a start delay of up to
 * 1 s.
 */
using UnityEngine;
using DG.Tweening;

public class Spect : MonoBehaviour
{
    public Transform handL, handR;
    public Renderer[] rds;
    public Material[] mats;
    public Vector3 axis;

    void Start()
    {
        if (Random.value > 0.9f)
        {
            Destroy(gameObject);
        }
        // The shift lies between -1 and 1 times axis; for example, an axis of (1,0,0), a value of
        // 0.4 and a negative sign give -0.4 in x.
        transform.localPosition += axis * Random.value * ((Random.value > 0.5f) ? 1 : -1);

        Material mat = mats[Random.Range(0, mats.Length)];
        foreach (Renderer rd in rds)
        {
            rd.material = mat;
        }

        float sec = Random.Range(.5f, 1.5f);
        float delay = Random.Range(0f, 1f);

        handL.DOLocalRotate(new Vector3(0, 0, 80), sec).SetLoops(-1, LoopType.Yoyo)
            .SetDelay(delay);
        handR.DOLocalRotate(new Vector3(0, 180, 80), sec).SetLoops(-1, LoopType.Yoyo)
            .SetDelay(delay);
    }
}
