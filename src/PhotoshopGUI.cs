/*
 * Runs an immediate-mode photo cropping screen: the user pans and zooms a photo, positions and
 * resizes a face frame over it, and crops that region into a snapshot whose modal colour is then
 * computed. OnGUIPhotoshop is called each GUI pass; it runs Init, then draws according to GUIMode,
 * and SetPhotoGUIMode clears bInitPhotoRects on entering crop or snapshot so ResetPhotoRects
 * rebuilds the layout once. Touch handlers flip y into GUI coordinates and change offSet,
 * zoomScale, faceRectPos and faceRect, which SetImageRect and SetFaceRect apply on the next draw.
 */
using UnityEngine;

[System.Serializable]
public class PhotoshopGUI : MonoBehaviour
{
	public MainController main;
	
	//New Photoshop Functionality
	public PhotoGUIMode GUIMode = PhotoGUIMode.None;
	public Texture2D imageStub;
	/// <summary>
	/// Overwritten with imageStub on every Init call, so the crop source is always imageStub.
	/// </summary>
	Texture2D Image = null;
	Rect ImageRect;
	Rect ClippingRect;
	Vector2 ImageScale;
	/// <summary>
	/// Pan offset in GUI pixels from the centred image position; SetImageRect clamps it each draw.
	/// </summary>
	Vector2 offSet = new Vector2(0,0);
	public GeneralFunctions generalFunctions;
	public float maxZoomScale;
	public DrawLines draw;
	
	//Face Framing Rect
	[HideInInspector]
	public Vector2 faceRectPos;
	[HideInInspector]
	public Rect faceRect;
	public int faceRectLineWidth;

	private Rect[] faceHandleRects;
	private Rect[] faceHandleRectsTol;
	public int faceHandleWidth;
	public int faceHandleWidthTolerance;

	private Vector2 handleTL;
	private Vector2 handleTLTolerance;
	/// <summary>
	/// Corner handles are indexed TL=0, TR=1, BR=2, BL=3, which OnDragBegin matches by casting
	/// RectVertex to int.
	/// </summary>
	private int handleCount = 4;

	//DragFace
	[HideInInspector]
	public bool bInHandleRect;
	public RectVertex rectInVertex = RectVertex.TopLeft;

	//Bounds of Face Rect
	public int faceRectMinHeight;
	public int faceRectMaxHeight;
	public int faceRectMinWidth;
	public int faceRectMaxWidth;
		
	//Photo template
	public Texture2D imageTemplate;
	GUIStyle imageTemplateStyle;
	Texture2D imageSnapshot;
	Texture2D imageModalSnapshot;
	GUIStyle imageSnapshotStyle;
	private bool bSnapshotInit;
	[HideInInspector]
	public int xOffset; //x-offset for the cropped photo's bottom left corner from the bottom left corner of the origin image
	[HideInInspector]
	public int yOffset; //y-offset for the cropped photo's bottom left corner from the bottom left corner of the origin image
	public string imagePathPicked = "None";
	
	private bool bInitPhotoRects;
	
	public OptionsToolbarGUI optionsToolbar;
	public ScalingGUI scaleGUI;
	
	//tick button
	public Rect tickRect;
	GUIStyle tickStyle;
	public Texture2D imageTick;
	public Texture2D imageTickSelect;
	
	private bool bInitialised;
	
	//Scaling
	private GUIStyle photoStyle;
	public float zoomScale = 1f;
	private float xZoomRatio;
	private float yZoomRatio;
	
	public DrawMode drawMode = DrawMode.Photo;
	
	//for custom photoshop original
	Color32 modalColor;
	public int histColorDepth;
	public int histBuckets;
	public bool histApplyFilter;	
	
