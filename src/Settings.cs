using UnityEngine;
using UnityEngine.UI;
using SYSAZA.UI;

/// <summary>
/// Empty behaviour with no settings logic.
/// </summary>
public class Settings : MonoBehaviour
{

    // Start is called before the first frame update
    void Start()
    {
    
    }

    // Update is called once per frame
    void Update()
    {
    
    }

}
