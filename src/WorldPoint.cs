/*
 * DestroyPoint turns the point into debris: it spawns an explosion, disables collision, swaps the
 * sprite, then detaches and falls.
 */
using UnityEngine;

public class WorldPoint : MonoBehaviour
{
    public void DestroyPoint()
    {
        GameObject instantiateObject = Instantiate(prefabExplosion, transform);

        instantiateObject.transform.localPosition = Vector3.zero;
        colliderX.enabled = false;
        spriteRenderer.sprite = spriteDestroy;
        // The added Rigidbody2D lets physics pull the detached object away until its destruction
        // two seconds later.
        gameObject.AddComponent<Rigidbody2D>();
        transform.SetParent(null);
        Destroy(gameObject, 2);
    }    

    public SpriteRenderer spriteRenderer;
    public Sprite spriteDestroy;
    public GameObject prefabExplosion;

    public BoxCollider2D colliderX;
}