	public void OnGUIPhotoshop()
	{
		Init();
		
		switch(GUIMode)
		{
		case PhotoGUIMode.SelectPhoto:
			optionsToolbar.ShowForwardButton(false);
			optionsToolbar.ShowBackButton(true);
			OnGUIModeSelectPhoto();
			break;
		
		case PhotoGUIMode.SelectingPhoto:
			OnGUIModeSelectingPhoto();
			break;
		
		case PhotoGUIMode.CropPhoto:
			optionsToolbar.ShowBackButton(true);
			optionsToolbar.ShowForwardButton(false);
			// Does work only on the first pass after entering the mode, because ResetPhotoRects
			// sets bInitPhotoRects.
			ResetPhotoRects(this.Image);
			OnGUIModeCropPhoto();
			break;
		
		case PhotoGUIMode.Snapshot:
			optionsToolbar.ShowBackButton(true);
			optionsToolbar.ShowForwardButton(false);
			ResetPhotoRects(imageSnapshot);
			OnGUISnapshot();
			break;
		}
		
		// The toolbar is drawn after the mode content, inside the scaled GUI matrix, which is
		// reset afterwards.
		scaleGUI.SetGUIMatrix();
		optionsToolbar.DrawOptionToolbar();
		scaleGUI.ResetGUIMatrix();
				
	}

	//Setting photo modes
	public void SetPhotoGUIMode(PhotoGUIMode newGUIMode)
	{
		// Re-selecting the current mode returns early, keeping zoom and layout intact.
		if(GUIMode == newGUIMode)
			return;
		
		GUIMode = newGUIMode;
		
		switch(GUIMode)
		{
		case PhotoGUIMode.SelectPhoto:
			break;
		
		case PhotoGUIMode.SelectingPhoto:
			break;
			
		case PhotoGUIMode.CropPhoto:
			zoomScale = 1f;
			// Clearing the flag makes the next OnGUIPhotoshop pass rebuild rects and style for the
			// new image.
			bInitPhotoRects = false;
			break;
		
		case PhotoGUIMode.Snapshot:
			zoomScale = 1f;
			bInitPhotoRects = false;
			break;
		}		
	}
	
	//Executes Select Mode
	public void OnGUIModeSelectPhoto()
	{
	}
	
	//Shows selecting screen
	public void OnGUIModeSelectingPhoto()
	{
		GUI.Label(new Rect(0, 200, 800, 100), imagePathPicked);
	}
	
	//Executes crop mode
	public void OnGUIModeCropPhoto()
	{		
		if(optionsToolbar.IsBackPressed())
			SetPhotoGUIMode(PhotoGUIMode.SelectPhoto);
		else
		{
			// Order matters: SetImageRect needs the clipping rect, and SetFaceRect clamps the
			// frame against ImageRect.
			UpdateMode();
			SetClippingRect();
			SetImageRect(this.Image);
			
			GUI.Label(ImageRect, "", photoStyle);
			
			if(drawMode == DrawMode.Face)
			{
				SetFaceRect();
				DrawFaceRect();
				GUI.Label(faceRect, "", imageTemplateStyle);
				
				if(GUI.Button(tickRect, "", tickStyle))
				{
					// The snapshot is taken from the current faceRect before the mode changes; the
					// modal colour comes from its smaller centre crop.
					TakeSnapshot();
					SetPhotoGUIMode(PhotoGUIMode.Snapshot);
					modalColor = generalFunctions.GetModalColor(imageModalSnapshot, histBuckets, histColorDepth, histApplyFilter);
				}
			}
			
			GUI.Label(new Rect(0, 200, 800, 100), imagePathPicked);
		}
	}
	
	//Executes snapshot mode
	public void OnGUISnapshot()
	{
		if(optionsToolbar.IsBackPressed())
		{
			SetPhotoGUIMode(PhotoGUIMode.CropPhoto);
			// Puts the crop source back as the photo background, replacing the snapshot style set
			// when Snapshot mode opened.
			SetPhotoStyle(this.Image);
		}
		else
		{
			SetClippingRect();
			SetImageRect(imageSnapshot);
			
			GUI.Label(ImageRect, "", photoStyle);
		
			// Screen-centred 200×100 button, 150 pixels above the bottom edge.
			if(GUI.Button(new Rect(Screen.width/2 - 100, Screen.height - 150,200,100), "Done"))
				SetPhotoGUIMode(PhotoGUIMode.SelectPhoto);
		}
	}
	
