/*
 * Turns OUYA controller, keyboard and mouse input into calls on a single focused
 * IControllableObject, held in the static ActiveListener and swapped with SetActiveListener. Start
 * creates the OUYA object, checks once for joysticks and builds a separate ButtonHandler list for
 * each of two players. Each frame, Update handles the mouse first, then, unless an early-exit
 * condition holds, polls controller 1, controller 2 and the keyboard in that order. ButtonHandler
 * compares each button's state with the previous frame, so the listener hears a press or release
 * once, on the frame the state changes.
 */
using UnityEngine;
using static OuyaSDK;
using System.Collections.Generic;


public class InputManager : MonoBehaviour {

    internal static List<OuyaSDK.OuyaPlayer> Players = new List<OuyaPlayer>();

    internal static IControllableObject ActiveListener
    {
        get;
        private set;
    }

    /// <summary>
    /// Calls OffFocus on the old listener before OnFocus on the new one. Passing the listener that
    /// is already active makes it lose and then regain focus.
    /// </summary>
    public static void SetActiveListener(IControllableObject listener)
    {
        if (ActiveListener != null)
        {
            ActiveListener.OffFocus();
        }
        ActiveListener = listener;
        ActiveListener.OnFocus();
    }

    /// <summary>
    /// Looks up component T on the given object and makes it the listener. If the component does
    /// not implement IControllableObject, an error is logged and the current listener stays in
    /// place.
    /// </summary>
    public static void SetActiveListener<T>(GameObject listener) where T : MonoBehaviour 
    {
      

        var comp = listener.GetComponent<T>();
        var obj = comp as IControllableObject;
        if(obj == null)
        {
            Debug.LogError("Non IControllableObject Found - " + typeof(T).ToString());
            return;
        }
        SetActiveListener(obj);
    }
	
	/// <summary>
	/// Set only in Start, so a joystick connected later is not picked up by UpdateJoystick.
	/// </summary>
	private bool joyStickConnected;
	private int joystickCount;
	public GameObject ouyaGameObject;

	/// <summary>
	/// Player 1 and player 2 each get their own list because every ButtonHandler remembers last
	/// frame's state. With one shared list, player 2's poll would overwrite player 1's saved state
	/// and produce false or lost press and release events.
	/// </summary>
	private List<ButtonHandler> ButtonsPlayer1 = new List<ButtonHandler>();
	private List<ButtonHandler> ButtonsPlayer2 = new List<ButtonHandler>();

	public bool ForceMouseInput;
	public string OUYA_DEVELOPER_ID = string.Empty;

