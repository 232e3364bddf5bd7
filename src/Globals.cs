/*
 * Holds the dance category names and exposes the most recently awakened Globals component through
 * getInstance, which is null before Awake.
 */
using UnityEngine;

/*******************************************
GLOBALS
 * ******************************************/
public class Globals : MonoBehaviour
{
	public string[] DanceCategoryName = new string[] {"MusicVideo", "Energetic", "HipHop", "Generic"};
	
	static Globals instance;
	
	void Awake() {
		instance = this;
	}

	public static Globals getInstance() {
		return instance;
	}
	#region UnityScript migration functions
	public virtual void Main(){}
	#endregion
}