	//Get the snapshot taken
	public Texture2D GetImageSnapshot()
	{
		return imageSnapshot;
	}
	
	
	//Switch between drawing modes
	public void UpdateMode()
	{		
		// The toolbar's IsMute toggle picks the mode: true edits the face frame, false pans and
		// zooms the photo.
		if(optionsToolbar.IsMute)
			drawMode = DrawMode.Face;
		else
			drawMode = DrawMode.Photo;
	}
	
	//Initialise
	public void Init()
	{
		// Assigned before the bInitialised check, so it happens on every call.
		Image = imageStub;
		if(bInitialised)
			return;
		
		scaleGUI.SetGUIMatrix();
		optionsToolbar.DrawOptionToolbar();
		scaleGUI.ResetGUIMatrix();
		
		optionsToolbar.ShowForwardButton(true);
		SetPhotoGUIMode(PhotoGUIMode.SelectPhoto);
		SetTickStyle();
		SetImageTemplateStyle();
		
		bInitialised = true;
	}
	
	//Reset Photo rects
	public void ResetPhotoRects(Texture2D currentImage)
	{
		
		// A null image leaves the flag false, so the build is retried on the next pass.
		if(bInitPhotoRects || currentImage == null)
			return;
		
		bInitPhotoRects = true;
		
		SetClippingRect();
		SetImageRect(currentImage);
		SetPhotoStyle(currentImage);
		
		// The starting frame fits within both the shown image and the maximum frame size, and the
		// next line centres it on screen.
		faceRect.width = Mathf.Min(ImageRect.width, faceRectMaxWidth);
		faceRect.height = Mathf.Min(ImageRect.height, faceRectMaxHeight);
			
		faceRectPos = new Vector2(Screen.width/2 - faceRect.width/2, Screen.height/2 - faceRect.height/2);
		// Negative half-widths centre each handle on its corner; with faceHandleWidth 21, integer
		// division gives -10, so the handle is 20 pixels wide.
		handleTL.Set(-faceHandleWidth/2, -faceHandleWidth/2);
		handleTLTolerance.Set(-faceHandleWidthTolerance/2, -faceHandleWidthTolerance/2);
		
		faceHandleRects = new Rect[handleCount];
		faceHandleRectsTol = new Rect[handleCount];
		
		SetFaceRect();
	}
	
	//Take a snapshot of the current image
	public void TakeSnapshot()
	{
		// Ratios convert GUI pixels to texture pixels; a 1024-wide texture shown 512 wide gives 2.
		float xRatio = (float)Image.width/ImageRect.width;
		float yRatio = (float)Image.height/ImageRect.height;
		
		xOffset = (int)(xRatio * (faceRect.x - ImageRect.x));
		// GUI y grows downward while texture rows start at the bottom, so this is the frame's
		// distance above the image's bottom edge: ImageRect y 100, height 400 and faceRect y 150,
		// height 100 give 400 - (50 + 100) = 250, times yRatio.
		yOffset = (int)(yRatio * (ImageRect.height - ((faceRect.y - ImageRect.y) + faceRect.height)));
		
		int width = (int)(xRatio * faceRect.width);
		int height = (int)(yRatio * faceRect.height);
		
		// Earlier snapshots are destroyed before new textures are created.
		if(imageSnapshot != null)
			Destroy(imageSnapshot);
		
		if(imageModalSnapshot != null)
			Destroy(imageModalSnapshot);
		
		imageSnapshot = new Texture2D(width, height, TextureFormat.ARGB32, false);
		// The modal texture is the centre half of the crop: a 200-wide crop gives 100 pixels
		// starting at xOffset + 50.
		imageModalSnapshot = new Texture2D(width/2, height/2, TextureFormat.ARGB32, false);
		
		imageSnapshot.SetPixels(0, 0, width, height, Image.GetPixels(xOffset, yOffset, width, height, 0), 0);
		imageSnapshot.Apply(false);
		
		int startWidth = xOffset + width/4;
		int startHeight = yOffset + height/4;
		
		imageModalSnapshot.SetPixels(0, 0, width/2, height/2, Image.GetPixels(startWidth, startHeight, width/2, height/2, 0), 0);
		imageModalSnapshot.Apply(false);
		
		bSnapshotInit = true;
	}
	
