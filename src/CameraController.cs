/*
 * Drives one scene camera through three modes: a main-menu animation, free play where it either
 * follows a target at a zoom offset or eases back to its start position, and a battle mode that
 * eases toward a pivot. Other code reaches it only through static methods that act on the instance
 * registered in Start, so they must run after Start and before OnDestroy. StartGame leaves the
 * menu sequence and calls ResetZoom, and ActivateBattleScene and ResetZoom turn battle mode on and
 * off. Each frame, Update first fades the sun toward the colour picked by SetEnvironment, then
 * applies battle or follow movement, then any shake.
 */
using UnityEngine;

public class CameraController : MonoBehaviour
{
	private Camera cam;
	private Transform trans;
	/// <summary>
	/// Start position captured in Start; the free camera eases back here whenever it is not
	/// following a target.
	/// </summary>
	private Vector3 defaultLocation;
	private Quaternion defaultRotation;
	private bool focusOnTarget;
	private int prevZoomLevel = 3;
	/// <summary>
	/// Eased offset from Target, moved part of the way toward zoomOffsets[zoomLevel] each frame so
	/// zoom changes glide instead of jumping.
	/// </summary>
	private Vector3 smoothOffset;
	/// <summary>
	/// Pose captured by Shake; the shaken camera is jittered around this pose, not around its
	/// current one.
	/// </summary>
	private Vector3 originalPos;
	private Quaternion originalRot;
	/// <summary>
	/// Shake starts at 0.1 and loses shakeDecay (0.02) per frame, so a shake lasts about five
	/// frames: 0.1, 0.08, 0.06, 0.04, 0.02.
	/// </summary>
	private float shakeIntensity = 0;
	private float shakeDecay = 0;
	private bool shaking;
	/// <summary>
	/// True while the menu animation moves the camera; Update then returns before any movement
	/// code, so only the environment fade runs.
	/// </summary>
	private bool mainMenuSequence = true;
	private bool battleMode = false;
	private bool resetCamera = false;
	private Bastille PlayerOneBase;
	private Bastille PlayerTwoBase;
	/// <summary>
	/// Colour the Sun light is faded toward each frame; SunIntensity, by contrast, is applied at
	/// once.
	/// </summary>
	private Color SunColor;
	private float SunIntensity = 1.0f;
	private EnvornmentType Environment;
	
	public Animation BastilleAnimation;
	public Animation HouseAnimation;
	
	public Transform Target { get; private set; }
	public Transform Position { get; private set; }
	/// <summary>
	/// Index into zoomOffsets while following; ZoomOut and ResetZoom can set it to
	/// zoomOffsets.Length together with focusOnTarget = false, so UpdateCamera does not index with
	/// it in that state.
	/// </summary>
	public int zoomLevel = 1;
	
	public Vector3[] zoomOffsets;
	public float TranslateSpeed = 1f;
	public float EnvironmentChangeSpeed = 8f;
	public float RotationSpeed = 1f;
	
	public bool OverrideEnvironment = false;
	
	public Transform RightPivot;
	public Transform RightTarget;
	public Transform LeftPivot;
	public Transform LeftTarget;
	
	public Transform CenterTarget;
	
	public Light Sun;
	public GameObject LightRain;
	
	public Material ClearSky;
	public Material CloudySky;
	public Material NightSky;

	/// <summary>
	/// The registered controller, set in Start and cleared in OnDestroy; every static method below
	/// dereferences it.
	/// </summary>
	static CameraController instance;

	public static int ZoomLevel { get { return instance.zoomLevel; } }
	public static CameraController Instance
	{
		get { return instance; }
	}

	void Start ()
	{
		// A missing Camera is only logged; Start carries on.
		cam = camera;
		if (!cam)
		{
			Debug.LogError("Unable to find camera component!");
		}

		trans = transform;
		defaultRotation = trans.rotation;
		defaultLocation = trans.position;
		originalRot = trans.rotation;
		
		instance = this;

		// The menu animation owns the transform while mainMenuSequence is true, because Update
		// returns before moving the camera.
		animation.Play("MainMenuCameraAnimation");

		SetRandomEnvironment();
	}

	void OnDestroy() 
	{
		instance = null;
	}
	
	void Update ()
	{
		// Runs even during the menu, so the sky picked in Start fades in behind the menu
		// animation.
		UpdateEnvironment();
		
		if (mainMenuSequence)
		{
			return;
		}
		UpdateBattleMode();
		
		UpdateCamera();
	}

