// Stand-in for NGUI's UISprite: a widget with nothing to draw.
public class UISprite : UIWidget
{
}