	//Draws the face rectangle and its handles
	public void DrawFaceRect()
	{		
		//Draw the face framing rectangle
		DrawLines.DrawLine(new Vector2(faceRect.x, faceRect.y), new Vector2(faceRect.x + faceRect.width, faceRect.y), faceRectLineWidth);
		DrawLines.DrawLine(new Vector2(faceRect.x + faceRect.width, faceRect.y), new Vector2(faceRect.x + faceRect.width, faceRect.y + faceRect.height), faceRectLineWidth);
		DrawLines.DrawLine(new Vector2(faceRect.x + faceRect.width, faceRect.y + faceRect.height), new Vector2(faceRect.x, faceRect.y + faceRect.height), faceRectLineWidth);
		DrawLines.DrawLine(new Vector2(faceRect.x, faceRect.y + faceRect.height), new Vector2(faceRect.x, faceRect.y), faceRectLineWidth);
		
		//TL - 0
		faceHandleRects[0] = SetHandleRect(new Vector2(faceRect.x, faceRect.y));
		//TR - 1
		faceHandleRects[1] = SetHandleRect(new Vector2(faceRect.x + faceRect.width, faceRect.y));
		//BR - 2
		faceHandleRects[2] = SetHandleRect(new Vector2(faceRect.x + faceRect.width, faceRect.y + faceRect.height));
		//BL - 3
		faceHandleRects[3] = SetHandleRect(new Vector2(faceRect.x, faceRect.y + faceRect.height));
		
		// The larger tolerance rects set after this loop are not drawn; OnDragBegin hit-tests
		// them, so they follow the frame as last drawn in face mode.
		for(int i=0; i<handleCount; i++)
		{
			DrawLines.DrawLine(new Vector2(faceHandleRects[i].x, faceHandleRects[i].y), new Vector2(faceHandleRects[i].x + faceHandleRects[i].width, faceHandleRects[i].y), faceRectLineWidth);
			DrawLines.DrawLine(new Vector2(faceHandleRects[i].x + faceHandleRects[i].width, faceHandleRects[i].y), new Vector2(faceHandleRects[i].x + faceHandleRects[i].width, faceHandleRects[i].y + faceHandleRects[i].height), faceRectLineWidth);
			DrawLines.DrawLine(new Vector2(faceHandleRects[i].x + faceHandleRects[i].width, faceHandleRects[i].y + faceHandleRects[i].height), new Vector2(faceHandleRects[i].x, faceHandleRects[i].y + faceHandleRects[i].height), faceRectLineWidth);
			DrawLines.DrawLine(new Vector2(faceHandleRects[i].x, faceHandleRects[i].y + faceHandleRects[i].height), new Vector2(faceHandleRects[i].x, faceHandleRects[i].y), faceRectLineWidth);
		}
		
		//TL - 0
		faceHandleRectsTol[0] = SetHandleRectTolerance(new Vector2(faceRect.x, faceRect.y));
		//TR - 1
		faceHandleRectsTol[1] = SetHandleRectTolerance(new Vector2(faceRect.x + faceRect.width, faceRect.y));
		//BR - 2
		faceHandleRectsTol[2] = SetHandleRectTolerance(new Vector2(faceRect.x + faceRect.width, faceRect.y + faceRect.height));
		//BL - 3
		faceHandleRectsTol[3] = SetHandleRectTolerance(new Vector2(faceRect.x, faceRect.y + faceRect.height));
	}
	
	//Setups handle rect
	public Rect SetHandleRect(Vector2 pos)
	{
		Vector2 drawPos = pos + handleTL;
		// Width and height both come from handleTL.x, so handles are square.
		return new Rect(drawPos.x, drawPos.y, 2*Mathf.Abs(handleTL.x), 2*Mathf.Abs(handleTL.x));
	}
	//Setups handle rect
	public Rect SetHandleRectTolerance(Vector2 pos)
	{
		Vector2 drawPos = pos + handleTLTolerance;
		return new Rect(drawPos.x, drawPos.y, 2*Mathf.Abs(handleTLTolerance.x), 2*Mathf.Abs(handleTLTolerance.x));
	}
	
