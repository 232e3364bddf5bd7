using System.Linq;
using Boo.Lang;
using UnityEngine;

/// <summary>
/// This class describes the methods and functionalities from a character in the game.
/// </summary>
public class Characters : MonoBehaviour {
	/// <summary>
	/// Empty virtual hook so subclasses can override Start with their own setup.
	/// </summary>
	public virtual void Start (){
	
	}
	
}
