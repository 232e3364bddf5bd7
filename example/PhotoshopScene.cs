// The Photoshop scene: the crop tool (PhotoshopGUI with its toolbar and GUI scaling), its inspector values and blank
// placeholder art, and the host's part: it draws the tool from OnGUI and hands it the photo that the phone picker gives.
using System.Collections;
using UnityEngine;

public class PhotoshopScene : MonoBehaviour {
	public PhotoshopGUI gui;

	public static void Build () {
		GameObject go = new GameObject("Photoshop");
		PhotoshopGUI g = go.AddComponent<PhotoshopGUI>();
		g.optionsToolbar = go.AddComponent<OptionsToolbarGUI>();
		g.scaleGUI = go.AddComponent<ScalingGUI>();
		g.generalFunctions = go.AddComponent<GeneralFunctions>();
		g.maxZoomScale = 2;
		g.faceRectMinWidth = g.faceRectMinHeight = 100;
		g.faceRectMaxWidth = g.faceRectMaxHeight = 300;
		g.faceHandleWidth = 20;
		g.faceHandleWidthTolerance = 40;
		g.faceRectLineWidth = 2;
		g.tickRect = new Rect(0, 0, 64, 64);
		g.histBuckets = 16;
		g.histColorDepth = 256;
		g.histApplyFilter = true;
		g.imageTemplate = CharacterRig.Tex("FaceTemplate", 64, 64);
		g.imageTick = CharacterRig.Tex("Tick", 64, 64);
		g.imageTickSelect = CharacterRig.Tex("TickSelect", 64, 64);
		go.AddComponent<PhotoshopScene>().gui = g;
	}

	// Once the tool has drawn its first frame (its Init selects SelectPhoto), a picked photo is cropped, as the picker's caller would.
	IEnumerator Start () {
		Texture2D photo = PhotoPicker.PickPhoto(true);
		yield return new WaitForEndOfFrame();
		if (photo == null) yield break;
		gui.imageStub = photo;
		gui.imagePathPicked = PhotoPicker.photoPath;
		gui.SetPhotoGUIMode(PhotoGUIMode.CropPhoto);
	}

	void OnGUI () { gui.OnGUIPhotoshop(); }
}
