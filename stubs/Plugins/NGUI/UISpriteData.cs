// Stand-in for NGUI: UISpriteData, one sprite's name and rectangle in its atlas.
[System.Serializable]
public class UISpriteData
{
	public string name;
	public int x;
	public int y;
	public int width;
	public int height;
}
