/*
 * Pops a spawned blot into view: Start shrinks it to a quarter of its authored scale, then each
 * frame eases it back.
 */
using SYSAZA.UI;
using UnityEngine;

public class BlotControl : MonoBehaviour
{

    public Vector3 awakeSize;
    public Vector3 idleSize;

    public Vector3 currentSize;
    Transform my;
    private void Start()
    {
        my = transform;
        awakeSize = my.localScale;
        idleSize = awakeSize / 4;
        my.localScale = idleSize;
    }
    private void Update()
    {
        my.localScale = Vector3.Lerp(my.localScale, awakeSize, 0.05f);
    }
}
