/*
 * Drives the dressing room's photo flow and the crop tool through typed commands, then checks the
 * results pixel by pixel. Each test photo is a checkerboard in which every non-skin pixel holds
 * its own photo coordinates, so Block can work out where any cut came from. Pick writes that photo
 * to a temp file named in PhotoPicker.photoPath, and it must run before the command that loads a
 * photo. Room and Tool open a fresh scene through Play at the start of each test. The crop tests
 * convert between GUI coordinates, which grow downward, and typed ones, which grow upward from
 * 768.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

public class PhotoTests {
	/// <summary>
	/// Blue 120 keeps skin apart from the coordinate pixels, whose blue is always 0; the accept and
	/// crop tests expect it back as the modal colour.
	/// </summary>
	static readonly Color32 Skin = new Color32(200, 152, 120, 255);
	static Texture2D Tex (int w, int h, Func<int, int, Color32> f) {
		var t = new Texture2D(w, h);
		// Pixel k is filled row by row, so k % w is the column and k / w is the row; with w = 4, k
		// = 6 gives (2, 1).
		t.SetPixels32(Enumerable.Range(0, w * h).Select(k => f(k % w, k / w)).ToArray());
		return t;
	}
	// checkerboard of skin and pixels naming their place (r = 4x, g = 5y, b = 0)
	static Texture2D Photo (int w, int h) => Tex(w, h, (x, y) => (x + y) % 2 == 0 ? Skin : new Color32((byte)(x * 4), (byte)(y * 5), 0, 255));
	// writes it as an uncompressed TGA (bottom row first) and names it for the picker
	static Texture2D Pick (int w, int h) {
		Texture2D t = Photo(w, h);
		// An 18-byte header is followed by four bytes for each pixel.
		byte[] b = new byte[18 + w * h * 4];
		// Width and height are each written as a single byte, so test photos stay under 256 pixels
		// a side.
		b[2] = 2; b[12] = (byte)w; b[14] = (byte)h; b[16] = 32; b[17] = 8;
		Color32[] p = t.GetPixels32();
		// Each pixel is stored as blue, green, red, alpha, in the same row order as GetPixels32,
		// so the file and the returned texture hold the same picture.
		for (int k = 0; k < p.Length; k++) { b[18 + k * 4] = p[k].b; b[19 + k * 4] = p[k].g; b[20 + k * 4] = p[k].r; b[21 + k * 4] = p[k].a; }
		// The process id and the size in the name keep files from different runs and sizes apart.
		PhotoPicker.photoPath = Path.Combine(Path.GetTempPath(), $"face{Environment.ProcessId}_{w}x{h}.tga");
		File.WriteAllBytes(PhotoPicker.photoPath, b);
		return t;
	}
	// the photo's (x, y) of a cut's bottom-left pixel; Single: the cut is one block of the photo, right way up
	static (int, int) Block (Texture2D t) {
		Color32[] p = t.GetPixels32();
		// Only non-skin pixels (blue 0) count, and each gives its encoded photo position minus its
		// place in the cut. For example, a pixel at cut column 1, row 0 with r = 44 and g = 35
		// points to photo (11, 7), which gives offset (10, 7). If the cut were flipped, scaled or
		// stitched, the offsets would differ and Assert.Single would fail.
		return Assert.Single(Enumerable.Range(0, p.Length).Where(k => p[k].b == 0).Select(k => (p[k].r / 4 - k % t.width, p[k].g / 5 - k / t.width)).Distinct());
	}
	static iGUICode_DressingRoom Room () { Play.Open(); return iGUICode_DressingRoom.getInstance(); }

	[Fact]
	public void SelectPhotoShowsThePickersPhoto () {
		var room = Room();
		// Selecting a photo swaps the dressing-room container for the photoshop one before any
		// photo is loaded.
		Play.Do("click btnSelectPhoto");
		Assert.Equal(PhotoMode.SelectPhoto, room.main.photoSelection.photoMode);
		Assert.True(room.conPhotoshop.enabled && !room.conDressingRoom.enabled);
		// Pick comes after entering select mode but before btnFromAlbum, which reads the file it
		// writes.
		Texture2D photo = Pick(64, 48);
		Play.Do("click btnFromAlbum");
		Assert.Equal(PhotoMode.PhotoSelected, room.main.photoSelection.photoMode);
		Assert.True(room.imagePhoto.enabled && room.imageMask.enabled && !room.conSelectPhotoSource.enabled);
		Assert.Equal(photo.GetPixels32(), room.imagePhoto.image.GetPixels32());
		// 64 / 48 is about 1.3333, compared to four places.
		Assert.Equal(64f / 48, room.imagePhoto.aspectRatio, 4);
	}

	[Fact]
	public void NoPhotoFileKeepsSelectModeAndLogsWhy () {
		var room = Room();
		// No file is written at this path, so the camera source finds nothing.
		PhotoPicker.photoPath = Path.Combine(Path.GetTempPath(), "missing.tga");
		var log = new StringWriter();
		TextWriter stdout = Console.Out;
		Console.SetOut(log);
		// The finally block puts the console back even when a command throws, so later tests print
		// to the real output.
		try { Play.Do("click btnSelectPhoto", "click btnFromCamera"); } finally { Console.SetOut(stdout); }
		Assert.Equal(PhotoMode.SelectPhoto, room.main.photoSelection.photoMode);
		Assert.True(!room.imagePhoto.enabled && room.conSelectPhotoSource.enabled);
		Assert.Contains("SelectPhoto: no photo from the camera, photoMode stays SelectPhoto", log.ToString());
	}

	[Fact]
	public void DragAndPinchMoveAndScaleTheMaskWithinBounds () {
		var room = Room();
		Rect start = room.imageMask.positionAndSize;
		// The mask ignores drags until a photo has been chosen.
		Play.Do("drag 500 400 600 300");
		Assert.Equal(start, room.imageMask.positionAndSize);
		Pick(64, 48);
		// Typed coordinates grow upward, so dragging from (500, 400) to (600, 300) moves 100
		// pixels right and 100 down on screen. The mask's rect is held in fractions of its
		// container, hence 100 / c.width and 100 / c.height.
		Play.Do("click btnSelectPhoto", "click btnFromAlbum", "drag 500 400 600 300");
		Rect c = room.imageMask.containerRect, m = room.imageMask.positionAndSize;
		Assert.Equal(start.x + 100 / c.width, m.x, 3);
		Assert.Equal(start.y + 100 / c.height, m.y, 3);
		// A far drag pins the mask at the container's corner (0, 0), and a huge pinch caps its
		// height at 1 while its width stays as it started.
		Play.Do("drag 500 400 -9000 9000", "pinch 400 400 600 400 99999");
		Assert.Equal(new Rect(0, 0, start.width, 1), room.imageMask.positionAndSize);
		// A huge pinch the other way stops the height at 0.05.
		Play.Do("pinch 400 400 600 400 -99999");
		Assert.Equal(0.05f, room.imageMask.positionAndSize.height, 4);
	}

	[Fact]
	public void AcceptPutsTheCutFaceOnTheCharacterAndItsReflection () {
		var room = Room();
		Character ch = room.main.dressingRoomCode.GetCurrentSceneCharacter();
		Pick(64, 48);
		// The wait lets the accept finish before its results are read.
		Play.Do("click btnSelectPhoto", "click btnFromAlbum", "click btnAccept", "wait 1");
		PhotoSelection sel = room.main.photoSelection;
		Texture2D face = sel.GetSnapshotTexture();
		Rect m = room.imageMask.getAbsoluteRect(), p = room.imagePhoto.getAbsoluteRect();
		var (x, y) = Block(face);
		// The mask's left offset inside the photo, scaled from screen pixels to the photo's 64
		// columns, must match the cut's column to within one pixel.
		Assert.InRange(x - (m.x - p.x) * 64 / p.width, -1, 1);
		// Photo rows count from the bottom, so the offset is measured from the photo's bottom edge
		// to the mask's bottom edge and scaled to 48 rows.
		Assert.InRange(y - (p.yMax - m.yMax) * 48 / p.height, -1, 1);
		Assert.Equal(Skin, sel.modalColor);
		Assert.Equal(PhotoMode.None, sel.photoMode);
		Assert.True(!room.conPhotoshop.enabled && room.conDressingRoom.enabled);
		// The character and its reflection must both show the photo head, with the face as its
		// texture and the skin colour on the head's second material and on the body.
		foreach (Character c in new[] { ch, ch.characterReflection.GetComponent<Character>() }) {
			Assert.True(c.GetHeadPhotoTransform().gameObject.activeSelf && !c.GetHeadOriginalTransform().gameObject.activeSelf);
			Material[] head = c.GetHeadPhotoTransform().renderer.materials;
			Assert.Equal(face.GetPixels32(), ((Texture2D)head[0].mainTexture).GetPixels32());
			Assert.Equal(Skin, (Color32)head[1].color);
			Assert.Null(head[1].mainTexture);
			Assert.Equal(Skin, (Color32)c.characterFBX.transform.Find("Character/Base/Body").renderer.materials[0].color);
		}
		Texture2D button = ch.GetButtonImage();
		Assert.Equal((64, 64), (button.width, button.height));
		// The button is 64 by 64, so diagonal samples at 0, 32 and 63 are compared with the face
		// pixel at the same fraction of its size, ignoring alpha.
		foreach (int k in new[] { 0, 32, 63 }) {
			Color32 a = (Color32)button.GetPixel(k, k), b = (Color32)face.GetPixel(k * face.width / 64, k * face.height / 64);
			Assert.Equal((b.r, b.g, b.b), (a.r, a.g, a.b));
		}
	}

	[Fact]
	public void CancelGoesBackWithTheCharacterUnchanged () {
		var room = Room();
		Character ch = room.main.dressingRoomCode.GetCurrentSceneCharacter();
		// The material is taken before the flow so that the same instance can be checked after
		// cancel.
		Material body = ch.characterFBX.transform.Find("Character/Base/Body").renderer.materials[0];
		Color color = body.color;
		Pick(64, 48);
		Play.Do("click btnSelectPhoto", "click btnFromAlbum", "click btnCancelPhotoshop", "wait 1");
		Assert.Equal(PhotoMode.None, room.main.photoSelection.photoMode);
		Assert.True(!room.conPhotoshop.enabled && room.conDressingRoom.enabled);
		// Assert.Same requires the default button object itself, not an equal copy.
		Assert.Same(ch.imageButtonDefault, ch.GetButtonImage());
		Assert.True(!ch.GetHeadPhotoTransform().gameObject.activeSelf && ch.GetHeadOriginalTransform().gameObject.activeSelf);
		Assert.Equal(color, body.color);
	}

	// the crop tool on a 48x48 photo: shown at (128, 0, 768, 768), 16 screen pixels a photo pixel
	static PhotoshopGUI Tool () {
		// A 48 by 48 photo shown over 768 screen pixels gives 16 screen pixels for each photo
		// pixel.
		Pick(48, 48);
		Play.Open("Photoshop");
		PhotoshopGUI g = Play.Find<PhotoshopGUI>();
		Assert.Equal(PhotoGUIMode.CropPhoto, g.GUIMode);
		return g;
	}
	static Vector2 Max (Rect r) => new Vector2(r.xMax, r.yMax);
	// typed touches at GUI coordinates (y down)
	static string Tap (Vector2 at) => $"tap {at.x} {768 - at.y}";
	/// <summary>
	/// Both ends are flipped from GUI y to typed y, and dy is negated so that a positive dy still
	/// moves down the screen.
	/// </summary>
	static string Drag (Vector2 at, float dx, float dy) => $"drag {at.x} {768 - at.y} {at.x + dx} {768 - at.y - dy}";
	/// <summary>
	/// These are two fixed taps near the bottom-left corner in typed coordinates. Sound enters face
	/// drawing, and Back leaves the tool.
	/// </summary>
	const string Sound = "tap 96 736", Back = "tap 32 736";
	/// <summary>
	/// ImageRect is a private instance field read by reflection; if it is renamed, GetField returns
	/// null and the test throws.
	/// </summary>
	static Rect ImageRect (PhotoshopGUI g) => (Rect)typeof(PhotoshopGUI).GetField("ImageRect", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(g);

	[Fact]
	public void PhotoshopCutsTheFaceRectFromImageStub () {
		PhotoshopGUI g = Tool();
		Play.Do(Sound);
		Assert.Equal(DrawMode.Face, g.drawMode);
		Rect r = g.faceRect;
		// Dragging the centre moves the rect 20 right and 20 down, and dragging its far corner by
		// -50 then shrinks it without moving its position.
		Play.Do(Drag(r.center, 20, 20));
		Play.Do(Drag(Max(g.faceRect), -50, -50));
		Assert.Equal(new Rect(r.x + 20, r.y + 20, r.width - 50, r.height - 50), g.faceRect);
		Rect f = g.faceRect;
		Play.Do(Tap(g.tickRect.center));
		Assert.Equal(PhotoGUIMode.Snapshot, g.GUIMode);
		Texture2D cut = g.GetImageSnapshot();
		// The cut's origin is the face rect's left and bottom edges in photo pixels: x minus the
		// image's 128 offset, and 768 minus yMax because rows count from the bottom, each divided
		// by 16. For example, x = 208 gives column 5.
		Assert.Equal(((int)(f.x - 128) / 16, (int)(768 - f.yMax) / 16), Block(cut));
		// The size shrinks by the same 16 to 1.
		Assert.Equal(((int)f.width / 16, (int)f.height / 16), (cut.width, cut.height));
		Assert.Equal(Skin, g.GetModalColor());
		// A tap near the bottom middle leaves the snapshot for photo selection.
		Play.Do("tap 512 100");
		Assert.Equal(PhotoGUIMode.SelectPhoto, g.GUIMode);
	}

	[Fact]
	public void PhotoshopZoomsWithinMaxAndDragsThePhoto () {
		PhotoshopGUI g = Tool();
		Vector2 mid = new Vector2(512, 384);
		// The huge pinch shows the zoom cap of 2. 768 × 2 = 1536, and centring on (512, 384) gives
		// x = 512 − 768 = −256 and y = 384 − 768 = −384.
		Play.Do("doubletap 512 384", "pinch 412 384 612 384 9999");
		Assert.Equal(2f, g.zoomScale);
		Assert.Equal(new Rect(-256, -384, 1536, 1536), ImageRect(g));
		// Dragging 100 to the right moves the image from −256 to −156.
		Play.Do(Drag(mid, 100, 0));
		Assert.Equal(-156, ImageRect(g).x);
		// The image's left edge cannot pass the screen's left edge, so x stops at 0.
		Play.Do(Drag(mid, 9999, 0));
		Assert.Equal(0, ImageRect(g).x);
		Play.Do(Drag(mid, -100, 0));
		Assert.Equal(-100, ImageRect(g).x);
		// A second double tap restores the unzoomed rect.
		Play.Do("doubletap 512 384");
		Assert.Equal(new Rect(128, 0, 768, 768), ImageRect(g));
		// Both touches are at typed y 304, which is GUI y 768 − 304 = 464, and their midpoint is
		// at x 592.
		Play.Do("pinch 492 304 692 304 100", "pinch 492 304 692 304 100");
		Rect r = ImageRect(g);	// zoomed in two steps about the pinch at (592, 464): the photo's point under it stays
		Assert.Equal((592f - 128) / 768, (592 - r.x) / r.width, 2);
		Assert.Equal(464f / 768, (464 - r.y) / r.height, 2);
		Play.Do(Back);
		Assert.Equal(PhotoGUIMode.SelectPhoto, g.GUIMode);
	}

	[Fact]
	public void FaceRectIsKeptInsideTheImageAndItsSizeBounds () {
		PhotoshopGUI g = Tool();
		Play.Do(Sound);
		// A far drag up and to the left stops the rect at the image's top-left corner, (128, 0).
		Play.Do(Drag(g.faceRect.center, -9999, -9999));
		Assert.Equal(new Vector2(128, 0), g.faceRect.position);
		// Shrinking stops at 100 by 100, and growing stops at 300 by 300 from the same corner.
		Play.Do(Drag(Max(g.faceRect), -9999, -9999));
		Assert.Equal(new Vector2(100, 100), g.faceRect.size);
		Play.Do(Drag(Max(g.faceRect), 9999, 9999));
		Assert.Equal(new Rect(128, 0, 300, 300), g.faceRect);
		// Face drawing is left and re-entered around a double-tap zoom. After that, a far drag
		// down and to the right stops with the rect's corner at (1024, 768).
		Play.Do(Sound, "doubletap 512 384", Sound);
		Play.Do(Drag(g.faceRect.center, 9999, 9999));
		Assert.Equal(new Vector2(1024, 768), Max(g.faceRect));
	}

	[Fact]
	public void ModalColorSkipsEdgeBucketsOnlyWithTheFilter () {
		// Three white pixels and one skin-like pixel make white the most common colour.
		var t = Tex(4, 1, (x, y) => x < 3 ? new Color32(255, 255, 255, 255) : new Color32(200, 150, 120, 255));
		var gf = new GameObject().AddComponent<GeneralFunctions>();
		// With the filter, white is skipped and the skin pixel wins. Each expected channel sits at
		// the middle of a 16-wide band: 150 lies in 144..159, whose middle is 152.
		Assert.Equal(Skin, gf.GetModalColor(t, 16, 256, true));
		// Without the filter, white wins: 255 lies in 240..255, whose middle is 248.
		Assert.Equal(new Color32(248, 248, 248, 255), gf.GetModalColor(t, 16, 256, false));
	}

	[Fact]
	public void ImageBlendMixesLayersByAlphaMasksAndMarksSelection () {
		// The layers are an opaque red 2 by 2 and a white 4 by 4 whose alpha is 51 (0.2) on its
		// left half. The mask's alpha of 77 shows up in each result pixel, and LayerSelected is
		// clear in its left column and opaque blue in its right.
		var b = new ImageBlend {
			Layers = new() { Tex(2, 2, (x, y) => new Color32(200, 0, 0, 255)), Tex(4, 4, (x, y) => new Color32(255, 255, 255, (byte)(x < 2 ? 51 : 0))) },
			imageAlphaMask = Tex(1, 1, (x, y) => new Color32(0, 0, 0, 77)),
			LayerSelected = Tex(2, 1, (x, y) => new Color32(0, 0, 255, (byte)(x * 255))) };
		Texture2D n = b.getImageNormal();
		// 200 × 0.8 + 255 × 0.2 = 211 and 0 × 0.8 + 255 × 0.2 = 51. The second pixel takes no
		// white, matching the white layer's transparent right half.
		Assert.Equal(new[] { new Color32(211, 51, 51, 77), new Color32(200, 0, 0, 77) }, n.GetPixels32().Take(2));
		// Where LayerSelected is opaque, the selected image shows its blue with the mask's alpha.
		Assert.Equal(new Color32(0, 0, 255, 77), (Color32)b.getImageSelected().GetPixel(1, 1));
		// Once the opaque grey layer is inserted at index 0, the left column reads 10 × 0.8 + 255
		// × 0.2 = 59 and the right column reads the grey alone.
		b.InsertLayer(Tex(2, 2, (x, y) => new Color32(10, 10, 10, 255)), 0);
		Assert.Equal(new Color32(59, 59, 59, 77), (Color32)b.getImageSelected().GetPixel(0, 0));	// unselected column, from the new layer
		Assert.Equal(new Color32(10, 10, 10, 77), (Color32)b.getImageNormal().GetPixel(1, 1));
		Assert.Null(new ImageBlend { Layers = new(), LayerSelected = b.LayerSelected }.getImageSelected());	// no layers yet: no image
	}
}
