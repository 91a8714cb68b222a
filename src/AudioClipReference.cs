/*
 * Serializable clip holder with a Resources path, a lazy-load flag and a randomize weight; the
 * constructor sets only the clip and leaves the rest at defaults.
 */
using UnityEngine;

[System.Serializable]
public class AudioClipReference
{
    public AudioClipReference(AudioClip clip)
    {
        Clip = clip;
        ResourcesPath = string.Empty;
        LazyLoad = false;
        RandomizeWeight = 1;
    }

    public AudioClip Clip;
    public string ResourcesPath;
    public bool LazyLoad;
    public int RandomizeWeight
    {
        get { return m_randomizeWeight; }
        set
        {
            // Floors the weight at 1, so 0 or -5 become 1.
            m_randomizeWeight = value < 1 ? 1 : value;
        }
    }
    
    [SerializeField]
    private int m_randomizeWeight = 1;
}