	//Positions the face rect and the tick button
	public void SetFaceRect()
	{		
		// Position comes from faceRectPos; size is capped to the shown image and the screen.
		faceRect.Set(faceRectPos.x, faceRectPos.y, faceRect.width, faceRect.height);
		faceRect.width = Mathf.Min(faceRect.width, Mathf.Min(ImageRect.width, ClippingRect.width));
		faceRect.height = Mathf.Min(faceRect.height, Mathf.Min(ImageRect.height, ClippingRect.height));
		
		float scale = scaleGUI.scaleGUI.x;
		// The tick is a square of side scale × buttonHeight, centred horizontally and resting on
		// the inside of the frame's bottom edge.
		tickRect.Set(faceRect.center.x - scale * optionsToolbar.buttonHeight/2, faceRect.yMax - scale * optionsToolbar.buttonHeight, scale * optionsToolbar.buttonHeight, scale * optionsToolbar.buttonHeight);
	}

	//Gets the best ratio based on the image ratio and clipping area
	public void SetImageRect(Texture2D currentImage)
	{
		float imageWidth = currentImage.width;
		float imageHeight = currentImage.height;
		
		// Dividing by the larger ratio fits the whole image: 2000×1000 on a 1000×800 screen gives
		// ratios 2 and 1.25, so it is shown at 1000×500.
		ImageScale.x = imageWidth/ClippingRect.width;
		ImageScale.y = imageHeight/ClippingRect.height;
		
		float bestDownScalingRatio = Mathf.Max(ImageScale.x, ImageScale.y);
		ImageRect.Set(ClippingRect.x, ClippingRect.y, imageWidth/bestDownScalingRatio, imageHeight/bestDownScalingRatio);

		// Zoom is clamped to 1..maxZoomScale, the fitted size scaled by it, then centred in the
		// clipping rect.
		zoomScale = generalFunctions.Clamp(zoomScale, 1, maxZoomScale);
		ImageRect.Set(ImageRect.x, ImageRect.y, ImageRect.width * zoomScale, ImageRect.height * zoomScale);
		ImageRect.Set(ClippingRect.x + ClippingRect.width/2 - ImageRect.width/2, ClippingRect.y + ClippingRect.height/2 - ImageRect.height/2, ImageRect.width, ImageRect.height);
		
		// A ratio above 1 means the image overflows the screen on that axis and may be panned.
		xZoomRatio = ImageRect.width/ClippingRect.width;
		yZoomRatio = ImageRect.height/ClippingRect.height;
		
		int minImageX = (int)ImageRect.x;
		int minImageY = (int)ImageRect.y;
		int maxImageX = (int)ImageRect.x;
		int maxImageY = (int)ImageRect.y;
		
		if(xZoomRatio > 1)
		{
			// Overhang limits: screen 1000 and image 1500 give min -500; the centred x is -250,
			// offSet is clamped to ±250, so x stays within -500..0.
			minImageX = (int)(ClippingRect.width - ImageRect.width);
			maxImageX = (int)ClippingRect.x;
			
			offSet.x = generalFunctions.Clamp(offSet.x, minImageX/2, -minImageX/2);			
		}
		else
			offSet.x = 0;
		
		
		if(yZoomRatio > 1)
		{
			minImageY = (int)(ClippingRect.height - ImageRect.height);
			maxImageY = (int)ClippingRect.y;

			offSet.y = generalFunctions.Clamp(offSet.y, minImageY/2, -minImageY/2);
		}
		else
			offSet.y = 0;
		
		int xImage = (int)generalFunctions.Clamp(ImageRect.x + offSet.x, minImageX, maxImageX);
		int yImage = (int)generalFunctions.Clamp(ImageRect.y + offSet.y, minImageY, maxImageY);
		
		ImageRect.Set(xImage, yImage, ImageRect.width, ImageRect.height);
		
	}

