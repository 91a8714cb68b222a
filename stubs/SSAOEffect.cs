// Stand-in for Unity's SSAO image effect: a component that can be switched off, with nothing to draw.
using UnityEngine;

public class SSAOEffect : MonoBehaviour
{
}