	void Start () 
	{
        // DEVELOPER_ID is copied to the new OUYA object straight after it is created, before the
        // next frame's updates run on it.
        GameObject ouya = (GameObject)Instantiate(ouyaGameObject);
        OuyaGameObject ouyaScript = ouya.GetComponent<OuyaGameObject>();
        ouyaScript.DEVELOPER_ID = OUYA_DEVELOPER_ID;
		
		string[] Joysticks = Input.GetJoystickNames();
		joystickCount = Joysticks.Length;
		
		if (joystickCount > 0)
		{
			Debug.Log(string.Format("{0} joysticks found ", Joysticks.Length));
			joyStickConnected = true;
            // The cursor is hidden only when a joystick is found at startup. With no joystick it
            // keeps its current visibility.
            Screen.showCursor = false;
		}
		else
		{
			Debug.Log("No joysticks found");
			joyStickConnected = false;
		}

		ButtonsPlayer1.Add(new ButtonHandler(KeyEnum.BUTTON_SYSTEM));
		ButtonsPlayer1.Add(new ButtonHandler(KeyEnum.BUTTON_LT));
		ButtonsPlayer1.Add(new ButtonHandler(KeyEnum.BUTTON_RT));
		ButtonsPlayer1.Add(new ButtonHandler(KeyEnum.BUTTON_LB));
		ButtonsPlayer1.Add(new ButtonHandler(KeyEnum.BUTTON_RB));
		ButtonsPlayer1.Add(new ButtonHandler(KeyEnum.AXIS_LSTICK_X));
		ButtonsPlayer1.Add( new ButtonHandler(KeyEnum.AXIS_LSTICK_Y));
		ButtonsPlayer1.Add( new ButtonHandler(KeyEnum.AXIS_RSTICK_X));
		ButtonsPlayer1.Add( new ButtonHandler(KeyEnum.AXIS_RSTICK_Y));
		
		ButtonsPlayer1.Add( new ButtonHandler(KeyEnum.BUTTON_O));
		ButtonsPlayer1.Add( new ButtonHandler(KeyEnum.BUTTON_U));
		ButtonsPlayer1.Add( new ButtonHandler(KeyEnum.BUTTON_Y));
		ButtonsPlayer1.Add( new ButtonHandler(KeyEnum.BUTTON_A));
		
		ButtonsPlayer1.Add( new ButtonHandler(KeyEnum.BUTTON_DPAD_UP));
		ButtonsPlayer1.Add( new ButtonHandler(KeyEnum.BUTTON_DPAD_DOWN));
		ButtonsPlayer1.Add( new ButtonHandler(KeyEnum.BUTTON_DPAD_LEFT));
		ButtonsPlayer1.Add(new ButtonHandler(KeyEnum.BUTTON_DPAD_RIGHT));
		
		
		ButtonsPlayer2.Add(new ButtonHandler(KeyEnum.BUTTON_SYSTEM));
		ButtonsPlayer2.Add(new ButtonHandler(KeyEnum.BUTTON_LT));
		ButtonsPlayer2.Add(new ButtonHandler(KeyEnum.BUTTON_RT));
		ButtonsPlayer2.Add(new ButtonHandler(KeyEnum.BUTTON_LB));
		ButtonsPlayer2.Add(new ButtonHandler(KeyEnum.BUTTON_RB));
		ButtonsPlayer2.Add(new ButtonHandler(KeyEnum.AXIS_LSTICK_X));
		ButtonsPlayer2.Add(new ButtonHandler(KeyEnum.AXIS_LSTICK_Y));
		ButtonsPlayer2.Add( new ButtonHandler(KeyEnum.AXIS_RSTICK_X));
		ButtonsPlayer2.Add(new ButtonHandler(KeyEnum.AXIS_RSTICK_Y));
		
		ButtonsPlayer2.Add(new ButtonHandler(KeyEnum.BUTTON_O));
		ButtonsPlayer2.Add(new ButtonHandler(KeyEnum.BUTTON_U));
		ButtonsPlayer2.Add(new ButtonHandler(KeyEnum.BUTTON_Y));
		ButtonsPlayer2.Add( new ButtonHandler(KeyEnum.BUTTON_A));
		
		ButtonsPlayer2.Add( new ButtonHandler(KeyEnum.BUTTON_DPAD_UP));
		ButtonsPlayer2.Add(new ButtonHandler(KeyEnum.BUTTON_DPAD_DOWN));
		ButtonsPlayer2.Add( new ButtonHandler(KeyEnum.BUTTON_DPAD_LEFT));
		ButtonsPlayer2.Add(new ButtonHandler(KeyEnum.BUTTON_DPAD_RIGHT));
	}
	
	/// <summary>
	/// UpdateMouse runs before any early return, so right-click still reaches the listener when
	/// ForceMouseInput or the board's MouseActive flag is set. The null check on ActiveListener
	/// guards the controller and keyboard calls, which use the listener without checking it
	/// themselves.
	/// </summary>
	void Update () 
	{
        UpdateMouse();
        if (ForceMouseInput)
        {
            return;
        }
        if (ActiveListener == null)
        {
            Debug.Log("ActiveListener is null ");
            return;
        }
        if(GameBoard.Instance.MouseActive)
        {
            Debug.Log("Mouse is set to active");
            return;
        }
        UpdateJoystick(InputType.Controller1);
        UpdateJoystick(InputType.Controller2);
        UpdateKeyboard();
	}

