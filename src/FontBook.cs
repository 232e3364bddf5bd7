/*
 * Keeps sized fonts and returns the one whose size is nearest the request. On a tie the earlier
 * entry wins, and an empty list gives null.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class DCFont {
	public Font FontType;
	public int size;
}

public class FontBook : MonoBehaviour {
	public List<DCFont> fonts = new List<DCFont>();

	public virtual DCFont  GetClosestFontForSize (int size) {
		DCFont closest = null;
		foreach (DCFont font in fonts)
			if (closest == null || Mathf.Abs(font.size - size) < Mathf.Abs(closest.size - size))
				closest = font;
		return closest;
	}
}
