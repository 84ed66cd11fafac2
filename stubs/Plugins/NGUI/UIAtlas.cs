// Stand-in for NGUI: UIAtlas, the list of sprites packed into one texture.
using System.Collections.Generic;
using UnityEngine;

public class UIAtlas : MonoBehaviour
{
	// The atlas's sprite entries, as its prefab holds them.
	public List<UISpriteData> spriteList = new List<UISpriteData>();

	public UISpriteData GetSprite(string name)
	{
		if (string.IsNullOrEmpty(name)) return null;
		for (int i = 0; i < spriteList.Count; ++i)
		{
			if (spriteList[i] != null && spriteList[i].name == name) return spriteList[i];
		}
		return null;
	}
}