	void UpdateCamera ()
	{
		// UpdateBattleMode owns the transform in battle mode, so follow, return and shake all stay
		// off here, and any shake in progress stops decaying.
		if (battleMode)
			return;
		
		if (Target && focusOnTarget)
		{
			// Lerp with t = TranslateSpeed * deltaTime: at speed 1 and 60 fps the offset closes
			// about 1/60 of the remaining gap per frame, an ease-out.
			smoothOffset = Vector3.Lerp(smoothOffset, zoomOffsets[zoomLevel], TranslateSpeed * Time.deltaTime);

			trans.position = Target.position + smoothOffset;
			Vector3 relative = Target.position;
			
				// Using the camera's own x keeps the look direction in the camera's y-z plane, so
				// the view tilts toward the target without turning sideways.
				relative.x = transform.position.x;
			
			trans.LookAt(relative);
		}
		else
		{
			trans.position = Vector3.Lerp(trans.position, defaultLocation, TranslateSpeed * Time.deltaTime);
			
			trans.LookAt(CenterTarget);
		}

		if (shakeIntensity > 0)
		{
			// Overwrites the pose set above: the camera jitters inside a sphere of radius
			// shakeIntensity around the pose captured in Shake.
			transform.position = originalPos + Random.insideUnitSphere * shakeIntensity;
			// Each component of the captured rotation is offset by a random amount up to 0.2 ×
			// shakeIntensity, e.g. ±0.02 at the starting 0.1.
			transform.rotation = new Quaternion(
				originalRot.x + Random.Range(-shakeIntensity, shakeIntensity) * .2f,
				originalRot.y + Random.Range(-shakeIntensity, shakeIntensity) * .2f,
				originalRot.z + Random.Range(-shakeIntensity, shakeIntensity) * .2f,
			originalRot.w + Random.Range(-shakeIntensity, shakeIntensity) * .2f);
			shakeIntensity -= shakeDecay;
		}
		else if (shaking)
		{
			shaking = false;
		}

	}

	void UpdateBattleMode()
	{
		if (battleMode == true)
		{
			// Eases toward the pivot set by ActivateBattleScene while aiming at its target, so
			// Position must be set before battleMode turns on.
			trans.position = Vector3.Lerp(trans.position, Position.position, TranslateSpeed * Time.deltaTime);
			trans.LookAt(Target);
		}
	}

	void UpdateEnvironment()
	{
		if (Sun)
		{
			// Fades r, g and b through a Vector3 lerp; the three-argument Color constructor sets
			// alpha to 1.
			Vector3 prev = new Vector3(Sun.color.r, Sun.color.g, Sun.color.b);
			Vector3 lerped = Vector3.Lerp(prev, new Vector3(SunColor.r, SunColor.g, SunColor.b), EnvironmentChangeSpeed * Time.deltaTime);
			Sun.color = new Color(lerped.x, lerped.y, lerped.z);
			Sun.intensity = SunIntensity;
		}
	}

	public static void SetPosition(Transform position)
	{
		if (!instance)
		{
			Debug.Log("CameraController does not exist in the scene.");
		}
		
		instance.Position = position;
	}

	public static void SetTarget(Transform target)
	{
		if (!instance)
		{
			Debug.Log("CameraController does not exist in the scene.");
		}
		
		// Target is both the follow target in free play and the look-at point in battle mode.
		instance.Target = target;
	}

	public static void ZoomIn()
	{
		instance.resetCamera = false;

		// At level 0, SetMinZoom sets zoomLevel to 1; its focusOnTarget = false is overridden
		// below, so following stays on.
		if (instance.zoomLevel > 0)
		{
			instance.zoomLevel--;
		}
		else
		{
			SetMinZoom();
		}

		instance.focusOnTarget = true;
		instance.prevZoomLevel = instance.zoomLevel;
	}

	public static void ZoomOut()
	{
		instance.resetCamera = false;

		// With 4 offsets: from level 2 it steps to 3; from 3 it becomes 4, one past the last
		// index, and stops following, so the camera eases back to its start position.
		if ((instance.zoomLevel + 1) <= instance.zoomOffsets.Length - 1)
		{
			instance.zoomLevel++;
		}
		else
		{
			instance.zoomLevel = instance.zoomOffsets.Length;
			instance.focusOnTarget = false;
		}

		instance.prevZoomLevel = instance.zoomLevel;
	}

	public static void SetMinZoom()
	{
		instance.zoomLevel = 1;
		instance.focusOnTarget = false;
	}

	public static void ResetZoom()
	{
		instance.battleMode = false;
		// Same out-of-range level as a full zoom-out, so the next ZoomIn lands on the last offset.
		instance.zoomLevel = instance.zoomOffsets.Length;
		instance.focusOnTarget = false;
		instance.resetCamera = true;
		
		// The camera looks at CenterTarget, and a later ZoomIn follows it until another SetTarget.
		SetTarget(instance.CenterTarget);
	}

	public static void Shake()
	{
		// UpdateCamera jitters around this captured pose, so movement during the shake is not
		// tracked.
		instance.originalPos = instance.transform.position;
		instance.originalRot = instance.transform.rotation;
		instance.shakeDecay = 0.02f;
		instance.shakeIntensity = 0.1f;
		instance.shaking = true;
	}

