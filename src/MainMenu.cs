/*
 * Main menu window. On every CoreUpdate it refreshes the saved best hit and stage records from the
 * profile, and it starts a run through GameManager.Play.
 */
using UnityEngine;
using UnityEngine.UI;
using SYSAZA;
using SYSAZA.UI;
using SYSAZA.Utility;

public class MainMenu : WindowControl
{

    public GameObject txtRecordHit;
    public GameObject txtRecordStage;


    public override void CoreUpdate()
    {
        base.CoreUpdate();

        MidleControl();
    }


    void MidleControl()
    {
        SetString(txtRecordHit, Globals.Instance.coreProfile.hit.ToString());
        SetString(txtRecordStage, Globals.Instance.coreProfile.stage.ToString());


    }


    public void Play()
    {
        GameManager.Instance.Play();
    }



}