	//Drag over rect to highlight photo region
	public void OnDragMove(Vector2 fingerPos, Vector2 delta)
	{
		if(GUIMode != PhotoGUIMode.CropPhoto && GUIMode != PhotoGUIMode.Snapshot)
			return;
		
		// Input y counts up from the bottom, GUI y down from the top, so both the position and the
		// delta are flipped.
		delta.y = delta.y * -1;
		fingerPos.y = Screen.height - fingerPos.y;
		
		switch(drawMode)
		{
		case DrawMode.Photo:
			DragMovePhoto(fingerPos, delta);
			break;
			
		case DrawMode.Face:
			DragMoveFace(fingerPos, delta);
			break;
		}
	}
	
	//Prepares for draggging
	public void OnDragBegin(Vector2 fingerPos, Vector2 startPos)
	{
		if(GUIMode != PhotoGUIMode.CropPhoto && GUIMode != PhotoGUIMode.Snapshot)
			return;
		
		fingerPos.y = Screen.height - fingerPos.y;
		startPos.y = Screen.height - startPos.y;
		rectInVertex = RectVertex.TopLeft;
		
		// Scans tolerance rects TL to BL and stops at the first containing the start point; if
		// none does, it ends at BottomLeft with bInHandleRect false.
		bInHandleRect = faceHandleRectsTol[0].Contains(startPos);
		
		while(!bInHandleRect && rectInVertex < RectVertex.BottomLeft)
		{
			rectInVertex = (RectVertex)((int)rectInVertex + 1);
			bInHandleRect = faceHandleRectsTol[(int)rectInVertex].Contains(startPos);
		}
	}
	
	//End of dragging
	public void OnDragEnd(Vector2 fingerPos)
	{
		if(GUIMode != PhotoGUIMode.CropPhoto && GUIMode != PhotoGUIMode.Snapshot)
			return;
		
		fingerPos.y = Screen.height - fingerPos.y;
		rectInVertex = RectVertex.TopLeft;
		bInHandleRect = false;
	}
	
	//Drags the photo around
	public void DragMovePhoto(Vector2 fingerPos, Vector2 delta)
	{
		//Drag photo whole
		offSet += delta;
	}
	
	//Drags the face rect around
	public void DragMoveFace(Vector2 fingerPos, Vector2 delta)
	{
		if(!bInHandleRect)
		{
			//Drag Face whole
			faceRectPos = faceRectPos + delta;
		}
		else
		{
			//Drag handle rect
			switch(rectInVertex)
			{
			// Moving the corner while shrinking the size by the same delta keeps the opposite
			// corner fixed: delta (10, 5) moves TL right 10 and down 5, cutting width by 10 and
			// height by 5.
			case RectVertex.TopLeft:
				faceRectPos = faceRectPos + delta;
				faceRect.height -= delta.y;
				faceRect.width -= delta.x;
				break;
			
			case RectVertex.TopRight:
				faceRectPos.y += delta.y;
				faceRect.height -= delta.y;
				faceRect.width += delta.x;
				break;
				
			case RectVertex.BottomRight:
				faceRect.height += delta.y;
				faceRect.width += delta.x;
				break;
			
			case RectVertex.BottomLeft:
				faceRectPos.x += delta.x;
				faceRect.height += delta.y;
				faceRect.width -= delta.x;
				break;
			}
		}

		//So it becomes a square and doesn't exceed bounds
		faceRect.height = generalFunctions.Clamp(faceRect.height, faceRectMinHeight, Mathf.Min(faceRectMaxHeight, ImageRect.height));
		faceRect.width = generalFunctions.Clamp(faceRect.width, faceRectMinWidth, Mathf.Min(faceRectMaxWidth, ImageRect.width));
		faceRectPos.y = generalFunctions.Clamp(faceRectPos.y, ImageRect.y, ImageRect.yMax - faceRect.height);
		faceRectPos.x = generalFunctions.Clamp(faceRectPos.x, ImageRect.x, ImageRect.xMax - faceRect.width);
		
		//Edge Cases
		if(xZoomRatio > 1)
			faceRectPos.x = generalFunctions.Clamp(faceRectPos.x, ClippingRect.x, ClippingRect.xMax - faceRect.width);
		
		// Along an axis where the zoomed image overflows the screen, the frame is also kept on
		// screen.
		if(yZoomRatio > 1)
			faceRectPos.y = generalFunctions.Clamp(faceRectPos.y, ClippingRect.y, ClippingRect.yMax - faceRect.height);
	}
	
