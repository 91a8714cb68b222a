/*
 * Moves the object in whole-unit steps from left-stick input. OnAxisChange stores the latest LX
 * and LY values, and Update applies them every frame; the other input callbacks do nothing.
 */
using UnityEngine;



public class MovableCube : MonoBehaviour,IControllableObject
{
    float x;
    float y;
    #region IControllableObject implementation

    public void OnAxisChange (string inputName, float value, InputType input)
    {
        // RT and LT are accepted but ignored, and unknown names fall through.
        switch(inputName){
            case "RT":
            break;
            case "LT":
                
            break;
            case "LX":
            x = value;
            break;
            case "LY":
            y = value;
            break;
        }
    }

    public void OnButtonPress (string inputName, InputType input)
    {
 
    }

    public void OnFocus() {
        

    }

    public void OffFocus() {
    }

    public void OnAxisDirection(string inputName, Vector2 direction, InputType input) {
        
    }

    public void OnButtonUp(string inputName, InputType input) {
        
    }

    public void OnButtonDown(string inputName, InputType input) {
        
    }
    #endregion

    void Start () {
        
    }
    
    // Update is called once per frame
    void Update () {
        Debug.Log("x- "+x+" y- "+y);
        // ±0.01 is a dead zone. Each axis past it moves one unit per frame whatever the stick
        // magnitude, so x 0.5 with y -0.3 moves right and down together.
        if(y >= 0.01f) {
            transform.position += Vector3.up;
        } 
        if(y <= -0.01f) {
            transform.position += Vector3.down;
        } 
        if(x <= -0.01f) {
            transform.position += Vector3.left;
        }
        if(x >= 0.01f) {
            transform.position += Vector3.right;
        }
    }
}
