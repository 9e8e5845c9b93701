using System;
using UnityEngine;

public class Meow : MonoBehaviour
{
    public String fuck;
    public bool useLocalTime = true;
    public GUIText time;
    public GameObject timeCounter;

    // Use this for initialization
    void Start()
    {
        string formattedTime;
        // Two-digit year, then 24-hour clock: 5 March 2024 at 14:07:09 becomes "24-03-05
        // 14:07:09". DateTime.Now is local machine time.
        formattedTime = string.Format("{0:yy-MM-dd HH:mm:ss}", DateTime.Now);
        // SendMessage reaches every CountTime method on timeCounter's components, once, at
        // startup.
        timeCounter.SendMessage("CountTime", formattedTime);
    }

    // Update is called once per frame
    void Update()
    {
    }
}
