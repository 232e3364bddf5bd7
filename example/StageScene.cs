// The stage scenes (GenCircleSet and the other stage SceneTypes): what the scene file holds, with blank placeholder art.
using System;
using System.Collections.Generic;
using System.Reflection;
using iGUI;
using UnityEngine;

public static class StageScene {
	/// <summary>
	/// One row per PatternType value, taken by (int)p, holding four x,z pairs for Pivot1 to Pivot4.
	/// For example, row 0 puts the pivots at (0,2), (-1.5,0), (1.5,0) and (0,-2). There must be a
	/// row for every enum value.
	/// </summary>
	static readonly float[][] spots = {
		new float[] { 0, 2, -1.5f, 0, 1.5f, 0, 0, -2 },
		new float[] { -3, 0, -1, 0, 1, 0, 3, 0 },
		new float[] { -3, 0, -1, 1, 1, 0, 3, 1 },
		new float[] { -1, 1, 1, 1, -1, -1, 1, -1 },
	};

	/// <summary>
	/// Builds two children, name1 and name2, at x = i*4-6 (that is -2 and 2). It adds the given
	/// component type to each and returns their transforms in that order.
	/// </summary>
	static List<Transform> Emitters (Transform parent, string name, Type type) {
		List<Transform> list = new List<Transform>();
		for (int i = 1; i <= 2; i++) {
			GameObject go = CharacterRig.Node(name + i, parent, new Vector3(i * 4 - 6, 0, 0));
			go.AddComponent(type);
			list.Add(go.transform);
		}
		return list;
	}

