/*
 * Plays named sound clips through ProAudio at the button's position when the UI sends click, hover
 * and press messages to this object. A null or empty name means no sound for that event.
 */
using UnityEngine;

public class NGUIButtonSound : MonoBehaviour
{
    /// <summary>
    /// Mouse out, press and release have no default clip and stay silent until named.
    /// </summary>
    public string OnMouseOutClipName;

    public string OnMouseOverClipName = "ButtonHover";

    public string OnPressClipName;

    public string OnReleaseClipName;

    public string OnClickClipName = "ButtonClicked";
    

    private void OnClick()
    {
        // Messages can reach a disabled component, so each handler checks enabled itself.
        if (base.enabled && !string.IsNullOrEmpty(this.OnClickClipName))
        {
            ProAudio.PlaySoundClip(this.OnClickClipName, transform.position);
        }
    }

    private void OnHover(bool isOver)
    {
        if (base.enabled)
        {
            if (isOver && !string.IsNullOrEmpty(this.OnMouseOverClipName))
            {
                ProAudio.PlaySoundClip(this.OnMouseOverClipName, transform.position);
                return;
            }
            if (!isOver && !string.IsNullOrEmpty(this.OnMouseOutClipName))
            {
                ProAudio.PlaySoundClip(this.OnMouseOutClipName, transform.position);
            }
        }
    }

    private void OnPress(bool isPressed)
    {
        if (base.enabled)
        {
            if (isPressed && !string.IsNullOrEmpty(this.OnPressClipName))
            {
                ProAudio.PlaySoundClip(this.OnPressClipName, transform.position);
                return;
            }
            if (!isPressed && !string.IsNullOrEmpty(this.OnReleaseClipName))
            {
                ProAudio.PlaySoundClip(this.OnReleaseClipName, transform.position);
            }
        }
    }
}
