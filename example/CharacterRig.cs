// Builds a character seed as the FBX import and the prefab would hold it (blank placeholder art).
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public static class CharacterRig {
	/// <summary>
	/// Build makes one clip per name, in the order Idle, Clothing, PreDance, Dance, Bow, and copies
	/// each array into its list on Character; Dance clips loop and last 8 seconds, the rest 2.
	/// </summary>
	public static readonly string[] Idle = { "Idle01", "Idle02" }, Clothing = { "Clothing01", "Clothing02", "Clothing03" },
		PreDance = { "PreDance01" }, Dance = { "Shufflin", "Robot", "Disco" }, Bow = { "Bow01", "Bow02" };
	public const int Outfits = 4, HairStyles = 3, Palettes = 3;
	/// <summary>
	/// Outfit0003 is built by Items but left out of listVisibleOutfits and of the dressing room's
	/// outfit lists.
	/// </summary>
	public static readonly int[] VisibleOutfits = { 1, 2, 4 };

	/// <summary>
	/// pos is set after parenting with worldPositionStays false, so it is local to parent; a null
	/// parent leaves a root object.
	/// </summary>
	public static GameObject Node (string name, Transform parent, Vector3 pos = default) {
		GameObject go = new GameObject(name);
		if (parent != null) go.transform.SetParent(parent, false);
		go.transform.localPosition = pos;
		return go;
	}
	public static AudioSource Sound (GameObject go, string clip, float seconds) {
		AudioSource source = go.AddComponent<AudioSource>();
		// Mono at 11025 samples per second, truncated: 0.5 seconds gives 5512 samples.
		source.clip = AudioClip.Create(clip, (int)(11025 * seconds), 1, 11025, false);
		return source;
	}
	public static Texture2D Tex (string name, int w, int h) {
		Texture2D t = new Texture2D(w, h);
		t.name = name;
		return t;
	}
	static Material Mat (string name, Color c) {
		Material m = new Material(Shader.Find("Diffuse"));
		m.name = name;
		m.color = c;
		return m;
	}
	static GameObject Mesh (string name, Transform parent, params string[] mats) {
		GameObject go = Node(name, parent);
		// One white material per name, in slot order.
		go.AddComponent<MeshRenderer>().materials = mats.Select(m => Mat(m, Color.white)).ToArray();
		return go;
	}
	/// <summary>
	/// Id("Outfit", 2) gives "Outfit0002"; the format pads to four digits but does not cut longer
	/// numbers.
	/// </summary>
	static string Id (string type, int i) { return type + i.ToString("0000"); }
	/// <summary>
	/// With type Outfit, i 2 and parts Top, Bottom: item Outfit0002 holds meshes Outfit0002Top
	/// (material Outfit0002Top0001) and Outfit0002Bottom, and palette nodes Outfit0002Palette0001
	/// to 0003 each carry one material per part, such as Outfit0002Top0002.
	/// </summary>
	static void Items (Transform items, Transform palettes, string type, int count, params string[] parts) {
		Color[] colors = { Color.red, Color.green, Color.blue, Color.yellow };
		for (int i = 1; i <= count; i++) {
			string id = Id(type, i);
			GameObject item = Node(id, items);
			foreach (string part in parts) Mesh(id + part, item.transform, id + part + "0001");
			// Palette p takes colors[p % 4], so palettes 1 to 3 are green, blue and yellow, and
			// red goes unused while Palettes is 3.
			for (int p = 1; p <= Palettes; p++)
				Node(Id(id + "Palette", p), palettes).AddComponent<MeshRenderer>().materials =
					parts.Select(part => Mat(Id(id + part, p), colors[p % colors.Length])).ToArray();
		}
	}
	static ImageBlend Blend (Texture2D mask, params Texture2D[] layers) {
		return new ImageBlend { Layers = layers.ToList(), imageAlphaMask = mask };
	}

	/// <summary>
	/// The Character component sits on the returned root, which also holds the FBX node, both
	/// palette roots, the blob shadow and the camera focal point; the bones, the collider node and
	/// the Animation sit on the FBX node.
	/// </summary>
	public static GameObject Build (string name, CharacterType type, SexType sex, Transform parent) {
		GameObject seed = Node(name, parent);
		GameObject fbx = Node(name + "FBX", seed.transform);
		Transform all = Node("Character", fbx.transform).transform, bas = Node("Base", all).transform;
		Mesh("HeadPhoto", bas, "FaceTemplate", "MatPhotoHeadBack");
		Mesh("HeadOriginal", bas, "MatHead");
		Mesh("Body", bas, "MatBody");
		Mesh("HeadComponents", all, "MatEyes");
		Transform palOutfits = Node(name + "PaletteOutfits", seed.transform).transform, palHair = Node(name + "PaletteHairStyles", seed.transform).transform;
		Items(Node("Outfits", all).transform, palOutfits, "Outfit", Outfits, "Top", "Bottom");
		Items(Node("HairStyles", all).transform, palHair, "Hair", HairStyles, "Main");
		Animation anim = fbx.AddComponent<Animation>();
		foreach (string clip in Idle.Concat(Clothing).Concat(PreDance).Concat(Dance).Concat(Bow)) {
			AnimationClip c = new AnimationClip { name = clip, wrapMode = Dance.Contains(clip) ? WrapMode.Loop : WrapMode.Default };
			// The clip's only curve holds localPosition.x at 0 from time 0 to its last key, so it
			// moves nothing and that key sets the clip length.
			c.SetCurve("", typeof(Transform), "localPosition.x", AnimationCurve.Linear(0, 0, Dance.Contains(clip) ? 8 : 2, 0));
			anim.AddClip(c, clip);
		}
		Transform hips = Node("Hips", fbx.transform).transform, chest = Node("Chest", hips, new Vector3(0, 130, 0)).transform;
		Character ch = seed.AddComponent<Character>();
		ch.characterType = type;
		ch.Sex = sex;
		ch.characterUID = string.Empty;
		ch.listAnimationsIdle = Idle.ToList();
		ch.listAnimationsClothing = Clothing.ToList();
		ch.listAnimationsPreDance = PreDance.ToList();
		ch.listAnimationsDance = Dance.ToList();
		ch.listAnimationsBow = Bow.ToList();
		ch.characterFBX = fbx;
		ch.characterFBXPaletteOutfits = palOutfits.gameObject;
		ch.characterFBXPaletteHairStyles = palHair.gameObject;
		ch.characterHips = hips;
		ch.characterChest = chest;
		// Head lands 165 units above Hips: Chest is 130 up from Hips and Head 35 up from Chest.
		ch.characterHeadBone = Node("Head", chest, new Vector3(0, 35, 0)).transform;
		ch.colliderHipsObject = Node("ColliderHips", fbx.transform).transform;
		ch.BlobShadow = Mesh("BlobShadow", seed.transform, "MatBlobShadow");
		ch.cameraFocalPoint = Node("CameraFocalPoint", seed.transform).transform;
		ch.timeSecondsIdlePause = 5;
		ch.imageButtonDefault = Tex(name + "Button", 64, 64);
		ch.imageButtonDefaultDeselected = Tex(name + "ButtonDeselected", 64, 64);
		ch.imagePhotoTextureBlend = Blend(null, Tex("PhotoTexture", 128, 128), Tex("PhotoTextureMask", 128, 128));
		Texture2D mask = Tex("PhotoAlphaMask", 64, 64);
		// 4096 colours, one per texel of the 64 by 64 mask.
		mask.SetPixels32(Enumerable.Repeat(new Color32(0, 0, 0, 255), 64 * 64).ToArray()); // blank and opaque: lets the photo through
		ch.imagePhotoBlend = Blend(mask, Tex("PhotoBlank", 64, 64));
		ch.imageFaceBlend = Blend(null, Tex("FaceButtonFrame", 64, 64));
		ch.imageFaceBlend.LayerSelected = Tex("FaceButtonSelected", 64, 64);
		// Gives Outfit0001, Outfit0002 and Outfit0004, the item node names Items made.
		ch.listVisibleOutfits = VisibleOutfits.Select(i => Id("Outfit", i)).ToList();
		return seed;
	}
}
