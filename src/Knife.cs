/*
 * Handles a thrown knife's contacts. Trigger hits disarm vulcans and collect coins, a solid hit on
 * the circle sticks the knife and scores, and a hit on a knife already stuck ends the run. The
 * events flag marks a knife as finished, so each knife produces at most one collision outcome.
 */
using SYSAZA;
using System.Collections.Generic;
using UnityEngine;

public class Knife : MonoBehaviour
{
    public Rigidbody2D localRig;
    public BoxCollider2D localCollider;
    public TrailRenderer trailWorld;
    public List<GameObject> hitEffect;
    public GameObject hitFailEffect;
    public List<Sprite> listCrack;
    public GameObject prefabCrack;
    public GameObject prefabBlot;

    public bool events;

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.transform.tag == "Vulcan")
        {
            // Setting events on the vulcan is what KnifeControl.GameControl checks to start the
            // vulcan destruction.
            collision.transform.GetComponent<Vulcan>().events = true;
            collision.transform.gameObject.SetActive(false);
        }


        if (collision.transform.tag == "Money")
        {
            GameObject blotGm = Instantiate(prefabBlot, collision.transform.parent);
            blotGm.transform.position = collision.transform.position;
            blotGm.transform.rotation = Quaternion.LookRotation(transform.forward, Vector3.forward);

            // Coins sit two levels below the DataLevel; registering the blot there lets
            // RestartCrack remove it.
            collision.transform.parent.parent.GetComponent<DataLevel>().listCrack.Add(blotGm);

            GameManager.Instance.AddMoney();
            collision.transform.GetComponent<WorldPoint>().DestroyPoint();
            Core.Instance.CoreAudio.PlayOneShot(SYSAZA.Audio.CoreAudio.DataSound.TType.Point);
        }
    }
    private void OnCollisionEnter2D(Collision2D collision)
    {
        if (events)
            return;
        // localRig is destroyed once the knife sticks, and Unity's null check on the destroyed
        // component makes stuck knives ignore further contacts.
        if (!localRig)
            return;
        if (collision.transform.tag == "Circle")
        {
            // Parenting to the circle makes the knife rotate with it.
            transform.SetParent(collision.transform);
            KnifeControl.Instance.AddHit();
            Destroy(localRig);
            events = true;
            trailWorld.enabled = false;


            Instantiate(hitEffect[UnityEngine.Random.Range(0, hitEffect.Count)],
                     collision.contacts[0].point, Quaternion.LookRotation(-transform.forward, Vector3.forward));

            // The integer Range gives 1..99, so a crack appears on 70 of 99 outcomes.
            if (UnityEngine.Random.Range(1, 100) <= 70)//Crack
            {
                GameObject crackObj = Instantiate(prefabCrack, collision.transform);
                crackObj.transform.position = collision.contacts[0].point;
                crackObj.transform.rotation = Quaternion.LookRotation(transform.forward, Vector3.forward);
                crackObj.GetComponent<SpriteRenderer>().sprite = listCrack[UnityEngine.Random.Range(0, listCrack.Count)];

                collision.transform.parent.GetComponent<DataLevel>().listCrack.Add(crackObj);
            }
        }
        else if (collision.transform.tag == "Knife")
        {
            if (!collision.transform.GetComponent<Knife>())
                return;
            // Only a knife that has already stuck or failed, with events set, causes the fail;
            // gravity then lets this knife drop away.
            if (collision.transform.GetComponent<Knife>().events)
            {
                localRig.gravityScale = 1;
                Instantiate(hitFailEffect, collision.transform);
                GameManager.Instance.Fail();
                events = true;
            }
        }
    }
    /// <summary>
    /// The template knife stays disabled, and KnifeControl enables each clone it throws.
    /// </summary>
    public void Disable()
    {
        localRig.simulated = false;
        localCollider.enabled = false;
        trailWorld.enabled = false;
    }
    public void Enable()
    {
        localRig.simulated = true;
        localCollider.enabled = true;
        trailWorld.enabled = true;
    }
}
