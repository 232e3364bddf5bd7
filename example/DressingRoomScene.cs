// The DressingRoom scene: its objects, components and inspector values.
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using iGUI;
using UnityEngine;

/// <summary>
/// Build puts the whole scene together: the character pivot, the camera and its mount, the
/// MainController with DressingRoom and PhotoSelection beside it, the iGUI tree read from Layout,
/// and the outfit, hair and message lists.
/// </summary>
public static class DressingRoomScene {
	// name kind container x y width height (shares of the container; disabled when marked '-')
	const string Layout = @"
conDressingRoom Container root1 0 0 1 1
conVertLeft Container conDressingRoom 0 0.5 0.11 0.75
btnMale Button conVertLeft 0 0 1 0.2
btnSelectPhoto Button conVertLeft 0 0.25 1 0.2
btnOutfit Button conVertLeft 0 0.5 1 0.2
btnHair Button conVertLeft 0 0.75 1 0.2
btnSelectDance Button conVertLeft 0 1 1 0.2
conVertRight Container conDressingRoom 1 0.5 0.11 0.75
btnSelectMessage Button conVertRight 0 0 1 0.2
btnSelectScene Button conVertRight 0 0.25 1 0.2
btnSelectMusic Button conVertRight 0 0.5 1 0.2
btnPlayScene Button conVertRight 0 0.75 1 0.2
btnMuteOn Button conVertRight 0 1 1 0.2
btnMuteOff Button conVertRight 0 1 1 0.2
lblMale Label conDressingRoom 0 0 0.12 0.04
lblSelectPhoto Label conDressingRoom 0 0 0.12 0.04
lblOutfit Label conDressingRoom 0 0 0.12 0.04
lblHair Label conDressingRoom 0 0 0.12 0.04
lblDance Label conDressingRoom 0 0 0.12 0.04
lblMessage Label conDressingRoom 0 0 0.12 0.04
lblDanceSet Label conDressingRoom 0 0 0.12 0.04
lblMusic Label conDressingRoom 0 0 0.12 0.04
lblPlay Label conDressingRoom 0 0 0.12 0.04
lblAddChar Label conDressingRoom 0 0 0.12 0.04
lblDelChar Label conDressingRoom 0 0 0.12 0.04
lblErrorMessage Label- conDressingRoom 0.5 0.3 0.5 0.06
conUtility Container conDressingRoom 0 0 0.25 0.08
chkBoxVideo CheckboxGroup conUtility 0 0 1 1
conHorzTop Container conDressingRoom 0.5 0 0.4 0.08
txtCharacterName Textfield conHorzTop 0 0.5 0.8 0.8
btnDelete Button conHorzTop 1 0.5 0.15 0.8
btnHelp Button conDressingRoom 1 0 0.06 0.08
conHelp Container- conDressingRoom 0.5 0.5 0.6 0.6
conHorzBottom Container conDressingRoom 0.5 1 0.6 0.15
pnlCharacters Panel conHorzBottom 0 0 1 1
svCharacters ScrollView pnlCharacters 0 0 1 1
conAddCharacter Container conDressingRoom 0 0 0.2 0.1
btnAddCharacter Button conAddCharacter 0 0 0.5 1
btnRemoveCharacter Button conAddCharacter 1 0 0.5 1
conOutfits Container- conDressingRoom 0.2 0.45 0.3 0.7
svOutfitsBlondie ScrollView- conOutfits 0 0 1 0.85
svOutfitsHGuy ScrollView- conOutfits 0 0 1 0.85
svHairBlondie ScrollView- conOutfits 0 0 1 0.85
svHairHGuy ScrollView- conOutfits 0 0 1 0.85
btnOutfitPalette Button conOutfits 0.5 1 0.4 0.12
conListBox Container- conDressingRoom 0.2 0.9 0.3 0.5
svDanceMoves ScrollView- conListBox 0 0 1 1
conDanceSet Container- conDressingRoom 0.8 0.5 0.3 0.5
svDanceSet ScrollView- conDanceSet 0 0 1 1
pnlMessage Panel- conDressingRoom 0.5 0.3 0.5 0.4
txtMessage Textarea pnlMessage 0 0 1 0.25
txtAreaMessage Textarea pnlMessage 0 0.6 1 0.45
svMessageType ScrollView- pnlMessage 0 0.6 1 0.45
btnMessageDone Button pnlMessage 1 1 0.3 0.2
conPhotoshop Container root1 0 0 1 1
panelPhotoshop Panel conPhotoshop 0.5 0.5 0.8 0.9
imagePhoto Image- panelPhotoshop 0.5 0.4 1 0.85
imageMask Image- panelPhotoshop 0.5 0.4 0.3 0.4
lblAdjustFace Label- panelPhotoshop 0.5 0 0.6 0.08
conSelectPhotoSource Container panelPhotoshop 0.5 0.5 0.6 0.3
btnFromCamera Button conSelectPhotoSource 0 0.5 0.45 1
btnFromAlbum Button conSelectPhotoSource 1 0.5 0.45 1
btnAccept Button panelPhotoshop 1 1 0.3 0.1
btnCancelPhotoshop Button panelPhotoshop 0.5 1 0.3 0.1
container1 Container- root1 0 0 1 1
panel1 Panel container1 0 0 1 1
panel2 Panel container1 0 0 1 1
button1 Button container1 0 0 0.1 0.1
label1 Label container1 0 0 0.1 0.1
image1 Image container1 0 0 0.1 0.1
textfield1 Textfield container1 0 0 0.1 0.1
textarea1 Textarea container1 0 0 0.1 0.1
checkboxGroup1 CheckboxGroup container1 0 0 0.1 0.1
dropDownList1 DropDownList container1 0 0 0.1 0.1
listBox1 ListBox container1 0 0 0.1 0.1";

