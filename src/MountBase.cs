/*
 * Finds and caches a fixed hierarchy of child transforms under pivotGameObject for subclasses to
 * mount objects on. StartUp must run before any other member: it looks up PivotMain, then
 * PivotGroundZero and PivotCamera under it, then Mount and Curve under PivotCamera. Each lookup
 * stops setup at the first missing object, so every later field stays null. HideComponents
 * deactivates the whole PivotMain subtree, and GetPivotGroundZeroTransform exposes the ground
 * anchor.
 */
using UnityEngine;

[System.Serializable]
public class MountBase : MonoBehaviour {

	public GameObject pivotGameObject;
	protected GameObject pivotMain;
	protected Transform pivotCamera;
	protected Transform pivotMount;
	protected Transform pivotCurve;
	protected Transform pivotGroundZero;
		
	//Initialisation
	protected void StartUp()
	{		
		// When IsNullError returns true, setup returns at once, so later pivots keep their
		// previous (null) values.
		if(GF().IsNullError(pivotGameObject, "Start: pivotGameObject is null"))
			return;
		
		//Set main pivot
		Transform main = pivotGameObject.transform.Find("PivotMain");
		// Transform.Find returns null when no direct child has that name, so gameObject is read
		// only after a match.
		pivotMain = main != null ? main.gameObject : null;
		if(GF().IsNullError(pivotMain, "Start: pivotMain is null on " + pivotGameObject.name))
			return;
		
		//Set ground zero
		pivotGroundZero = pivotMain.transform.Find("PivotGroundZero");
		if(GF().IsNullError(pivotGroundZero, "Start: pivotGroundZero is null on " + pivotGameObject.name))
			return;
		
		//Set main pivot camera
		pivotCamera = pivotMain.transform.Find("PivotCamera");
		if(GF().IsNullError(pivotCamera, "Start: pivotCamera is null on " + pivotGameObject.name))
			return;

		//Set pivot
		pivotMount = pivotCamera.transform.Find("Mount");
		if(GF().IsNullError(pivotMount, "Start: pivotMount is null on " + pivotGameObject.name))
			return;
		
		//Set pivot camera
		pivotCurve = pivotCamera.transform.Find("Curve");
		if(GF().IsNullError(pivotCurve, "Start: pivotCurve is null on " + pivotGameObject.name))
			return;
	}
	
	//Get GeneralFunctions object
	protected GeneralFunctions GF()
	{
		return GeneralFunctions.getInstance();
	}
	
	//Hides
	protected void HideComponents()
	{
		// Needs pivotMain set by StartUp.
		pivotMain.SetActive(false);
	}
	
	//Gets position values
	public Transform GetPivotGroundZeroTransform()
	{
		return pivotGroundZero;
	}
}