    /// <summary>
    /// Maps Controller1 and Controller2 to OUYA players 1 and 2. Any other InputType gives player
    /// none, and neither button list is polled for it.
    /// </summary>
    private void UpdateJoystick(InputType input)
    {
        if (!joyStickConnected) return;
        OuyaPlayer player = OuyaPlayer.none;

        switch (input)
        {
            case InputType.Controller1:
                player = OuyaPlayer.player1;
                break;
            case InputType.Controller2:
                player = OuyaPlayer.player2;
                break;
            default:
                player = OuyaPlayer.none;
                break;
        }

        // The Y component is negated, so a raw LY of 0.5 is sent as a vector of (x, -0.5).
        ActiveListener.OnAxisDirection("LEFT_AXIS", new Vector2(OuyaInputManager.GetAxis("LX",player), -OuyaInputManager.GetAxis("LY",player)),input);
        ActiveListener.OnAxisDirection("RIGHT_AXIS", new Vector2(OuyaInputManager.GetAxis("RX",player), -OuyaInputManager.GetAxis("RY",player)),input);

        // Unlike the vectors above, each single-axis value goes to the listener raw, with no sign
        // change. The listener gets these calls every frame, whether or not the value changed.
        ActiveListener.OnAxisChange("LT", OuyaInputManager.GetAxis("LT",player),input);
        ActiveListener.OnAxisChange("RT", OuyaInputManager.GetAxis("RT",player),input);
        ActiveListener.OnAxisChange("LX", OuyaInputManager.GetAxis("LX",player),input);
        ActiveListener.OnAxisChange("LY", OuyaInputManager.GetAxis("LY",player),input);
        ActiveListener.OnAxisChange("RX", OuyaInputManager.GetAxis("RX",player),input);
        ActiveListener.OnAxisChange("RY", OuyaInputManager.GetAxis("RY",player),input);

        switch (input)
        {
            case InputType.Controller1:
                foreach (ButtonHandler h in ButtonsPlayer1)
                {
                    // Update must run before OnDown and OnUp, because it sets the edge flags those
                    // two read for this frame.
                    h.Update(player);
                    if (h.OnDown())
                    {
                        ActiveListener.OnButtonPress(h.InputName, input);
                    }
                    if (h.OnUp())
                    {
                        ActiveListener.OnButtonUp(h.InputName, input);
                    }
                }
                break;
            case InputType.Controller2:
                foreach (ButtonHandler h in ButtonsPlayer2)
                {
                    h.Update(player);
                    if (h.OnDown())
                    {
                        ActiveListener.OnButtonPress(h.InputName, input);
                    }
                    if (h.OnUp())
                    {
                        ActiveListener.OnButtonUp(h.InputName, input);
                    }
                }
                break;
        }
    }

