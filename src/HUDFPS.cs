/* Shows the current frames per second on a GUIText object. */
using UnityEngine;

[AddComponentMenu("HUD/Frames Per Second OnGUI")]
public class HUDFPS : MonoBehaviour
{
    // Measurement period for frame rate
    public float updateInterval = 0.5f;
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
		// The "Game Started" analytics event is sent from here.
		GA.API.Design.NewEvent("Game Started",1);

		if (force60fps) 
		{
			Application.targetFrameRate = 60;
		}
        // The final argument requests fullscreen.
        if (force720p) Screen.SetResolution(1280, 720, true);
        if (!guiText)
        {
            Debug.Log("UtilityFramesPerSecond needs a GUIText component!");
            enabled = false;
            return;
        }
        timeleft = updateInterval;
    }

    void Update()
    {

        timeleft -= Time.deltaTime;
        // Per-frame rate scaled by timeScale. For example, a 0.5 s window at 60 fps gathers about
        // 30 frames and accum about 1800, so the average is 60.
        accum += Time.timeScale / Time.deltaTime;
        ++frames;

        // Interval ended - update GUI text and start new interval
        if (timeleft <= 0.0)
        {
            // display two fractional digits (f2 format)
            float fps = accum / frames;
            string format = System.String.Format("{0:F2} FPS", fps);
            guiText.text = format;

            // Green at 30 and above, yellow from 25 to 30. Below 25 it turns red and disables the
            // SSAO effect, which nothing here turns back on.
            if (fps < 30)
            {
                if (fps < 25)
                {
                    guiText.material.color = Color.red;
                    Effect.enabled = false;

                }
                     
                else
                    guiText.material.color = Color.yellow;
            }
                
            else
                guiText.material.color = Color.green;
            // Restart the window from zero so each reading covers only its own interval.
            timeleft = updateInterval;
            accum = 0.0f;
            frames = 0;
        }
    }
}