	public static void Build () {
		KeptObjects.Ensure();
		// Local shorthand for textures: 64 by 64 unless sizes are given.
		Texture2D Tex (string name, int w = 64, int h = 64) => CharacterRig.Tex(name, w, h);

		GameObject pivotObject = CharacterRig.Node("CharacterPivot", null);
		DCCharacterPivot pivot = pivotObject.AddComponent<DCCharacterPivot>();
		pivot.PivotMain = CharacterRig.Node("PivotMain", pivotObject.transform).transform;
		pivot.PivotReflection = CharacterRig.Node("PivotReflection", pivotObject.transform).transform;
		// PivotHide sits 1000 units below the other pivots.
		pivot.PivotHide = CharacterRig.Node("PivotHide", pivotObject.transform, new Vector3(0, -1000, 0)).transform;
		pivot.UseReflection = true;
		pivot.ReflectionAxis = new Vector3(0, 1, 0);

		GameObject cam = CharacterRig.Node("Main Camera", null);
		cam.AddComponent<Camera>();
		cam.AddComponent<AudioListener>();
		// The mount stands 450 along z from the focus point and 10 units higher.
		GameObject mountObject = CharacterRig.Node("CameraMountRoom", null, new Vector3(0, 110, 450));
		DCCameraMount mount = mountObject.AddComponent<DCCameraMount>();
		mount.CameraMount = mountObject.transform;
		mount.CameraFocus.Add(CharacterRig.Node("CameraFocus", null, new Vector3(0, 100, 0)).transform);
		mount.FOV = 50;

		GameObject mainObject = CharacterRig.Node("MainController", null);
		MainController main = mainObject.AddComponent<MainController>();
		main.dressingRoomCode = mainObject.AddComponent<DressingRoom>();
		main.photoSelection = mainObject.AddComponent<PhotoSelection>();
		main.dressingRoomCode.characterPivot = pivot;
		main.dressingRoomCode.cameraMount = mount;
		main.dressingRoomCode.roomCamera = cam.GetComponent<Camera>();
		main.dressingRoomCode.soundCamera = CharacterRig.Sound(mainObject, "CameraShutter", 0.5f);

		GameObject rootObject = CharacterRig.Node("root1", null);
		// Seeded with root1 so rows whose container is root1 find their parent; every element made
		// from Layout is added under its name, later rows look their container up here, and the
		// field binding below reads from it.
		Dictionary<string, iGUIElement> elements = new Dictionary<string, iGUIElement> { ["root1"] = rootObject.AddComponent<iGUIRoot>() };
		iGUICode_DressingRoom code = rootObject.AddComponent<iGUICode_DressingRoom>();
		// Rows are read top to bottom and blank lines skipped, so a container's row must come
		// before its children's or the lookup throws KeyNotFoundException. Words are split on
		// single spaces: name, kind, container, then x, y, width, height; float.Parse relies on
		// the invariant culture that Program.Open sets.
		foreach (string line in Layout.Split('\n').Where(l => l.Trim().Length > 0)) {
			string[] words = line.Trim().Split(' ');
			float[] rect = words.Skip(3).Select(float.Parse).ToArray();
			GameObject go = CharacterRig.Node(words[0], elements[words[2]].transform);
			// The kind names a type in the iGUI namespace of iGUIElement's assembly: Button gives
			// iGUI.iGUIButton, and Label- drops its dash to give iGUI.iGUILabel. A repeated name
			// would overwrite the dictionary entry, so later rows and the fields would get the
			// newer element.
			iGUIElement e = elements[words[0]] = (iGUIElement)go.AddComponent(typeof(iGUIElement).Assembly.GetType("iGUI.iGUI" + words[1].TrimEnd('-')));
			e.positionAndSize = new Rect(rect[0], rect[1], rect[2], rect[3]);
			// A dash disables only that element; its children, such as btnOutfitPalette under
			// conOutfits, keep their own enabled flag true.
			e.enabled = !words[1].EndsWith("-");
		}
		// Binds each public field of iGUICode_DressingRoom whose type is iGUIElement or derived
		// from it to the element of the same name, so every such field needs a Layout row of a
		// fitting kind: a missing name throws KeyNotFoundException and a mismatched kind makes
		// SetValue throw.
		foreach (FieldInfo f in typeof(iGUICode_DressingRoom).GetFields().Where(f => typeof(iGUIElement).IsAssignableFrom(f.FieldType)))
			f.SetValue(code, elements[f.Name]);

		code.main = main;
		code.delayDressingRoomGUI = 0.5f;
		code.audioClick = CharacterRig.Sound(rootObject, "Click", 0.5f);
		code.ImageMaleButton = Tex("ButtonMale");
		code.ImageFemaleButton = Tex("ButtonFemale");
		code.messagesDefault = new[] { "Welcome to the dressing room", "Dance in the circle", "Dance on the skyline", "Hot lips, hot moves", "Think inside the box", "Write it on the wall" };
		code.txtAreaMessage.value = code.messagesDefault[1];
		code.txtMessage.value = "enter a group name";
		code.imageMask.image = Tex("FaceMask", 96, 128);
		// RectOffset takes left, right, top, bottom, so the message panel gets 30 units of top
		// padding.
		code.pnlMessage.padding = new RectOffset(8, 8, 30, 8);
		code.pnlCharacters.padding = new RectOffset(4, 4, 4, 4);
		code.chkBoxVideo.optionList = new[] { "Shadows", "Reflections" };
		// Both options start selected; ToList gives selectedOptions its own list, apart from
		// optionList.
		code.chkBoxVideo.selectedOptions = code.chkBoxVideo.optionList.ToList();
		// Two 0.3-second steps: one back to btnHelp's layout rect (1, 0, 0.06, 0.08), copied here
		// as a Rect value, and one to the larger (1, 0, 0.08, 0.1).
		code.btnHelp.onDoubleClick = new iGUIAction[] {
			new iGUIPositionAndSizeAnimation { time = 0.3f, positionAndSize = code.btnHelp.positionAndSize },
			new iGUIPositionAndSizeAnimation { time = 0.3f, positionAndSize = new Rect(1, 0, 0.08f, 0.1f) } };

		// Gives each item Palettes buttons named type + item + Palette + palette number, matching
		// the palette nodes of CharacterRig.Items, such as Outfit0004Palette0002. n counts buttons
		// across all items, and with three palettes each item fills one row: x is n % 3 * 0.5 and
		// y is n / 3 * 0.25 with integer division, so Outfit0001's buttons sit at x 0, 0.5 and 1
		// on y 0, and Outfit0004Palette0003, the ninth, at (1, 0.5).
		DCScrollView List (iGUIScrollView sv, string type, IEnumerable<int> items) {
			DCScrollView list = sv.gameObject.AddComponent<DCScrollView>();
			list.scrollView = sv;
			int n = 0;
			foreach (int i in items)
				for (int p = 1; p <= CharacterRig.Palettes; p++, n++) {
					iGUIButton b = CharacterRig.Node(type + i.ToString("0000") + "Palette" + p.ToString("0000"), sv.transform).AddComponent<iGUIButton>();
					b.positionAndSize = new Rect(n % 3 * 0.5f, n / 3 * 0.25f, 0.3f, 0.2f);
				}
			return list;
		}
		// The Blondie and HGuy lists hold buttons of the same names, so a name alone matches two
		// objects.
		code.iDCSVOutfitsBlondie = List(code.svOutfitsBlondie, "Outfit", CharacterRig.VisibleOutfits);
		code.iDCSVOutfitsHGuy = List(code.svOutfitsHGuy, "Outfit", CharacterRig.VisibleOutfits);
		code.iDCSVHairStyleBlondie = List(code.svHairBlondie, "Hair", Enumerable.Range(1, CharacterRig.HairStyles));
		code.iDCSVHairStyleHGuy = List(code.svHairHGuy, "Hair", Enumerable.Range(1, CharacterRig.HairStyles));
		// No items, so this list gets its DCScrollView but no buttons.
		code.iDCSVMessageType = List(code.svMessageType, "Message", new int[0]);
	}
}