    /// <summary>
    /// Each key can raise a press on the frame it goes down and a release on the frame it goes up.
    /// On top of that, only the four arrow keys send OnButtonDown on every frame they are held. The
    /// controller path never sends OnButtonDown.
    /// </summary>
    void UpdateKeyboard()
    {
        InputType input = InputType.Keyboard;

        //Key Down
        if (Input.GetKeyDown(KeyCode.LeftArrow))
        {
            ActiveListener.OnButtonPress("KEYBOARD_LEFT", input);
        }
        if (Input.GetKeyDown(KeyCode.RightArrow))
        {
            ActiveListener.OnButtonPress("KEYBOARD_RIGHT", input);
        }
        if (Input.GetKeyDown(KeyCode.UpArrow))
        {
            ActiveListener.OnButtonPress("KEYBOARD_UP", input);
        }
        if (Input.GetKeyDown(KeyCode.DownArrow))
        {
            ActiveListener.OnButtonPress("KEYBOARD_DOWN", input);
        }
        if (Input.GetKeyDown(KeyCode.W))
        {
            ActiveListener.OnButtonPress("KEYBOARD_W", input);
        }
        if (Input.GetKeyDown(KeyCode.S))
        {
            ActiveListener.OnButtonPress("KEYBOARD_S", input);
        }
        if (Input.GetKeyDown(KeyCode.A))
        {
            ActiveListener.OnButtonPress("KEYBOARD_A", input);
        }
        if (Input.GetKeyDown(KeyCode.D))
        {
            ActiveListener.OnButtonPress("KEYBOARD_D", input);
        }
        if (Input.GetKeyDown(KeyCode.Alpha0))
        {
            ActiveListener.OnButtonPress("KEYBOARD_0", input);
        }
        if (Input.GetKeyDown(KeyCode.Alpha1))
        {
            ActiveListener.OnButtonPress("KEYBOARD_1", input);
        }
        if (Input.GetKeyDown(KeyCode.Alpha2))
        {
            ActiveListener.OnButtonPress("KEYBOARD_2", input);
        }
        if (Input.GetKeyDown(KeyCode.Slash))
        {
            ActiveListener.OnButtonPress("KEYBOARD_SLASH", input);
        }
        if (Input.GetKeyDown(KeyCode.Return))
        {
            ActiveListener.OnButtonPress("KEYBOARD_RETURN", input);
        }
        if (Input.GetKeyDown(KeyCode.Space))
        {
            ActiveListener.OnButtonPress("KEYBOARD_SPACE", input);
        }
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            ActiveListener.OnButtonPress("KEYBOARD_ESC", input);
        }

        //Key Up
        if (Input.GetKeyUp(KeyCode.LeftArrow))
        {
            ActiveListener.OnButtonUp("KEYBOARD_LEFT", input);
        }
        if (Input.GetKeyUp(KeyCode.RightArrow))
        {
            ActiveListener.OnButtonUp("KEYBOARD_RIGHT", input);
        }
        if (Input.GetKeyUp(KeyCode.UpArrow))
        {
            ActiveListener.OnButtonUp("KEYBOARD_UP", input);
        }
        if (Input.GetKeyUp(KeyCode.DownArrow))
        {
            ActiveListener.OnButtonUp("KEYBOARD_DOWN", input);
        }
        if (Input.GetKeyUp(KeyCode.W))
        {
            ActiveListener.OnButtonUp("KEYBOARD_W", input);
        }
        if (Input.GetKeyUp(KeyCode.S))
        {
            ActiveListener.OnButtonUp("KEYBOARD_S", input);
        }
        if (Input.GetKeyUp(KeyCode.A))
        {
            ActiveListener.OnButtonUp("KEYBOARD_A", input);
        }
        if (Input.GetKeyUp(KeyCode.D))
        {
            ActiveListener.OnButtonUp("KEYBOARD_D", input);
        }
        if (Input.GetKeyUp(KeyCode.Alpha0))
        {
            ActiveListener.OnButtonUp("KEYBOARD_0", input);
        }
        if (Input.GetKeyUp(KeyCode.Alpha1))
        {
            ActiveListener.OnButtonUp("KEYBOARD_1", input);
        }
        if (Input.GetKeyUp(KeyCode.Alpha2))
        {
            ActiveListener.OnButtonUp("KEYBOARD_2", input);
        }
        if (Input.GetKeyUp(KeyCode.Slash))
        {
            ActiveListener.OnButtonUp("KEYBOARD_SLASH", input);
        }
        if (Input.GetKeyUp(KeyCode.Return))
        {
            ActiveListener.OnButtonUp("KEYBOARD_RETURN", input);
        }
        if(Input.GetKeyUp(KeyCode.Space))
        {
            ActiveListener.OnButtonUp("KEYBOARD_SPACE", input);
        }
        if(Input.GetKeyUp(KeyCode.Escape))
        {
            ActiveListener.OnButtonUp("KEYBOARD_ESC", input);
        }
        
