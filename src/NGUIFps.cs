/* Shows the current frames per second on a UILabel. */
using UnityEngine;

[AddComponentMenu("HUD/Frames Per Second NGUI")]
public class NGUIFps : MonoBehaviour
{
    // Measurement period for frame rate
    public float updateInterval = 0.5f;
	public UILabel label;
    public bool force720p;
	public bool force60fps;
	public SSAOEffect Effect;

    // Accumulated frame rate
    private float accum;
    // Number of frames since last measurement
    private int frames;
    // Time left in current measurement period
    private float timeleft;

    void Start()
    {
			// Sends the "Game Started" analytics event as this component starts.
			GA.API.Design.NewEvent("Game Started",1);

		if (force60fps)
		{
			Application.targetFrameRate = 60;
		}
        if (force720p) Screen.SetResolution(1280, 720, true);

        if (!label)
        {
            Debug.Log("UtilityFramesPerSecond needs a UILabel component!");
            enabled = false;
            return;
        }
        timeleft = updateInterval;
    }

    void Update()
    {

        timeleft -= Time.deltaTime;
        // Adds timeScale / deltaTime each frame. For example, 30 frames at 60 fps sum to about
        // 1800, and dividing by frames gives 60.
        accum += Time.timeScale / Time.deltaTime;
        ++frames;

        // Interval ended - update GUI text and start new interval
        if (timeleft <= 0.0)
        {
            // display two fractional digits (f2 format)
            float fps = accum / frames;
            string format = System.String.Format("{0:F2} FPS", fps);
            label.text = format;

            // At 30 and above it shows green, from 25 to 30 yellow. Under 25 it shows red and
            // switches off the SSAO effect for good here.
            if (fps < 30)
            {
                if (fps < 25)
                {
                    label.color = Color.red;
                    Effect.enabled = false;
                }
                else
                    label.color = Color.yellow;
            }
            else
                label.color = Color.green;
            // Clear the counters so the next reading starts fresh.
            timeleft = updateInterval;
            accum = 0.0f;
            frames = 0;
        }
    }
}
