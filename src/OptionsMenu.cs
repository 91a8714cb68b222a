/// <summary>
/// Music and sound effect volume. Left and right change the highlighted one by a tenth; the value
/// is saved and the music channel follows at once (sounds read theirs when played).
/// </summary>
public class OptionsMenu : MenuPanel
{
    public UISlider MusicSlider, SfxSlider;
    public UILabel MusicLabel, SfxLabel;

    public override void OnFocus()
    {
        base.OnFocus();
        Show();
    }

    public override void OnButtonPress(string inputName, InputType input)
    {
        base.OnButtonPress(inputName, input);
        int step = inputName == "KEYBOARD_RIGHT" ? 1 : inputName == "KEYBOARD_LEFT" ? -1 : 0;
        if (step == 0)
            return;
        // Buttons: music, sound effects, back.
        if (UIButtonManager.activeIndex == 0)
            SaveState.Options.MusicVolume = (float)System.Math.Round(SaveState.Options.MusicVolume * 10 + step) / 10;
        else if (UIButtonManager.activeIndex == 1)
            SaveState.Options.SfxVolume = (float)System.Math.Round(SaveState.Options.SfxVolume * 10 + step) / 10;
        Show();
    }

    private void Show()
    {
        float music = SaveState.Options.MusicVolume, sfx = SaveState.Options.SfxVolume;
        MusicSlider.sliderValue = music;
        SfxSlider.sliderValue = sfx;
        MusicLabel.text = string.Format("Music {0:0}%", music * 100);
        SfxLabel.text = string.Format("Sound {0:0}%", sfx * 100);
        ProAudio.MusicChannel.Volume = music;
    }
}