	public static void Build () {
		// StageSet.Awake runs during the AddComponent below and reads GameManager.getInstance, so
		// the kept objects must exist first.
		KeptObjects.Ensure();
		Transform stage = new GameObject("StageSet").transform;
		StageSet set = stage.gameObject.AddComponent<StageSet>();

		// A single inactive hiding spot, 100 units down, shared by every pivot of every pattern.
		Transform hide = CharacterRig.Node("PivotHide", stage, new Vector3(0, -100, 0)).transform;
		hide.gameObject.SetActive(false);
		set.patterns = new List<Transform>();
		// Patterns are added in enum order, so patterns[(int)patternType] in StageSet.GetPivots
		// finds the matching one.
		foreach (PatternType p in Enum.GetValues(typeof(PatternType))) {
			Transform pattern = CharacterRig.Node("Pattern" + p, stage, Vector3.zero).transform;
			set.patterns.Add(pattern);
			for (int i = 0; i < 4; i++) {
				// The x comes from the even slot and the z from the odd slot of the pattern's row;
				// y is always 0.
				GameObject go = CharacterRig.Node("Pivot" + (i + 1), pattern, new Vector3(spots[(int)p][2 * i], 0, spots[(int)p][2 * i + 1]));
				DCCharacterPivot pivot = go.AddComponent<DCCharacterPivot>();
				pivot.PivotMain = CharacterRig.Node("PivotMain", go.transform, Vector3.zero).transform;
				pivot.PivotReflection = CharacterRig.Node("PivotReflection", go.transform, Vector3.zero).transform;
				pivot.PivotHide = hide;
				// Reflections are on for every pattern except Square.
				pivot.UseReflection = p != PatternType.Square;
				pivot.ReflectionAxis = new Vector3(0, 1, 0);
			}
		}

		GameObject camera = CharacterRig.Node("Main Camera", null, new Vector3(0, 2, -8));
		camera.AddComponent<Camera>();
		set.mainCamera = camera.transform;
		// Each mount gets its own copy of this list at the mount loop, so changing one mount's
		// focus leaves the others alone.
		List<Transform> focus = new List<Transform> { CharacterRig.Node("FocusCentre", stage, new Vector3(0, 1, 0)).transform, CharacterRig.Node("FocusFront", stage, new Vector3(0, 1.5f, -2)).transform };
		Vector3[] mounts = { new Vector3(0, 2, -8), new Vector3(-6, 3, -5), new Vector3(6, 1, -5) };
		set.cameraMounts = new List<DCCameraMount>();
		for (int i = 0; i < mounts.Length; i++) {
			DCCameraMount mount = CharacterRig.Node("CameraMount" + (i + 1), stage, mounts[i]).AddComponent<DCCameraMount>();
			mount.DCMountType = DCCameraType.Scene;
			mount.CameraMount = mount.transform;
			mount.CameraFocus = new List<Transform>(focus);
			// Field of view narrows by mount: 60, 50, then 40.
			mount.FOV = 60 - 10 * i;
			set.cameraMounts.Add(mount);
		}

		set.danceMoves = CharacterRig.Node("DanceMoves", stage, Vector3.zero).AddComponent<DanceMoves>();
		set.danceMoves.listDanceMoves = new List<DanceMove>();
		string[] dances = { "Shufflin", "Robot", "Disco" };
		// The loop gives file names 01Shufflin, 02Robot and 03Disco, with the category cast from
		// the index. Each clip is stereo at 11025 Hz, 11025 * (12 + 2i) samples long, so 12, 14
		// and 16 seconds.
		for (int i = 0; i < dances.Length; i++)
			set.danceMoves.listDanceMoves.Add(new DanceMove { danceName = dances[i], danceFileName = "0" + (i + 1) + dances[i], danceCategory = (DanceCategory)i,
				danceAudio = AudioClip.Create(dances[i], 11025 * (12 + 2 * i), 2, 11025, false) });

		CharacterRig.Node("Directional Light", stage, new Vector3(0, 10, -5)).AddComponent<Light>();
		GameObject snow = CharacterRig.Node("Snow", stage, new Vector3(0, 8, 0));
		set.snow = snow.AddComponent<Snow>();
		set.snow.SnowEmitters = Emitters(snow.transform, "SnowEmitter", typeof(ParticleSystem));
		GameObject smoke = CharacterRig.Node("Smoke", stage, Vector3.zero);
		set.smoke = smoke.AddComponent<Smoke>();
		set.smoke.SmokeEmitters = Emitters(smoke.transform, "SmokeEmitter", typeof(ParticleEmitter));
		GameObject fireworks = CharacterRig.Node("Fireworks", stage, new Vector3(0, 6, 4));
		set.fireworks = fireworks.AddComponent<Fireworks>();
		set.fireworks.FireworkEmitters = Emitters(fireworks.transform, "FireworkEmitter", typeof(ParticleSystem));
		GameObject fireworkAudio = CharacterRig.Node("FireworkAudio", fireworks.transform, Vector3.zero);
		CharacterRig.Sound(fireworkAudio, "Fireworks", 3);
		set.fireworks.FireworkAudio = fireworkAudio.transform;
		GameObject confetti = CharacterRig.Node("Confetti", stage, Vector3.zero);
		set.confetti = confetti.AddComponent<Confetti>();
		set.confetti.confettiBase = CharacterRig.Node("ConfettiBase", confetti.transform, new Vector3(0, 7, 0)).transform;
		set.confetti.confetti = Emitters(set.confetti.confettiBase, "ConfettiEmitter", typeof(ParticleSystem));
		GameObject strobe = CharacterRig.Node("LightStrobe", stage, new Vector3(0, 6, 0));
		set.lightStrobe = strobe.AddComponent<LightCycle>();
		set.lightStrobe.lights = new List<Light>();
		foreach (Transform t in Emitters(strobe.transform, "StrobeLight", typeof(Light)))
			set.lightStrobe.lights.Add(t.light);
		set.lightStrobe.particleSystems = new List<Transform>();
		set.lightStrobe.materialList = new List<Material>();
		set.lightStrobe.Colors = new List<Color> { Color.red, Color.green, Color.blue, Color.magenta };
		set.lightStrobe.timeChange = 0.5f;
		set.lightStrobe.holdOnColorForXSecs = 0.25f;
		// The strobe starts off; StageSet.LightStrobeSetEnabled switches this enabled flag.
		set.lightStrobe.enabled = false;
		GameObject flare = CharacterRig.Node("FireFlare", stage, new Vector3(0, 0, 3));
		set.fireFlare = flare.AddComponent<FireFlare>();
		CharacterRig.Sound(flare, "FireFlare", 1);
		set.fireFlare.fireFlare = flare.transform;
		set.fireFlare.flare = CharacterRig.Node("Flare", flare.transform, Vector3.zero).transform;
		set.fireFlare.flare.gameObject.AddComponent<ParticleSystem>();

		GameObject root = new GameObject("root1");
		iGUICode_Set0002GenerationCircleSet gui = root.AddComponent<iGUICode_Set0002GenerationCircleSet>();
		iGUICode_StageScene stageCode = root.AddComponent<iGUICode_StageScene>();
		// Both GUI scripts share one iGUIRoot and, on the next line, one stage GameObject.
		gui.root1 = stageCode.root1 = root.AddComponent<iGUIRoot>();
		gui.stageSetObject = stageCode.stageManager = stage.gameObject;
		gui.audioClick = CharacterRig.Sound(root, "Click", 1);
		int n = 0;
		// Every public field of gui whose type derives from iGUIElement, except root1, gets a
		// child node named after the field, carrying a component of the field's type. Fields typed
		// exactly iGUIElement are skipped, since IsSubclassOf is false for the type itself.
		foreach (FieldInfo f in typeof(iGUICode_Set0002GenerationCircleSet).GetFields())
			if (f.FieldType.IsSubclassOf(typeof(iGUIElement)) && f.Name != "root1") {
				iGUIElement e = (iGUIElement)CharacterRig.Node(f.Name, root.transform, Vector3.zero).AddComponent(f.FieldType);
				// Elements are laid out on a grid eight wide: x = (n % 8) / 7 and y = (n / 8) *
				// 0.1, both using n before the increment. For example, n = 9 gives x ≈ 0.143 and y
				// = 0.1.
				e.positionAndSize = new Rect(n % 8 / 7f, n++ / 8 * 0.1f, 0.1f, 0.08f);
				f.SetValue(gui, e);
			}
		// These elements are moved under conCheckShare, which is only possible after the loop has
		// created them all.
		foreach (iGUIElement e in new iGUIElement[] { gui.btnCSDressingRoom, gui.btnCSShareReplay, gui.lblCheckShareMessage })
			e.transform.parent = gui.conCheckShare.transform;
		foreach (iGUIElement e in new iGUIElement[] { gui.conCheckShare, gui.lblRecording, gui.lblRecordingBase, gui.lblErrorMessage })
			e.enabled = false;
		gui.conCheckShare.positionAndSize = new Rect(0.5f, 0.5f, 0.5f, 0.4f);
		gui.sliderDanceStartTime.positionAndSize = new Rect(0.5f, 0.95f, 0.6f, 0.08f);
		gui.lblCheckShareMessage.label.text = "Share your performance?";
		gui.lblRecording.label.text = "REC";
		stageCode.btnBack = gui.btnBack;
		// The button's rect is kept before the animation. A double-click grows it to 130% in 0.3
		// s, then restores this rect in 0.3 s.
		Rect upload = gui.btnUpload.positionAndSize;
		gui.btnUpload.onDoubleClick = new iGUIAction[] {
			new iGUIPositionAndSizeAnimation { time = 0.3f, positionAndSize = new Rect(upload.x, upload.y, upload.width * 1.3f, upload.height * 1.3f) },
			new iGUIPositionAndSizeAnimation { time = 0.3f, positionAndSize = upload },
		};
	}
}
