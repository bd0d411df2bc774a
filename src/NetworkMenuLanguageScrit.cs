using UnityEngine;
using UnityEngine.UI;

public class NetworkMenuLanguageScrit : MonoBehaviour
{

    public Text janggi;
    public Text network;

    // Use this for initialization
    void Start()
    {
        // Only one label is set in each language. The other keeps its scene text.
        if (Application.systemLanguage == SystemLanguage.Korean)
        {
            janggi.text = "십이장기";
        }
        else
        {
           network.text = "Check your network 3G or Wi-Fi";
        }
    }

    // Update is called once per frame
    void Update()
    {

    }
}
