using UnityEngine;
//useless script
public class PSManager : MonoBehaviour
{
    /// <summary>
    /// These slots only hold inspector references. Start and Update do nothing.
    /// </summary>
    public GameObject[] firework;
    public GameObject pickupheart;
    public GameObject pickupstar;
    public GameObject firewall;
    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }
}
