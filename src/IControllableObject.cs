using UnityEngine;

/// <summary>
/// A panel or object that InputManager sends input to while it has focus.
/// </summary>
public interface IControllableObject
{
    void OnAxisChange(string inputName, float value, InputType input);
    void OnAxisDirection(string inputName, Vector2 direction, InputType input);
    void OnButtonPress(string inputName, InputType input);
    void OnButtonUp(string inputName, InputType input);
    void OnButtonDown(string inputName, InputType input);
    void OnFocus();
    void OffFocus();
}
