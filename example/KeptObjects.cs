// The objects kept across scene loads (created by the first scene, as DontDestroyOnLoad).
using System.Linq;
using UnityEngine;

public static class KeptObjects {
	/// <summary>
	/// Holder for everything that survives scene loads; it stays null until the first Ensure, and
	/// every later Ensure returns at the check below.
	/// </summary>
	static GameObject kept;

	public static void Ensure () {
		if (kept != null) return;
		kept = new GameObject("GameManager");
		Object.DontDestroyOnLoad(kept);
		kept.AddComponent<GeneralFunctions>();
		kept.AddComponent<Globals>();
		FontBook book = kept.AddComponent<FontBook>();
		// Six entries sized 10, 14, 18, 24, 32 and 48, in that order, so book.fonts[3] below is
		// the size-24 font.
		book.fonts = new[] { 10, 14, 18, 24, 32, 48 }.Select(s => new DCFont { FontType = new Font { name = "Font" + s }, size = s }).ToList();
		CharacterHive hive = kept.AddComponent<CharacterHive>();
		hive.HivePivot = CharacterRig.Node("HivePivot", kept.transform, new Vector3(0, -2000, 0));
		GameObject seeds = CharacterRig.Node("Seeds", kept.transform);
		// The seeds holder is inactive, so the two seed characters built under it stay out of
		// sight and inactive.
		seeds.SetActive(false);
		hive.CharacterBlondieSeed = CharacterRig.Build("CharacterBlondie", CharacterType.CharacterBlondie, SexType.Female, seeds.transform);
		hive.CharacterHGuySeed = CharacterRig.Build("CharacterHGuy", CharacterType.CharacterHGuy, SexType.Male, seeds.transform);
		GameManager gm = kept.AddComponent<GameManager>();
		gm.fontBook = book;
		gm.characterHive = hive;
		gm.fontStandard = book.fonts[3].FontType;

		GameObject media = new GameObject("DCMediaPlayer");
		Object.DontDestroyOnLoad(media);
		media.AddComponent<AudioSource>();
		DCMediaPlayer player = media.AddComponent<DCMediaPlayer>();
		player.mediaPlayerListener = media.AddComponent<DCMediaPlayerListener>();
		// Thirty seconds of stereo at 44100 Hz: 44100 * 30 = 1,323,000 samples per channel.
		player.currentAudioClip = AudioClip.Create("DefaultSong", 44100 * 30, 2, 44100, false);
		player.dcMediaGameObject = media;
	}
}
