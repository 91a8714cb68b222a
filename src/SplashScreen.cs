/*
 * Shows the splash scene for DisplayTime seconds, then loads LevelName; Awake can first force a
 * 1280x720 fullscreen resolution.
 */
using UnityEngine;
using System.Collections;

public class SplashScreen : MonoBehaviour
{

    private float _startTime;

    public float DisplayTime = 5f;
    public string LevelName = "Game";

    public bool force720 = true;
    // Use this for initialization
    void Awake()
    {
        if (force720)
        {
            Screen.SetResolution(1280, 720, true);
        }
    }

    void Start()
    {
        _startTime = Time.time;

        StartCoroutine(CR_LoadNextScene());
    }

    IEnumerator CR_LoadNextScene()
    {
        // Uses scaled time, so the wait stretches if Time.timeScale is lowered.
        yield return new WaitForSeconds(DisplayTime);

        Application.LoadLevel(LevelName);
    }
}