	public static void SetRandomEnvironment()
	{
		// The stored value alternates on each call: the first run stores 1, the next call 2, then
		// 1 again.
		int randomEnv = 1;
		const string EnvironmentKey = "TOGGLE_ENVIRONMENT";
		
		if (PlayerPrefs.HasKey(EnvironmentKey))
		{
			if (PlayerPrefs.GetInt(EnvironmentKey) == 1)
			{
				randomEnv = 2;
				PlayerPrefs.SetInt(EnvironmentKey, randomEnv);
			}
			else
			{			
				randomEnv = 1;
				PlayerPrefs.SetInt(EnvironmentKey, randomEnv);
			}
		}
		else
		{
			PlayerPrefs.SetInt(EnvironmentKey, randomEnv);
		}

		switch (randomEnv)
		{
		case 1:
			SetEnvironment(EnvornmentType.CLEAR_SKIES, false);
			break;
			
		case 2:
			SetEnvironment(EnvornmentType.CLOUDY, true);
			break;
			
		case 3:
			SetEnvironment(EnvornmentType.NIGHT, false);
			break;
			
		case 4:
			SetEnvironment(EnvornmentType.CLOUDY, false);
			break;
		}
	}

	public static void PlayGameOverSequence(PlayerSlotType loser, Bastille bastilleStructure, Bastille rebelStructure)
	{	
		if (loser == PlayerSlotType.Player1)
		{
			// PlayNow starts the loser's camera animation at once; the bases stored below let
			// StopAllAnimations and InitMainMenu reset their damage state.
			instance.animation.PlayQueued("GameOverPlayerOneCameraAnimation",QueueMode.PlayNow);
		}
		else
		{
			instance.animation.PlayQueued("GameOverPlayerTwoCameraAnimation",QueueMode.PlayNow);
		}
		
		instance.PlayerOneBase = bastilleStructure;
		instance.PlayerTwoBase = rebelStructure;
		
		HUD.PlayGroundRumblingSound();
	}

	public static void StopAllAnimations()
	{
		// Needs PlayGameOverSequence to have run first, since the bases are only stored there.
		instance.PlayerOneBase.DamageStateChanged_NoDamage();
		instance.PlayerTwoBase.DamageStateChanged_NoDamage();

		instance.animation.Play("MainMenuCameraAnimation");
		SetRandomEnvironment();
	}
	
	public static void InitMainMenu()
	{
		instance.animation.Play("MainMenuCameraAnimation");
		
		// Only PlayerOneBase is checked because both bases are stored together in
		// PlayGameOverSequence.
		if (instance.PlayerOneBase != null)
		{
			instance.PlayerOneBase.DamageStateChanged_NoDamage();
			instance.PlayerTwoBase.DamageStateChanged_NoDamage();
		}
		
		
		SetRandomEnvironment();
	}
	
	public static void SetEnvironment(EnvornmentType type, bool rain)
	{
		switch (type)
		{
		case EnvornmentType.CLEAR_SKIES:
			// Acts on Camera.main, the camera tagged MainCamera, and needs a Skybox component on
			// it.
			Camera.main.GetComponent<Skybox>().material = instance.ClearSky;
            instance.SunColor = new Color(1, 0.99607843f, 0.9647059f);
			instance.SunIntensity = 0.5f;
			Camera.main.backgroundColor = new Color(0.61960787f, 0.827451f, 1);
			break;
		case EnvornmentType.CLOUDY:
			Camera.main.GetComponent<Skybox>().material = instance.CloudySky;
            instance.SunColor = new Color(0.20784314f, 0.29803923f, 0.3764706f);
			instance.SunIntensity = 0.9f;
			Camera.main.backgroundColor = new Color(0.011764706f, 0.02745098f, 0.14117648f);
			break;
		// Night leaves backgroundColor as the previous environment set it.
		case EnvornmentType.NIGHT:
			Camera.main.GetComponent<Skybox>().material = instance.NightSky;
            instance.SunColor = new Color(0.03137255f, 0.023529412f, 0.22745098f);
			instance.SunIntensity = 2.26f;
			break;
		}

		// The rain root and each direct child are toggled, so children left inactive are switched
		// too.
		instance.LightRain.SetActive(rain);
		
		foreach (Transform child in instance.LightRain.transform)
		{
			child.gameObject.SetActive(rain);
		}
	}
	
	public static void ActivateBattleScene(PlayerSlotType player)
	{
		// If the slot is neither Player1 nor Player2, the previous Target and Position stay.
		instance.battleMode = true;

		switch(player)
		{
		case PlayerSlotType.Player1:
			SetTarget(instance.LeftTarget);
			SetPosition(instance.LeftPivot);
			break;
		case PlayerSlotType.Player2:
			SetTarget(instance.RightTarget);
			SetPosition(instance.RightPivot);
			break;
		}
	}
	
	public static void StartGame()
	{
		instance.mainMenuSequence = false;
		// Stopping the menu animation hands the transform to UpdateCamera; ResetZoom then starts
		// free play, unfollowed and looking at the centre.
		instance.animation.Stop();
		ResetZoom();
	}

	public static void MainMenuCameraSet()
	{
		SetRandomEnvironment();
		instance.mainMenuSequence = true;
		// Play with no name plays the Animation component's default clip.
		instance.animation.Play();
	}
}
