// Stands in for the HUDFPS counter (HUDFPS): counts frames per second over each interval; nothing draws.
using UnityEngine;

public partial class HUDFPS : MonoBehaviour
{
    public float updateInterval = 0.5f;

    public float Fps { get; private set; }

    float accum;
    int frames;
    float timeleft;

    void Start()
    {
        timeleft = updateInterval;
    }

    void Update()
    {
        timeleft -= Time.deltaTime;
        accum += Time.timeScale / Time.deltaTime;
        ++frames;
        if (timeleft <= 0.0f)
        {
            Fps = accum / frames;
            timeleft = updateInterval;
            accum = 0.0f;
            frames = 0;
        }
    }
}
