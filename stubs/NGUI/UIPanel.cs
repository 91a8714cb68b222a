// Stand-in for NGUI's UIPanel: the root component of a group of widgets.
using UnityEngine;

public class UIPanel : MonoBehaviour
{
}
