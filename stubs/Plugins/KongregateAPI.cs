// Stand-in for Kongregate's API object: the site's page is here, so it is connected once awake;
// submitted stats are kept in memory.
using System.Collections.Generic;
using UnityEngine;

public class KongregateAPI : MonoBehaviour
{
    public static KongregateAPI Instance { get; private set; }

    public bool IsConnected { get; private set; }

    public readonly Dictionary<string, int> Stats = new Dictionary<string, int>();

    void Awake()
    {
        Instance = this;
        IsConnected = true;
    }

    public void SubmitStats(string statisticName, int value)
    {
        Stats[statisticName] = value;
        Debug.Log("Kongregate: " + statisticName + " = " + value);
    }
}
