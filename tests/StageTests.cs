/*
 * Tests the dance stage. The start's commands open the dressing room, add a dancer and play the
 * scene, and the tests then read StageSet, the stage GUI, the media player and the scene's
 * characters to follow recording, patterns, effects, camera mounts and sharing. Stage runs any
 * commands it is given in the dressing room first, and other tests open GenCircleSet directly and
 * call its parts. The record test depends on its waits adding up: Dance comes 2.5 seconds after
 * the record click, the camera change at 6.5, Bow at 9.5 and FadeOut at 13.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

// The stage (StageSet and the stage's parts), through the start's scenes and commands.
public class StageTests {
	/// <summary>
	/// These properties look their objects up again on each use, so they follow scene loads.
	/// </summary>
	static StageSet Set => Play.Find<StageSet>();
	static iGUICode_Set0002GenerationCircleSet Gui => iGUICode_Set0002GenerationCircleSet.getInstance();
	static List<Character> Dancers => GameManager.getInstance().listSceneCharacters;
	static AudioSource Song => Play.Find<DCMediaPlayer>().GetAudioSource();
	/// <summary>
	/// A pattern's pivots are its children in order, so dancer i belongs on child i.
	/// </summary>
	static DCCharacterPivot Pivot (PatternType p, int i) => Set.patterns[(int)p].GetChild(i).GetComponent<DCCharacterPivot>();
	static AnimationState Anim (Character c, string name) => c.characterFBX.animation[name];
	/// <summary>
	/// The extra commands run in the dressing room before a character is added and the scene is
	/// played.
	/// </summary>
	static void Stage (params string[] first) {
		Play.Open();
		Play.Do(first);
		Play.Do("click btnAddCharacter", "click btnPlayScene", "wait 1");
	}
	static void OnPattern (PatternType p) {
		for (int i = 0; i < Dancers.Count; i++) {
			DCCharacterPivot pivot = Pivot(p, i);
			// Each dancer hangs from its pivot's main node at the pivot's position. Its reflection
			// hangs from the reflection node, or from the hide node when the pivot shows no
			// reflection.
			Assert.Same(pivot.PivotMain, Dancers[i].transform.parent);
			Assert.Equal(pivot.transform.position, Dancers[i].transform.position);
			Assert.Same(pivot.UseReflection ? pivot.PivotReflection : pivot.PivotHide, Dancers[i].characterReflection.transform.parent);
		}
	}
	/// <summary>
	/// The camera counts as looking at a target when its forward vector and the unit direction to
	/// the target differ by less than 0.001.
	/// </summary>
	static bool Looks (Transform cam, Transform focus) => (cam.forward - (focus.position - cam.position).normalized).magnitude < 1e-3f;

	[Fact]
	public void StageOpensWithDancersOnFirstPattern () {
		Stage();
		Assert.Equal("GenCircleSet", Application.loadedLevelName);
		Assert.Equal(2, Dancers.Count);
		OnPattern(PatternType.ClassicDiamond);
		// A y scale of −1 mirrors the reflection vertically.
		Assert.Equal(-1, Dancers[0].characterReflection.transform.localScale.y);
		Assert.Equal(12, Gui.sliderDanceStartTime.max);
		Assert.Same(GameManager.getInstance().fontStandard, Gui.lblErrorMessage.style.font);
		Assert.NotNull(Gui.sliderDanceStartTime.thumbStyle.font);
		Assert.Same(Set.cameraMounts[0].CameraMount, Set.mainCamera.parent);

		// The stage is reloaded with stageSetObject cleared, and after one frame the recording
		// label must fall back to its base position.
		Host.LoadScene("GenCircleSet");
		Gui.stageSetObject = null;
		Host.Frame();
		Assert.Equal(Gui.lblRecordingBase.positionAndSize, Gui.lblRecording.positionAndSize);
	}

	[Fact]
	public void RecordRunsPreDanceDanceBowFadeOut () {
		Stage();
		// The upload button's width is taken now so it can be compared with its later pulse.
		float uploadWidth = Gui.btnUpload.positionAndSize.width;
		// The slider sets the dance start to 2 seconds into the song.
		Play.Do("slide sliderDanceStartTime 2", "click btnRecord", "wait 1");
		Assert.Equal(SceneMode.PreDance, Set.sceneMode);
		Assert.True(Gui.lblRecording.enabled && Gui.btnStop.enabled);
		Assert.False(Gui.btnRecord.enabled || Gui.btnPattern.enabled || Gui.sliderDanceStartTime.enabled);
		Assert.All(Dancers, d => Assert.True(Anim(d, "PreDance01").enabled));
		// The song stays silent through the pre-dance.
		Assert.False(Song.isPlaying);

		Play.Do("wait 1.5");
		Assert.Equal(SceneMode.Dance, Set.sceneMode);
		Assert.True(Song.isPlaying);
		Assert.Equal("Shufflin", Song.clip.name);
		// With a start of 2, the song and the dance both stand 2 to 3 seconds along.
		Assert.InRange(Song.time, 2f, 3f);
		Assert.Equal(2, GameManager.getInstance().sliderValue);
		Assert.True(ReplayRecorder.IsRecording);
		foreach (Character d in Dancers) {
			AnimationState dance = Anim(d, "Shufflin");
			Assert.True(dance.enabled);
			// Dancers and their reflections all play at speed 0.8.
			Assert.Equal(0.8f, dance.speed, 3);
			Assert.InRange(dance.time, 2f, 3f);
			Assert.Equal(0.8f, Anim(d.characterReflection.GetComponent<Character>(), "Shufflin").speed, 3);
		}
		Play.Do("wait 4");
		// At 6.5 seconds the camera is on the second mount with a 50-degree field of view.
		Assert.Same(Set.cameraMounts[1].CameraMount, Set.mainCamera.parent);
		Assert.Equal(50, Set.mainCamera.camera.fieldOfView);

		Play.Do("wait 3");
		Assert.Equal(SceneMode.Bow, Set.sceneMode);
		Assert.All(Dancers, d => Assert.True(Anim(d, "Bow01").enabled || Anim(d, "Bow02").enabled));
		// Recording is still on during Bow and stops only at fade out.
		Assert.True(ReplayRecorder.IsRecording);

		Play.Do("wait 3.5");
		Assert.Equal(SceneMode.FadeOut, Set.sceneMode);
		Assert.False(Song.isPlaying);
		Assert.False(ReplayRecorder.IsRecording);
		Assert.True(Gui.btnUpload.enabled && Gui.conCheckShare.enabled && Gui.btnRecord.enabled && Gui.btnPattern.enabled && Gui.btnBack.enabled);
		Assert.False(Gui.btnStop.enabled || Gui.lblRecording.enabled);
		float widest = 0;
		// Over 30 frames, the upload button must grow past 1.2 times its starting width.
		for (int i = 0; i < 30; i++) {
			Host.Frame();
			widest = Math.Max(widest, Gui.btnUpload.positionAndSize.width);
		}
		Assert.True(widest > uploadWidth * 1.2f);
	}

	[Fact]
	public void StopAbortsSongDancesAndRecording () {
		Stage();
		Play.Do("click btnRecord", "wait 3");
		Assert.True(Song.isPlaying && ReplayRecorder.IsRecording);
		Play.Do("click btnStop");
		Assert.False(Song.isPlaying || ReplayRecorder.IsRecording);
		// Stopping during Dance leaves the mode at Dance, puts the dancers back to idle and brings
		// back the record and pattern buttons.
		Assert.Equal(SceneMode.Dance, Set.sceneMode);
		Assert.All(Dancers, d => Assert.False(Anim(d, "Shufflin").enabled));
		Assert.All(Dancers, d => Assert.True(Anim(d, "Idle01").enabled));
		Assert.True(Gui.btnRecord.enabled && Gui.btnPattern.enabled);
		Assert.False(Gui.btnStop.enabled);

		// Stopping half a second in, during the pre-dance, leaves the mode at PreDance three
		// seconds later, with no song and no share prompt.
		Play.Do("click btnRecord", "wait 0.5", "click btnStop", "wait 3");
		Assert.Equal(SceneMode.PreDance, Set.sceneMode);
		Assert.False(Song.isPlaying || ReplayRecorder.IsRecording || Gui.conCheckShare.enabled);
	}

	[Fact]
	public void BackReturnsToDressingRoomWithSameDressedCharacters () {
		// The outfit and the name are set on the room's character before the scene plays.
		Stage("click btnOutfit", "click Outfit0002Palette0003", "type txtCharacterName Ann");
		List<Character> before = Dancers.ToList();
		Play.Do("click btnRecord", "wait 3", "click btnBack", "wait 2.5");
		Assert.Equal("DressingRoom", Application.loadedLevelName);
		Assert.False(Song.isPlaying || ReplayRecorder.IsRecording);
		// The lists must hold the same Character objects in the same order. Assert.True(d) uses
		// Unity's object truth test, which is false for destroyed objects.
		Assert.Equal(before, Dancers);
		Assert.All(Dancers, d => Assert.True(d));
		Character ann = Dancers.Single(d => d.name == "Ann");
		Transform outfits = ann.characterFBX.transform.Find("Character/Outfits");
		Assert.True(outfits.Find("Outfit0002").gameObject.activeSelf);
		Assert.False(outfits.Find("Outfit0001").gameObject.activeSelf);
		// Back in the room, one dancer hangs from the room's pivot.
		Assert.Contains(Dancers, d => d.transform.parent == Play.Find<DCCharacterPivot>().PivotMain);
	}

	[Fact]
	public void PatternMovesDancersToEachPatternInTurn () {
		Stage();
		// Starting on ClassicDiamond, each click moves to the next pattern, wrapping after Square
		// back to ClassicDiamond and then FrontLine.
		foreach (PatternType p in new[] { PatternType.FrontLine, PatternType.FrontLineStaggered, PatternType.Square, PatternType.ClassicDiamond, PatternType.FrontLine }) {
			Play.Do("click btnPattern");
			Assert.Equal(p, Set.patternType);
			OnPattern(p);
		}
	}

	[Fact]
	public void EffectsToggleAndExcludeEachOther () {
		Play.Open("GenCircleSet");
		StageSet s = Set;
		bool Playing (List<Transform> emitters) => emitters.All(e => e.GetComponent<ParticleSystem>().isPlaying);
		bool Stopped (List<Transform> emitters) => emitters.All(e => !e.GetComponent<ParticleSystem>().isPlaying);
		// Smoke is judged by its emitters' maxSize, not by isPlaying.
		bool Smoking () => s.smoke.SmokeEmitters.All(e => e.GetComponent<ParticleEmitter>().maxSize > 0);
		Assert.False(s.snow.GetEnabled() || s.fireworks.GetEnabled() || s.smoke.GetEnabled() || s.confetti.GetEnabled() || s.lightStrobe.enabled || Smoking());
		Assert.True(Stopped(s.snow.SnowEmitters) && Stopped(s.fireworks.FireworkEmitters) && Stopped(s.confetti.confetti));

		Play.Do("click btnSnow");
		Assert.True(s.snow.GetEnabled() && Playing(s.snow.SnowEmitters));
		// Each effect switches off the one before it: strobe stops snow, fireworks stop strobe,
		// smoke stops fireworks, and confetti stops smoke.
		Play.Do("click btnStrobe");
		Assert.True(s.lightStrobe.enabled);
		Assert.False(s.snow.GetEnabled() || !Stopped(s.snow.SnowEmitters));
		Play.Do("click btnFireworks");
		Assert.True(s.fireworks.GetEnabled() && Playing(s.fireworks.FireworkEmitters) && s.fireworks.FireworkAudio.audio.isPlaying);
		Assert.False(s.lightStrobe.enabled);
		Play.Do("click btnSmoke");
		Assert.True(s.smoke.GetEnabled() && Smoking());
		Assert.False(s.fireworks.GetEnabled() || s.fireworks.FireworkAudio.audio.isPlaying || !Stopped(s.fireworks.FireworkEmitters));
		float z = s.confetti.confettiBase.position.z, low = z, high = z;
		Play.Do("click btnConfetti");
		Assert.True(s.confetti.GetEnabled() && Playing(s.confetti.confetti));
		// Over 150 frames, the confetti base must swing 1 unit either side of its start in z, give
		// or take 0.05.
		for (int f = 0; f < 150; f++) {
			Host.Frame();
			low = Math.Min(low, s.confetti.confettiBase.position.z);
			high = Math.Max(high, s.confetti.confettiBase.position.z);
		}
		Assert.InRange(low, z - 1.05f, z - 0.95f);
		Assert.InRange(high, z + 0.95f, z + 1.05f);
		Assert.False(s.smoke.GetEnabled() || Smoking());
		// A second click turns confetti off.
		Play.Do("click btnConfetti");
		Assert.False(s.confetti.GetEnabled() || !Stopped(s.confetti.confetti));

		Play.Do("click btnFireFlare");
		Assert.True(s.fireFlare.flare.gameObject.activeSelf && s.fireFlare.fireFlare.audio.isPlaying);
		// The flare hides itself within 1.5 seconds.
		Play.Do("wait 1.5");
		Assert.False(s.fireFlare.flare.gameObject.activeSelf);
	}

	[Fact]
	public void ShareUploadsRecordingAndReturnsToRoom () {
		Stage("click btnSelectMessage", "type txtMessage Hello crew");
		// With the dance starting at 7, an 8-second wait reaches the share prompt.
		Play.Do("slide sliderDanceStartTime 7", "click btnRecord", "wait 8");
		Assert.True(Gui.conCheckShare.enabled);
		Play.Do("click btnCSShareReplay");
		// Sharing uploads once, with the typed message in quotes.
		Assert.Single(ReplayRecorder.uploads);
		Assert.Contains("\"Hello crew\"", ReplayRecorder.uploads[0]);
		Assert.False(Gui.conCheckShare.enabled);
		// The upload button sends a second upload.
		Play.Do("click btnUpload");
		Assert.Equal(2, ReplayRecorder.uploads.Count);

		// Leaving for the dressing room from the share prompt uploads nothing.
		Play.Do("click btnRecord", "wait 8", "click btnCSDressingRoom", "wait 1");
		Assert.Equal("DressingRoom", Application.loadedLevelName);
		Assert.Equal(2, ReplayRecorder.uploads.Count);
	}

	[Theory]
	[InlineData(3, 12, 10, 1.2f)]
	[InlineData(30, 12, 0, 2.5f)]
	[InlineData(8, 12, -1, 1)]
	[InlineData(0, 12, 0, 1)]
	[InlineData(8, 12, 12, 1)]
	public void AnimSpeedFitsWholeDancesIntoTheSong (float anim, float song, float delay, float speed) {
		Play.Open("GenCircleSet");
		Assert.Equal(speed, GeneralFunctions.getInstance().GetCharacterAnimSpeed(anim, song, delay), 4);
	}

	[Fact]
	public void CameraMountCyclesFocusAndSetsFieldOfView () {
		Play.Open("GenCircleSet");
		List<DCCameraMount> m = Set.cameraMounts;
		Transform cam = Set.mainCamera;
		// The first mount starts with the camera on its first focus.
		Assert.True(Looks(cam, m[0].CameraFocus[0]));
		m[0].RemountCamera(m[1]);
		Assert.Same(m[1].transform, cam.parent);
		Assert.True(m[1].IsCameraMounted() && !m[0].IsCameraMounted());
		Assert.Equal(50, cam.camera.fieldOfView);
		Assert.True(Looks(cam, m[1].CameraFocus[0]));
		// Remounting onto the same mount steps to its next focus and wraps: 0, 1, 0.
		m[1].RemountCamera(m[1]);
		Assert.True(m[1].IsCameraMounted() && Looks(cam, m[1].CameraFocus[1]));
		m[1].RemountCamera(m[1]);
		Assert.True(Looks(cam, m[1].CameraFocus[0]));
		// This asks for focus 1 and a field of view of 200, and the view is held at 180.
		m[1].RemountCamera(m[2], 1, 200);
		Assert.True(Looks(cam, m[2].CameraFocus[1]));
		Assert.Equal(180, cam.camera.fieldOfView);
		// Going to mount 0 and back to mount 2 gives 40, and a requested 0 then gives 60.
		m[2].RemountCamera(m[0]);
		m[0].RemountCamera(m[2]);
		Assert.Equal(40, cam.camera.fieldOfView);
		m[2].RemountCamera(m[1], 0, 0);
		Assert.Equal(60, cam.camera.fieldOfView);
		// ResetTargetCycle sends the next same-mount remount back to focus 0.
		m[1].ResetTargetCycle();
		m[1].RemountCamera(m[1]);
		Assert.True(Looks(cam, m[1].CameraFocus[0]));

		m[1].RemountCamera(m[1]);
		// After a mount's targets are cleared and one is added, two seconds are enough for the
		// camera to turn to it. The second case remounts before adding the target.
		m[1].ClearCameraTargets();
		m[1].AddCameraTarget(m[0].CameraFocus[0]);
		Play.Do("wait 2");
		Assert.True(Looks(cam, m[0].CameraFocus[0]));
		m[2].ClearCameraTargets();
		m[2].ResetTargetCycle();
		m[1].RemountCamera(m[2]);
		m[2].AddCameraTarget(m[0].CameraFocus[1]);
		Play.Do("wait 2");
		Assert.True(Looks(cam, m[0].CameraFocus[1]));
	}

	[Fact]
	public void PivotRemountsCharacterByUid () {
		Stage();
		Character c0 = Dancers[0], c1 = Dancers[1];
		DCCharacterPivot a = Pivot(PatternType.ClassicDiamond, 0), b = Pivot(PatternType.FrontLine, 0), sq = Pivot(PatternType.Square, 0);
		// The transform overload moves a dancer to any pivot; here the second diamond pivot places
		// dancer 1 on the first.
		Pivot(PatternType.ClassicDiamond, 1).ReMountCharacter(c1.transform, a);
		Assert.Same(a.PivotMain, c1.transform.parent);
		// The UID overload returns true only when the calling pivot holds that character, so after
		// the move a no longer does and returns false.
		Assert.True(a.ReMountCharacter(c1.GetCharacterUID(), b));
		Assert.Same(b.PivotMain, c1.transform.parent);
		Assert.Same(b.PivotReflection, c1.characterReflection.transform.parent);
		Assert.Same(a.PivotMain, c0.transform.parent);
		Assert.False(a.ReMountCharacter(c1.GetCharacterUID(), sq));
		Assert.Same(b.PivotMain, c1.transform.parent);
		// Once RemoveCharacter has run, b no longer knows the UID, so only the transform overload
		// can move the dancer.
		b.RemoveCharacter(c1.GetCharacterUID());
		Assert.False(b.ReMountCharacter(c1.GetCharacterUID(), sq));
		b.ReMountCharacter(c1.transform, sq);
		Assert.Same(sq.PivotMain, c1.transform.parent);
		// The square pivot hides the reflection, and moving back to the diamond pivot shows it
		// again.
		Assert.Same(sq.PivotHide, c1.characterReflection.transform.parent);
		Assert.True(sq.ReMountCharacter(c1.GetCharacterUID(), a));
		Assert.Same(a.PivotReflection, c1.characterReflection.transform.parent);
	}

	[Fact]
	public void DanceMovesFoundByNameWithoutNumberPrefix () {
		Play.Open("GenCircleSet");
		DanceMoves moves = Set.danceMoves;
		// By default the number prefix is dropped, so "Robot" is found and "02Robot" is not, and
		// an unknown move gives null.
		Assert.Equal("Robot", moves.GetAudioClip("Robot").name);
		Assert.Null(moves.GetAudioClip("02Robot"));
		Assert.Null(moves.GetDanceMove("Salsa"));
		// With the prefix count at 0, the full name "02Robot" matches, and the move's danceName is
		// "Robot".
		moves.ignoreFirstNCharactersFileName = 0;
		Assert.Equal("Robot", moves.GetDanceMove("02Robot").danceName);
	}

	[Fact]
	public void StrobeStepsThroughItsColoursInTurn () {
		Play.Open("GenCircleSet");
		LightCycle strobe = Set.lightStrobe;
		Play.Do("click btnStrobe");
		List<int> steps = new List<int>();
		int blends = 0;
		// Each frame, both lights must share one colour. A frame within 0.001 of a palette colour
		// records that colour's index once for each run of equal frames, and any other frame
		// counts as a blend.
		for (int f = 0; f < 90; f++) {
			Color c = strobe.lights[0].color;
			Assert.Equal(c, strobe.lights[1].color);
			int i = strobe.Colors.FindIndex(k => Math.Abs(k.r - c.r) + Math.Abs(k.g - c.g) + Math.Abs(k.b - c.b) < 1e-3f);
			if (i < 0) blends++;
			else if (steps.Count == 0 || steps[^1] != i) steps.Add(i);
			Host.Frame();
		}
		// The first five steps go through the palette in order and wrap to 0, with more than ten
		// blend frames in between.
		Assert.Equal(new[] { 0, 1, 2, 3, 0 }, steps.Take(5));
		Assert.True(blends > 10);
		Play.Do("click btnStrobe");
		// Once the strobe is off, the light colour stays fixed.
		Color off = strobe.lights[0].color;
		Play.Do("wait 1");
		Assert.Equal(off, strobe.lights[0].color);
	}

	[Fact]
	public void StopSongFadesOutThenRestoresVolume () {
		Play.Open("GenCircleSet");
		DCMediaPlayer player = Play.Find<DCMediaPlayer>();
		player.SetAudioClip(Set.danceMoves.GetAudioClip("Disco"));
		player.PlaySong();
		// A fade of 0 stops the song at once.
		player.StartCoroutine(player.StopSong(0));
		Assert.False(Song.isPlaying);
		player.PlaySong();
		// Halfway through a one-second fade, the song still plays at 0.3 to 0.7 volume. After the
		// fade, it has stopped and the volume is back at 1.
		player.StartCoroutine(player.StopSong(1));
		Play.Do("wait 0.5");
		Assert.True(Song.isPlaying);
		Assert.InRange(Song.volume, 0.3f, 0.7f);
		Play.Do("wait 1");
		Assert.False(Song.isPlaying);
		Assert.Equal(1, Song.volume);
	}
}
