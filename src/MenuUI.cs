/*
 * Ad overlay window: Start schedules Delay after 4 seconds, which clears the Animator's Enable
 * flag and destroys the window 0.4 seconds later; meanwhile a loading image spins at 250 degrees
 * per second.
 */
using SYSAZA;
using SYSAZA.UI;
using UnityEngine;

public class AdsUI : WindowControl
{
    public UnityEngine.Transform imgLoading;
    public override void Initialization(WindowManager _windowManager)
    {
        base.Initialization(_windowManager);
    }
    private void Start()
    {
        Invoke("Delay", 4);
    }
    public override void Open()
    {
        base.Open();
        transform.GetComponent<Animator>().SetBool("Enable", true);
    }
    private void Delay()
    {
        transform.GetComponent<Animator>().SetBool("Enable", false);
        Destroy(gameObject, 0.4f);
    }

    public void Update()
    {
        imgLoading.Rotate(Vector3.back * 250 * Time.deltaTime);
    }
}

public class Bank : WindowControl
{
}
