// Stand-in for NGUI's UILabel: holds the text it would draw, for the host to read.
public class UILabel : UIWidget
{
    public string text = "";
}