        //Key Held
        if (Input.GetKey(KeyCode.LeftArrow))
        {
            ActiveListener.OnButtonDown("KEYBOARD_LEFT", input);
        }
        if (Input.GetKey(KeyCode.RightArrow))
        {
            ActiveListener.OnButtonDown("KEYBOARD_RIGHT", input);
        }
        if (Input.GetKey(KeyCode.UpArrow))
        {
            ActiveListener.OnButtonDown("KEYBOARD_UP", input);
        }
        if (Input.GetKey(KeyCode.DownArrow))
        {
            ActiveListener.OnButtonDown("KEYBOARD_DOWN", input);
        }
    }
    void UpdateMouse()
    {
        // Mouse button 1 is the right button in Unity. A right-click is sent as the same
        // KEYBOARD_2 press the 2 key gives, tagged with InputType.Mouse, and there is no matching
        // release.
        if(Input.GetMouseButtonDown(1) && ActiveListener != null)
        {
            ActiveListener.OnButtonPress("KEYBOARD_2", InputType.Mouse);
        }

    }

	/// <summary>
	/// Tracks one button's state across frames and reports the frame on which it was pressed or
	/// released. Only the KeyEnum constructor sets ButtonKey, and Update polls that key.
	/// </summary>
	private class ButtonHandler
	{
		private bool _pressed;
		private bool _onDown;
		private bool _onUp;
		
		public ButtonHandler(string inputName)
		{
			InputName = inputName;
		}
		
		public ButtonHandler(int inputNumber)
		{
			ButtonNumber = inputNumber;
		}
		
		/// <summary>
		/// The d-pad directions take the same names as the keyboard arrows, so a listener can
		/// handle both with one case. Keys missing from the switch, such as the triggers and stick
		/// axes, keep InputName unset.
		/// </summary>
		public ButtonHandler(KeyEnum key)
		{
			ButtonKey = key;
            switch (key)
            {
                case KeyEnum.BUTTON_O:
                    InputName = "O";
                    break;
                case KeyEnum.BUTTON_U:
                    InputName = "U";
                    break;
                case KeyEnum.BUTTON_Y:
                    InputName = "Y";
                    break;
                case KeyEnum.BUTTON_A:
                    InputName = "A";
                    break;
                case KeyEnum.BUTTON_LB:
                    InputName = "LB";
                    break;
                case KeyEnum.BUTTON_RB:
                    InputName = "RB";
                    break;
                case KeyEnum.BUTTON_SYSTEM:
                    InputName = "SYS";
                    break;
                case KeyEnum.BUTTON_DPAD_UP:
                    InputName = "KEYBOARD_UP";
                    break;
                case KeyEnum.BUTTON_DPAD_DOWN:
                    InputName = "KEYBOARD_DOWN";
                    break;
                case KeyEnum.BUTTON_DPAD_LEFT:
                    InputName = "KEYBOARD_LEFT";
                    break;
                case KeyEnum.BUTTON_DPAD_RIGHT:
                    InputName = "KEYBOARD_RIGHT";
                    break;
            }
		}
		
		public string InputName
		{
			get;
			private set;
		}
		
		public int ButtonNumber
		{
			get;
			private set;
		}
		
		public KeyEnum ButtonKey
		{
			get;
			private set;
		}
		
		/// <summary>
		/// Both flags are cleared on every call, so each edge shows up for exactly one frame.
		/// Example: previous false, now true sets _onDown. On the next frame, with the button still
		/// held, both flags go back to false. When it is let go, _onUp is set.
		/// </summary>
		public void Update(OuyaPlayer player)
		{
			bool p = OuyaInputManager.GetButton(ButtonKey,player);
			
			_onUp = false;
			_onDown = false;
			if (p != _pressed)
			{
				
				if (_pressed)
				{
					_onUp = true;
				}
				else
				{
					_onDown = true;
				}
			}
			
			_pressed = p;
		}
		
		public bool OnUp()
		{
			return _onUp;
		}
		
		public bool OnDown()
		{
			return _onDown;
		}
		
		public bool IsDown()
		{
			return _pressed;
		}
	}
	
}
