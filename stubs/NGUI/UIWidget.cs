// Stand-in for NGUI's UIWidget: the colour and draw order shared by labels and sprites.
using UnityEngine;

public class UIWidget : MonoBehaviour
{
    public Color color = Color.white;
    public int depth;
}
