using System;
using UnityEngine;

/// <summary>
/// This class defines a dance move.
/// </summary>
[System.Serializable]
public class DanceMove {
	/// <summary>
	/// The dance category.
	/// </summary>
	public DanceCategory danceCategory;
	/// <summary>
	/// The name of the dance.
	/// </summary>
	public string danceName;
	/// <summary>
	/// The name of the file referencing this dance.
	/// </summary>
	public string danceFileName;
	/// <summary>
	/// The audio clip that will be played for this dance.
	/// </summary>
	public AudioClip danceAudio;
	/// <summary>
	/// The curtain position.
	/// </summary>
	public float curtainPosition = 7.5f;
	
	public bool canMirror = true;

	public virtual DanceCategory getDanceCategory() {
		return danceCategory;
	}

	public virtual string getDanceCategoryName() {
		// The enum value is the index into DanceCategoryName, so both must keep the same order and
		// length.
		return Globals.getInstance().DanceCategoryName[(int)danceCategory];
	}

}
