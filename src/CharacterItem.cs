/*
 * Swaps the materials on an outfit's renderers for those of a chosen palette. setTransform stores
 * the outfit, a palette model and two labels, then collects the palette model's children whose
 * names start with the outfit's name and applies palette 1 if any were found. Palettes are
 * addressed by a 1-based index: SetNextPalette cycles it, SetPalette looks it up by name, and
 * SetActivePalette turns it into a child name and copies matching materials onto the outfit.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using System.Collections;
using UnityScript.Lang;

[Serializable]
public class CharacterItem : MonoBehaviour
{
	private Transform transformOutfit;
	/// <summary>
	/// Palette children matched to the outfit, in child order; SetPalette maps list position k to
	/// palette index k+1.
	/// </summary>
	private List<Transform> listPalettes;
	/// <summary>
	/// 1-based index of the applied palette; -1 until one is set.
	/// </summary>
	private int idxPaletteCurrent = -1;
	private GameObject paletteFBX;
	private string characterName;
	private GeneralFunctions generalFunction;
	private string characterItemType;
	
	public virtual void Start()
	{
		if (generalFunction == null)
		{
			generalFunction = GeneralFunctions.getInstance();
		}
	}

	public virtual void setTransform(Transform tf, GameObject PaletteFBX, string CharacterName, string CharacterItemType)
	{
		if (generalFunction == null)
		{
			generalFunction = GeneralFunctions.getInstance();
		}
		this.transformOutfit = tf;
		this.paletteFBX = PaletteFBX;
		this.characterName = CharacterName;
		this.characterItemType = CharacterItemType;
		this.EnumeratePalettes();
	}

	public virtual Transform getTransform()
	{
		return this.transformOutfit;
	}
	
	private void EnumeratePalettes()
	{
		if (this.paletteFBX == null)
		{
			Debug.LogWarning(((("CharacterItem.EnumeratePalettes : " +  this.characterName) +  " : ") + this.characterItemType) + " - PaletteFBX for this character is null");
		}
		else
		{
			if (listPalettes == null)
			{
				this.listPalettes = new List<Transform>();
			}
			Transform transform = this.paletteFBX.transform;
			IEnumerator enumerator = transform.GetEnumerator();
			while (enumerator.MoveNext())
			{
				Transform pTransform = (Transform) enumerator.Current;
                // Cuts the child name to the outfit name's length before comparing, so outfit
                // "Shirt" matches a child "ShirtPalette0001".
                String outfitNamePrefix= pTransform.name.Substring(0, Mathf.Min(this.transformOutfit.name.Length, pTransform.name.Length));
				if (outfitNamePrefix == this.transformOutfit.name)
				{
					this.listPalettes.Add(pTransform);
				}
			}
			if (this.listPalettes.Count > 0)
			{
				this.SetActivePalette(1);
			}
		}
	}

	public virtual void SetNextPalette()
	{
		if (listPalettes == null)
		{
			return;
		}
		if (this.listPalettes.Count < 1)
		{
			return;
		}
		// Wraps to 1 when past the last palette or not yet set; with 3 palettes, 3 goes to 1 and 1
		// goes to 2.
		if (this.idxPaletteCurrent >= this.listPalettes.Count || this.idxPaletteCurrent < 1)
		{
			this.idxPaletteCurrent = 1;
		}
		else
		{
			this.idxPaletteCurrent++;
		}
		this.SetActivePalette(this.idxPaletteCurrent);
	}

	public virtual void SetPalette(string outfitPaletteName)
	{
		bool paletteFound = false;
		int idx = -1;
		if (listPalettes == null)
		{
			return;
		}
		// Linear search that stops at the first name match, leaving idx on that position.
		while (!paletteFound && idx + 1 < this.listPalettes.Count)
		{
			idx++;
			Transform palette = this.listPalettes[idx];
			if (palette.name == outfitPaletteName)
			{
				paletteFound = true;
			}
		}
		if (!paletteFound)
		{
			return;
		}
		// List positions start at 0 while palette indices start at 1.
		this.SetActivePalette(idx + 1);
	}

	public virtual void SetActivePalette(int idx)
	{
		if (this.transformOutfit == null)
		{
			Debug.LogWarning(((("CharacterItem.SetActivePalette : " +  this.characterName) +  " : ") + this.characterItemType) + " - transform is null");
		}
		else
		{
			this.idxPaletteCurrent = idx;
			UnityScript.Lang.Array allRenderers = this.generalFunction.GetAllRenderers(this.transformOutfit);
			// Looks the child up by its padded name rather than by list position, e.g. outfit
			// "Shirt" with index 2 gives "ShirtPalette0002".
			Transform transform = this.paletteFBX.transform.Find(this.GetPaletteString(idx));
			Material[] paletteMaterials = transform.renderer.materials;
			IEnumerator enumerator = allRenderers.GetEnumerator();
			while (enumerator.MoveNext())
			{
				Renderer renderer = (Renderer) enumerator.Current;
				int m = 0;
				int length = paletteMaterials.Length;
				while (m < length)
				{
					string name = paletteMaterials[m].name;
					// Only materials longer than 20 characters whose names begin with the item
					// type take part; the rest are skipped.
					if (name.Length > 20 && name.IndexOf(this.characterItemType) == 0)
					{
						// Reduces the name to its core, e.g. "Outfit_01Jacket0002 (Instance)":
						// startIdx is 9, "(Instance)" is at 20, cutting to length 15 gives
						// "Outfit_01Jacket", and from index 9 that leaves "Jacket".
						int startIdx = this.FindIndexOfFirstAlphaAfterNumber(name);
						int instanceIdx = name.IndexOf("(Instance)");
						name = name.Substring(0, instanceIdx - 1 - 4);
						name = name.Substring(startIdx, name.Length - startIdx);
						int materialIdx = 0;
						Material[] rendererMaterials = renderer.materials;
						IEnumerator enumerator2 = rendererMaterials.GetEnumerator();
						while (enumerator2.MoveNext())
						{
							string otherName = ((Material) enumerator2.Current).name;
							if (otherName.Length > 20 && otherName.IndexOf(this.characterItemType) == 0)
							{
								int otherStartIdx = this.FindIndexOfFirstAlphaAfterNumber(otherName);
								int otherInstanceIdx = otherName.IndexOf("(Instance)");
								otherName = otherName.Substring(0, otherInstanceIdx - 1 - 4);
								otherName = otherName.Substring(otherStartIdx, otherName.Length - otherStartIdx);
							}
							// Renderer names that failed the check above are compared unstripped.
							// On a match that slot is replaced, and reassigning the array is what
							// applies it to the renderer.
							if (otherName == name)
							{
								rendererMaterials[materialIdx] = paletteMaterials[m];
								renderer.materials = rendererMaterials;
							}
							materialIdx++;
						}
					}
					m++;
				}
			}
		}
	}
	
	/// <summary>
	/// Returns the index of the first non-digit that follows the first digit. It returns 0 when the
	/// string is empty or has no such character, so "Outfit_01Jacket" gives 9.
	/// </summary>
	private int FindIndexOfFirstAlphaAfterNumber(string str)
	{
		int length = str.Length;
		int result;
		if (length == 0)
		{
			result = 0;
		}
		else
		{
			bool foundNumber = false;
			bool foundAlphaAfterNumber = false;
			for (int i = 0; i < length; i++)
			{
				string charText = null;
				if (!foundNumber)
				{
					charText = string.Empty + str[i];
					foundNumber = int.TryParse(charText, out _);
				}
				if (foundNumber)
				{
                    charText = string.Empty + str[i];
					foundAlphaAfterNumber = !int.TryParse(charText, out _);
				}
                if (foundAlphaAfterNumber)
				{
					result = i;
					return result;
				}
			}
			result = 0;
		}
		return result;
	}

	public virtual string GetPaletteString(int idx)
	{
		string text = this.transformOutfit.name + "Palette";
		string result;
		// Pads the index to four digits, e.g. 7 gives "0007" and 42 gives "0042"; indices above
		// 999 give an empty string.
		if (idx <= 9)
		{
			text = text + "000" + idx;
			result = text;
		}
		else if (idx <= 99)
		{
			text = text + "00" + idx;
			result = text;
		}
		else if (idx <= 999)
		{
			text = text + "0" + idx;
			result = text;
		}
		else
		{
			result = string.Empty;
		}
		return result;
	}
}
