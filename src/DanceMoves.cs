using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// This class is the base for all the dance moves available.
/// </summary>
[System.Serializable]
public class DanceMoves : MonoBehaviour {
	/// <summary>
	/// The list containing all dance moves found on this dance reference.
	/// </summary>
	public List<DanceMove> listDanceMoves;
	/// <summary>
	/// Initially ignores the N first characters found on the name, as the beginning is just a numeral reference.
	/// </summary>
	public int ignoreFirstNCharactersFileName = 2;

	public virtual AudioClip GetAudioClip(string pAnimName) {
		
		foreach (DanceMove dc in listDanceMoves) {
			// Compares the file name without its numeric prefix. For example, with 2, "01Salsa"
			// becomes "Salsa". A name shorter than the prefix makes Substring throw.
			string fileName = dc.danceFileName.Substring(ignoreFirstNCharactersFileName, dc.danceFileName.Length - ignoreFirstNCharactersFileName);
			if (fileName == pAnimName) {
				return dc.danceAudio;
			}
		}
		// Returns null when no move matches. GetDanceMove below does the same.
		return null;
	}
	
	public virtual DanceMove GetDanceMove(string sAnim) {
		foreach (DanceMove dc in listDanceMoves) {
			string fileName = dc.danceFileName.Substring(ignoreFirstNCharactersFileName, dc.danceFileName.Length - ignoreFirstNCharactersFileName);
			if (fileName == sAnim) {
				return dc;
			}
		}
		return null;
	}
}
