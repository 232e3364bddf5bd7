/*
 * Resolves a fixed hierarchy of named children under pivotGameObject for subclasses: PivotMain,
 * then PivotGroundZero and PivotCamera beneath it, then Mount and Curve beneath PivotCamera.
 * StartUp stops at the first missing transform, reported through IsNullError, and leaves the later
 * fields null.
 */
using UnityEngine;

public class DCMountBase : MonoBehaviour {
	public GameObject pivotGameObject;

	protected GameObject pivotMain;
	protected Transform pivotCamera;
	protected Transform pivotMount;
	protected Transform pivotCurve;
	protected Transform pivotGroundZero;


	protected void StartUp () {
		if(GF().IsNullError(pivotGameObject, "Start: pivotGameObject is null")) {
			return ;
		}

		
		Transform main = pivotGameObject.transform.Find("PivotMain");
		pivotMain = main != null ? main.gameObject : null;
		if(GF().IsNullError(pivotMain, "Start: pivotMain is null on " + pivotGameObject.name)) {
			return ;
		}

		pivotGroundZero = pivotMain.transform.Find("PivotGroundZero");
		if(GF().IsNullError(pivotGroundZero, "Start: pivotGroundZero is null on " + pivotGameObject.name)) {
			return ;
		}
		
		pivotCamera = pivotMain.transform.Find("PivotCamera");
		if(GF().IsNullError(pivotCamera, "Start: pivotCamera is null on " + pivotGameObject.name)) {
			return ;
		}
		
		pivotMount = pivotCamera.transform.Find("Mount");
		if(GF().IsNullError(pivotMount, "Start: pivotMount is null on " + pivotGameObject.name)) {
			return  ;
		}

		// Curve is the last lookup, so a missing one is only reported.
		pivotCurve = pivotCamera.transform.Find("Curve");
		if(GF().IsNullError(pivotCurve, "Start: pivotCurve is null on " + pivotGameObject.name)) {
		}
	}
	
	protected GeneralFunctions GF() { return GeneralFunctions.getInstance(); }
	
	/// <summary>
	/// Needs StartUp to have found PivotMain; deactivating it also hides all its children.
	/// </summary>
	protected void HideComponents() { pivotMain.SetActive(false); }

	public Transform GetPivotGroundZeroTransform() {
		return pivotGroundZero;
	}
}