	//Screen tap
	public void OnTap(Vector2 fingerPos)
	{
		// Taps go only to the toolbar.
		optionsToolbar.OnTap(fingerPos);
	}
	
	public void OnDoubleTap(Vector2 fingerPos)
	{
		// Face mode ignores double taps.
		fingerPos.y = Screen.height - fingerPos.y;
		
		switch(drawMode)
		{
		case DrawMode.Photo:
			DoubleTapPhoto(fingerPos);
			break;
		}
	}
	
	//DoubleTapMode
	public void DoubleTapPhoto(Vector2 fingerPos)
	{
		// Toggles between no zoom and full zoom.
		if(zoomScale == maxZoomScale)
			zoomScale = 1f;
		else
			zoomScale = maxZoomScale;
		
		Vector2 center = new Vector2(Screen.width / 2, Screen.height / 2);
		// Shifts the tapped point toward the centre, scaled by the new zoom: centre (500,400), tap
		// (600,400), zoom 2 adds (-200,0).
		offSet += zoomScale * (center - fingerPos);
	}
	
	
	//Zooming
	public void OnPinchMove(Vector2 fingerPos1, Vector2 fingerPos2, float delta)
	{
		fingerPos1.y = Screen.height - fingerPos1.y;
		fingerPos2.y = Screen.height - fingerPos2.y;
		
		switch(drawMode)
		{
		case DrawMode.Photo:
			PinchMovePhoto(fingerPos1, fingerPos2, delta);
			break;
			
		case DrawMode.Face:
			PinchMoveFace(fingerPos1, fingerPos2, delta);
			break;
		}
	}
	
	//Pinch via photo mode
	public void PinchMovePhoto(Vector2 fingerPos1, Vector2 fingerPos2, float delta)
	{
		Vector2 pinchDist = fingerPos1 - fingerPos2;
		Vector2 pinchPos = fingerPos2 + pinchDist * 0.5f; //Get mid of the 2 fingers
		Vector2 center = new Vector2(Screen.width / 2, Screen.height / 2); //Offset is kept from screen mid
		float lastZoomScale = zoomScale;
		// The step is delta over finger distance: delta 50 with fingers 200 apart adds 0.25.
		zoomScale = generalFunctions.Clamp(zoomScale + delta/pinchDist.magnitude, 1, maxZoomScale);
		offSet += (zoomScale/lastZoomScale - 1) * (offSet + center - pinchPos); //Keeps the photo point under the pinch
	}
	//Pinch via face mode
	public void PinchMoveFace(Vector2 fingerPos1, Vector2 fingerPos2, float delta)
	{
	}
	
	//Sets
	public void SetClippingRect()
	{
		// The clipping area is the full screen in GUI pixels.
		ClippingRect.Set(0, 0, Screen.width, Screen.height);		
	}
	
	//Setup photo
	public void SetPhotoStyle(Texture2D setImage)
	{
		// Builds a style from GUI.skin, which Unity makes available only during OnGUI.
		photoStyle = new GUIStyle(GUI.skin.button);
		photoStyle.normal.background = setImage;
		photoStyle.active.background = setImage;
		photoStyle.hover.background = setImage;
	}
	
	//Set Image premade style
	public void SetImageTemplateStyle()
	{
		imageTemplateStyle = new GUIStyle(GUI.skin.button);
		imageTemplateStyle.normal.background = imageTemplate;
		imageTemplateStyle.active.background = imageTemplate;
		imageTemplateStyle.hover.background = imageTemplate;
	}
	
	//Set tick style
	public void SetTickStyle()
	{
		tickStyle = new GUIStyle(GUI.skin.button);
		tickStyle.normal.background = imageTick;
		tickStyle.active.background = imageTickSelect;
		tickStyle.hover.background = imageTick;
	}
	
	public Color32 GetModalColor()
	{
		// Holds the value from the last tick press and is unchanged until the next one.
		return modalColor;
	}
}
