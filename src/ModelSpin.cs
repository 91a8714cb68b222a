/*
 * Spins the object with a one-finger drag and lets it coast. Each drag frame sets a spin speed
 * from the finger's movement, and every frame that speed decays until it drops below a cutoff or
 * the finger holds still.
 */
using UnityEngine;

public class ModelSpin : MonoBehaviour {

    Quaternion originalRotation;
    public float rotationRate = 0.2f;

	private Vector2 lastTouchPos;
	private int staticTouchCount;
	private float rotationSpeedX = 0.0f;
    private float rotationSpeedY = 0.0f;
    private float rotationDampening = 0.95f;
	private bool touchSpinActive = false;
	
	void Start () {
		originalRotation = transform.rotation;
	}
	
	void Update () {
		if(Input.touchCount == 1)
		{ 
			Touch touch = Input.touches[0];
			touchSpinActive = true;
			
			if(touch.phase == TouchPhase.Moved)
			{
				staticTouchCount = 0;
				
                // Horizontal movement turns the object about its local Y axis and vertical
                // movement about X; a 10-pixel drag at rate 0.2 gives 2 degrees per frame.
                rotationSpeedX = ((touch.position.x - lastTouchPos.x) * rotationRate);
                rotationSpeedY = ((touch.position.y - lastTouchPos.y) * rotationRate);
             	
				lastTouchPos.x = touch.position.x;
				lastTouchPos.y = touch.position.y;
			} 
			else if(touch.phase == TouchPhase.Began)
			{
				lastTouchPos.x = touch.position.x;
				lastTouchPos.y = touch.position.y;
			} 
			else if(touch.phase == TouchPhase.Stationary)
			{
				staticTouchCount++;
				if ( staticTouchCount > 1 )
				{
					 touchSpinActive = false;
				}
			}
			else if(touch.phase == TouchPhase.Ended)
			{
				// A release straight after moving keeps the momentum; only a pause before release
				// stops it.
				if ( staticTouchCount > 0 )
				{
					staticTouchCount = 0;
					 touchSpinActive = false;
				}
			}
			
		}

		 if(touchSpinActive )
		{
			transform.Rotate(rotationSpeedY, rotationSpeedX, 0.0f, Space.Self);
			
            rotationSpeedX *= rotationDampening;
            rotationSpeedY *= rotationDampening;
			// Stops once both speeds are under about 0.22 degrees per frame; starting from 2
			// degrees with 0.95 dampening, that takes about 43 frames.
			if ( (rotationSpeedX*rotationSpeedX) < 0.05 && (rotationSpeedY*rotationSpeedY) < 0.05 )
			{
				touchSpinActive = false;
			}
			
		}
		
  
	}
}
