/*
 * Drives the dressing room through Play.Open and text commands given to Play.Do (click, type, tap,
 * drag, drag2, pinch, wait), then reads the results back through the game manager, the room, its
 * GUI singleton and the current character. The static helpers are expression-bodied, so they look
 * things up again on each read and follow whatever objects the latest scene load created. Part
 * finds a child under the model's "Character" node by path, and Mat, Shown, Worn and Item build on
 * it. Every test but the pool test starts from Play.Open; the pool test calls Host.Reset and
 * builds its own characters.
 */
using System.Collections.Generic;
using System.Linq;
using iGUI;
using UnityEngine;
using Xunit;

// The dressing room through the start's DressingRoom scene and typed commands, then the rules it rests on.
public class DressingRoomTests {
	static GameManager GM => GameManager.getInstance();
	static DressingRoom Room => Play.Find<DressingRoom>();
	static iGUICode_DressingRoom Gui => iGUICode_DressingRoom.getInstance();
	/// <summary>
	/// Asked of the room on each read, so after a swap, drag or removal it names the character now
	/// shown.
	/// </summary>
	static Character Cur => Room.GetCurrentSceneCharacter();
	static DCCharacterPivot Pivot => Room.characterPivot;
	static Transform Hive => GM.characterHive.HivePivot.transform;
	/// <summary>
	/// Counts only direct children of the hive pivot that carry a Character, so the result is the
	/// number of characters waiting in the pool.
	/// </summary>
	static int Pooled => Hive.Cast<Transform>().Count(t => t.GetComponent<Character>() != null);
	static Transform Part (Character c, string path) => c.characterFBX.transform.Find("Character/" + path);
	/// <summary>
	/// Reading materials gives the renderer its own copy of each material with " (Instance)"
	/// appended to its name, so a material named Outfit0002Top0003 reads as "Outfit0002Top0003
	/// (Instance)"; that is why the tests match with StartsWith and a trailing space.
	/// </summary>
	static string Mat (Character c, string path) => Part(c, path).renderer.materials[0].name;
	static bool Shown (Character c, string path) => Part(c, path).gameObject.activeSelf;
	static bool Playing (Character c, string anim) => c.characterFBX.animation.IsPlaying(anim);
	/// <summary>
	/// Names of the active direct children of Outfits, joined by commas: one worn outfit gives a
	/// single name such as "Outfit0002", none gives an empty string.
	/// </summary>
	static string Worn (Character c) => string.Join(",", Part(c, "Outfits").Cast<Transform>().Where(t => t.gameObject.activeSelf).Select(t => t.name));
	/// <summary>
	/// First throws when no CharacterItem on the "Character" node has a transform of that name.
	/// </summary>
	static CharacterItem Item (Character c, string name) =>
		c.characterFBX.transform.Find("Character").GetComponents(typeof(CharacterItem)).Cast<CharacterItem>().First(i => i.getTransform().name == name);

	[Fact]
	public void OpenShowsTheRoomAfterItsDelayWithBookFontsAndMuteState () {
		Play.Open();
		Assert.True(Gui.conDressingRoom.enabled);
		// The expected font comes from the label's pixel height, truncated, times fontSizeFactor,
		// truncated again; the book's font whose size is nearest wins, and OrderBy keeps the first
		// of a tie. With a 40-pixel label and a factor of 0.5, size 20 picks an 18-point font over
		// a 24-point one.
		int size = (int)(Gui.fontSizeFactor * (int)Gui.lblMale.getAbsoluteRect().height);
		Assert.Same(GM.fontBook.fonts.OrderBy(f => Mathf.Abs(f.size - size)).First().FontType, Gui.lblMale.style.font);
		Assert.True(Gui.btnMuteOff.enabled);
		Assert.False(Gui.btnMuteOn.enabled);
		Play.Do("click btnMuteOff");
		AudioListener.volume = 1; // the kept mute state, not the listener left as it was, mutes the new room
		GM.ParkSceneCharacters();
		Application.LoadLevel("DressingRoom");
		// Two frames after the reload the mute buttons already show the kept state while the
		// room's container is still hidden; only the 0.6-second wait below brings it up.
		Host.Frame();
		Host.Frame();
		Assert.False(Gui.conDressingRoom.enabled);
		Assert.True(Gui.btnMuteOn.enabled);
		Assert.False(Gui.btnMuteOff.enabled);
		Assert.Equal(0, AudioListener.volume);
		Host.Wait(0.6f);
		Assert.True(Gui.conDressingRoom.enabled);
	}

	[Fact]
	public void AddCharacterMountsOneFromTheHiveAsCurrentUpToFour () {
		Play.Open();
		Character first = Cur;
		Play.Do("click btnAddCharacter");
		Assert.NotSame(first, Cur);
		Assert.Equal(new[] { first, Cur }, GM.listSceneCharacters);
		// The new character takes PivotMain, while the earlier one stays in the scene list but
		// moves under PivotHide.
		Assert.Same(Pivot.PivotMain, Cur.transform.parent);
		Assert.Same(Pivot.PivotHide, first.transform.parent);
		Assert.Equal(6, Pooled);
		// After the first add there are 2 scene characters and 6 pooled; two more adds reach 4 and
		// 4, and the third click changes nothing, so four is the limit.
		Play.Do("click btnAddCharacter", "click btnAddCharacter", "click btnAddCharacter");
		Assert.Equal(4, GM.listSceneCharacters.Count);
		Assert.Equal(4, Pooled);
	}

	[Fact]
	public void RemoveCharacterResetsItAndReturnsItToTheHive () {
		Play.Open();
		Character first = Cur;
		Play.Do("click btnAddCharacter", "type txtCharacterName Zoe");
		Character gone = Cur;
		// Gives the current character, the one named Zoe, a face photo so that removing it can be
		// seen to clear the photo.
		Room.UpdateCharacterPhoto(new Texture2D(16, 16), new Color32(200, 150, 120, 255));
		Assert.True(gone.GetFaceTexture());
		Play.Do("click btnRemoveCharacter");
		Assert.Null(gone.GetFaceTexture());
		Assert.False(gone.GetHeadPhotoTransform().gameObject.activeSelf);
		// Removal gives the character back its UID as name, dropping the typed "Zoe".
		Assert.Equal(gone.GetCharacterUID(), gone.name);
		Assert.Same(Hive, gone.transform.parent);
		// Seven pooled: the 6 left after the add plus the one just returned.
		Assert.Equal(7, Pooled);
		Assert.Same(first, Cur);
		Assert.Same(Pivot.PivotMain, first.transform.parent);
		// With one character left, another remove leaves the scene list as it is.
		Play.Do("click btnRemoveCharacter");
		Assert.Equal(new[] { first }, GM.listSceneCharacters);
	}

	[Fact]
	public void MaleSwapsTheCurrentCharacterForTheOtherType () {
		Play.Open();
		Character blondie = Cur;
		Assert.Same(Gui.ImageMaleButton, Gui.btnMale.style.normal.background);
		// The swap replaces the character instead of adding one: the blondie goes back to the
		// hive, and the button shows the female image while the male type is current.
		Play.Do("click btnMale");
		Assert.Equal(CharacterType.CharacterHGuy, Cur.characterType);
		Assert.Same(Gui.ImageFemaleButton, Gui.btnMale.style.normal.background);
		Assert.Equal(new[] { Cur }, GM.listSceneCharacters);
		Assert.Same(Pivot.PivotMain, Cur.transform.parent);
		Assert.Same(Hive, blondie.transform.parent);
		// The second click brings back the same blondie from the hive, not a new one.
		Play.Do("click btnMale");
		Assert.Same(blondie, Cur);
		Assert.Same(Gui.ImageMaleButton, Gui.btnMale.style.normal.background);
	}

	[Fact]
	public void OutfitItemWearsTheOutfitInItsPaletteAndPaletteButtonSteps () {
		Play.Open();
		Play.Do("click btnOutfit");
		Assert.True(Gui.conOutfits.enabled && Gui.svOutfitsBlondie.enabled);
		Assert.False(Gui.svOutfitsHGuy.enabled);
		// The button name carries outfit and palette: Outfit0002Palette0003 wears Outfit0002,
		// gives its top and bottom the 0003 materials and starts the Clothing01 animation.
		Play.Do("click Outfit0002Palette0003");
		Character c = Cur;
		Assert.Equal("Outfit0002", Worn(c));
		Assert.StartsWith("Outfit0002Top0003 ", Mat(c, "Outfits/Outfit0002/Outfit0002Top"));
		Assert.StartsWith("Outfit0002Bottom0003 ", Mat(c, "Outfits/Outfit0002/Outfit0002Bottom"));
		Assert.True(Playing(c, "Clothing01"));
		// From palette 0003 the step lands on 0001, so the test expects the palette button to wrap
		// back to the first palette.
		Play.Do("click btnOutfitPalette");
		Assert.StartsWith("Outfit0002Top0001 ", Mat(c, "Outfits/Outfit0002/Outfit0002Top"));
		// After the type swap the outfit list shown is the HGuy one.
		Play.Do("click btnMale", "click btnOutfit");
		Assert.True(Gui.svOutfitsHGuy.enabled);
		Assert.False(Gui.svOutfitsBlondie.enabled);
	}

	[Fact]
	public void HairItemSetsStyleAndPalette () {
		Play.Open();
		Play.Do("click btnHair");
		Assert.True(Gui.conOutfits.enabled && Gui.svHairBlondie.enabled);
		Play.Do("click Hair0002Palette0002");
		Assert.True(Shown(Cur, "HairStyles/Hair0002"));
		Assert.False(Shown(Cur, "HairStyles/Hair0001"));
		Assert.StartsWith("Hair0002Main0002 ", Mat(Cur, "HairStyles/Hair0002/Hair0002Main"));
	}

	[Fact]
	public void NameFieldNamesTheCurrentCharacterAndBlankRestoresThePrompt () {
		Play.Open();
		Assert.Equal("Enter name", Gui.txtCharacterName.value);
		// Focusing clears the "Enter name" prompt from the field.
		Gui.txtCharacterName.focus();
		Assert.Equal("", Gui.txtCharacterName.value);
		Play.Do("type txtCharacterName Zoe");
		Assert.Equal("Zoe", Cur.name);
		// A blank entry brings the prompt back but leaves the character's name as "Zoe", so blank
		// never renames.
		Play.Do("type txtCharacterName");
		Assert.Equal("Enter name", Gui.txtCharacterName.value);
		Assert.Equal("Zoe", Cur.name);
	}

	[Fact]
	public void MuteButtonsSetTheListenerVolume () {
		Play.Open();
		// btnMuteOff mutes (volume 0) and swaps which of the two buttons is enabled; btnMuteOn
		// undoes both.
		Play.Do("click btnMuteOff");
		Assert.Equal(0, AudioListener.volume);
		Assert.True(GM.IsGameMuted());
		Assert.True(Gui.btnMuteOn.enabled);
		Assert.False(Gui.btnMuteOff.enabled);
		Play.Do("click btnMuteOn");
		Assert.Equal(1, AudioListener.volume);
		Assert.False(GM.IsGameMuted());
		Assert.True(Gui.btnMuteOff.enabled);
	}

	[Fact]
	public void HelpAnimatesTogglesAndATapOutsideClosesDialogs () {
		Play.Open();
		float widest = 0;
		// Forty idle frames let the help button's animation run; widths up to 1 are fractions of
		// the container, so it peaks at 8 percent of the container's width and settles at 6.
		for (int i = 0; i < 40; i++) {
			Host.Frame();
			widest = Mathf.Max(widest, Gui.btnHelp.positionAndSize.width);
		}
		Assert.Equal(0.08f, widest, 3);
		Assert.Equal(0.06f, Gui.btnHelp.positionAndSize.width, 3);
		Play.Do("click btnHelp");
		Assert.True(Gui.conHelp.enabled);
		// A second click on the help button closes what the first opened.
		Play.Do("click btnHelp");
		Assert.False(Gui.conHelp.enabled);
		// A tap away from the dialogs closes the help container, and the outfits container too.
		Play.Do("click btnHelp", "tap 512 384");
		Assert.False(Gui.conHelp.enabled);
		Play.Do("click btnOutfit", "tap 512 384");
		Assert.False(Gui.conOutfits.enabled);
	}

	[Fact]
	public void VideoOptionsShowShadowsAndTheReflection () {
		Play.Open();
		// A pooled character is taken so the options can be seen to reach characters outside the
		// scene as well.
		Character c = Cur, pooled = Hive.GetComponentsInChildren<Character>().First();
		Assert.Same(Pivot.PivotReflection, c.characterReflection.transform.parent);
		// Each checkbox click toggles its option in selectedOptions, so clicking options 0 and 1
		// again below turns both back on.
		Play.Do("click chkBoxVideo 0", "click chkBoxVideo 1");
		Assert.False(c.BlobShadow.activeSelf);
		Assert.False(c.characterReflection.GetComponent<Character>().BlobShadow.activeSelf);
		Assert.False(pooled.BlobShadow.activeSelf);
		Assert.Same(Pivot.PivotHide, c.characterReflection.transform.parent);
		Play.Do("click chkBoxVideo 0", "click chkBoxVideo 1");
		Assert.True(c.BlobShadow.activeSelf);
		Assert.Same(Pivot.PivotReflection, c.characterReflection.transform.parent);
	}

	[Fact]
	public void TouchesHitTheModelSwipeCharactersZoomAndMoveTheCamera () {
		Play.Open();
		Character a = Cur;
		// The tap at x 250 does not start the clothing animation; the tap at 512 does.
		Play.Do("tap 250 384");
		Assert.False(Playing(a, "Clothing01"));
		Play.Do("tap 512 384");
		Assert.True(Playing(a, "Clothing01"));
		Play.Do("click btnAddCharacter", "type txtCharacterName Zoe");
		Character b = Cur;
		// With two characters a 300-pixel drag to the right moves to the other one; the name field
		// shows the prompt for the unnamed character and "Zoe" for the named one.
		Play.Do("drag 400 300 700 300");
		Assert.Same(a, Cur);
		Assert.Same(Pivot.PivotMain, a.transform.parent);
		Assert.Same(Pivot.PivotHide, b.transform.parent);
		Assert.Equal("Enter name", Gui.txtCharacterName.value);
		Play.Do("drag 400 300 700 300");
		Assert.Same(b, Cur);
		Assert.Equal("Zoe", Gui.txtCharacterName.value);
		// A drag the other way switches back.
		Play.Do("drag 700 300 400 300");
		Assert.Same(a, Cur);
		Camera cam = Room.roomCamera;
		float fov = cam.fieldOfView;
		// The first pinch narrows the field of view by 10 degrees, and the second, near the left
		// edge, leaves it unchanged.
		Play.Do("pinch 400 300 600 300 100");
		Assert.Equal(fov - 10, cam.fieldOfView, 3);
		Play.Do("pinch 20 300 60 300 100");
		Assert.Equal(fov - 10, cam.fieldOfView, 3);
		Vector3 at = cam.transform.position;
		// Both two-finger drags span 100 pixels to the right, yet the first moves the camera 13.6
		// units and the second puts it back within 0.01 of its start, so the move depends on where
		// the drag is and not only on its length.
		Play.Do("drag2 600 400 700 400");
		Assert.Equal(13.6f, Vector3.Distance(at, cam.transform.position), 1);
		Play.Do("drag2 462 384 562 384");
		Assert.True(Vector3.Distance(at, cam.transform.position) < 0.01f);
	}

	[Fact]
	public void MessagePanelSceneChoiceAndLists () {
		Play.Open();
		// The flag is static and outlives earlier tests, and openiPhoneKeyboard only sets it, so
		// it is cleared by hand to see the panel raise it.
		iGUIRoot.isiPhoneKeyboardActive = false;
		Play.Do("click btnSelectMessage");
		Assert.True(Gui.pnlMessage.enabled);
		Assert.True(iGUIRoot.isiPhoneKeyboardActive);
		Assert.Equal("", Gui.txtMessage.value);
		// Index 3 copies default message 3 into the text area and selects the HotLips scene; index
		// 6 leaves HotLips selected.
		Gui.SetMessageFromIndex(3);
		Assert.Equal(Gui.messagesDefault[3], Gui.txtAreaMessage.value);
		Assert.Equal(SceneType.HotLips, GM.GetSelectedScene());
		Gui.SetMessageFromIndex(6);
		Assert.Equal(SceneType.HotLips, GM.GetSelectedScene());
		// Done writes the edited text back over default message 3.
		Play.Do("type txtAreaMessage Hot moves only", "click btnMessageDone");
		Assert.Equal("Hot moves only", Gui.messagesDefault[3]);
		// A second click on btnSelectMessage closes the panel and lowers the keyboard flag.
		Play.Do("click btnSelectMessage");
		Assert.False(Gui.pnlMessage.enabled);
		Assert.False(iGUIRoot.isiPhoneKeyboardActive);
		Play.Do("click btnSelectScene");
		Assert.True(Gui.conDanceSet.enabled && Gui.svDanceSet.enabled);
		// Opening the dance list hides the dance set and disables the music button.
		Play.Do("click btnSelectDance");
		Assert.True(Gui.conListBox.enabled && Gui.svDanceMoves.enabled);
		Assert.False(Gui.conDanceSet.enabled);
		Assert.False(Gui.btnSelectMusic.enabled);
	}

	[Fact]
	public void PlaySceneTakesTheDressedCharactersToTheSelectedStage () {
		Play.Open();
		Gui.SetMessageFromIndex(3);
		Play.Do("click btnMale", "click btnOutfit", "click Outfit0002Palette0003", "click btnHair", "click Hair0002Palette0002",
			"type txtCharacterName Zoe", "click btnAddCharacter");
		Room.UpdateCharacterPhoto(new Texture2D(16, 16), new Color32(200, 150, 120, 255));
		// Index 0 is the dressed HGuy named Zoe; the character added last is current and gets the
		// photo.
		Character zoe = GM.listSceneCharacters[0], face = Cur;
		// The one-second wait lets the load finish; HotLips is the level because index 3 was
		// chosen above.
		Play.Do("click btnSelectMessage", "type txtMessage The Crew", "click btnPlayScene", "wait 1");
		Assert.Equal("HotLips", Application.loadedLevelName);
		Assert.Equal("The Crew", GM.GetMessage());
		Assert.Equal(new[] { zoe, face }, GM.listSceneCharacters);
		foreach (Character c in GM.listSceneCharacters) {
			// A Unity object converts to true only while it exists and is not destroyed, so each
			// character survived the load, sits under a PivotMain and belongs to a stage set.
			Assert.True(c);
			Assert.Equal("PivotMain", c.transform.parent.name);
			Assert.True(c.transform.root.GetComponent<StageSet>());
		}
		Assert.Equal("Zoe", zoe.name);
		Assert.Equal(CharacterType.CharacterHGuy, zoe.characterType);
		Assert.Equal("Outfit0002", Worn(zoe));
		Assert.StartsWith("Outfit0002Top0003 ", Mat(zoe, "Outfits/Outfit0002/Outfit0002Top"));
		Assert.True(Shown(zoe, "HairStyles/Hair0002"));
		Assert.StartsWith("Hair0002Main0002 ", Mat(zoe, "HairStyles/Hair0002/Hair0002Main"));
		Assert.True(face.GetFaceTexture());
		Assert.True(face.GetHeadPhotoTransform().gameObject.activeSelf);
	}

	[Fact]
	public void PaletteStringPadsTheIndexToFourDigits () {
		Play.Open();
		CharacterItem item = Item(Cur, "Outfit0002");
		// The index is padded to four digits: 7 gives 0007 and 420 gives 0420; 1000 needs five,
		// and the result is an empty string.
		Assert.Equal("Outfit0002Palette0007", item.GetPaletteString(7));
		Assert.Equal("Outfit0002Palette0042", item.GetPaletteString(42));
		Assert.Equal("Outfit0002Palette0420", item.GetPaletteString(420));
		Assert.Equal("", item.GetPaletteString(1000));
	}

	[Fact]
	public void SetPaletteSwapsMaterialsOfTheSamePartOnlyAndIgnoresUnknownPalettes () {
		Play.Open();
		Character c = Cur;
		Renderer top = Part(c, "Outfits/Outfit0001/Outfit0001Top").renderer;
		// Setting materials stores a copy of the array; on the next read the new material, not yet
		// owned by this renderer, is copied and named "MatSkinOfTheWearer (Instance)".
		top.materials = new[] { top.materials[0], new Material(Shader.Find("Diffuse")) { name = "MatSkinOfTheWearer" } };
		CharacterItem item = Item(c, "Outfit0001");
		// Only materials of the item's parts change: the top's first material and the bottom go to
		// 0002, while the foreign second material keeps its name.
		item.SetPalette("Outfit0001Palette0002");
		Assert.StartsWith("Outfit0001Top0002 ", top.materials[0].name);
		Assert.StartsWith("MatSkinOfTheWearer ", top.materials[1].name);
		Assert.StartsWith("Outfit0001Bottom0002 ", Mat(c, "Outfits/Outfit0001/Outfit0001Bottom"));
		// Palette 0009 is unknown, so the top keeps 0002; the next palette after 0002 is 0003.
		item.SetPalette("Outfit0001Palette0009");
		Assert.StartsWith("Outfit0001Top0002 ", top.materials[0].name);
		item.SetNextPalette();
		Assert.StartsWith("Outfit0001Top0003 ", top.materials[0].name);
	}

	[Fact]
	public void OutfitRingSkipsOutfitsThatAreNotVisible () {
		Play.Open();
		Character c = Cur;
		List<string> worn = new List<string>();
		// Three steps forward give 0002, 0004, 0001 and two back give 0004, 0002: Outfit0003, not
		// in the visible list, is skipped and the ring wraps from 0004 to 0001.
		foreach (bool next in new[] { true, true, true, false, false }) {
			if (next) c.SetOutfitNext(); else c.SetOutfitPrevious();
			worn.Add(Worn(c));
		}
		Assert.Equal(new[] { "Outfit0002", "Outfit0004", "Outfit0001", "Outfit0004", "Outfit0002" }, worn);
		// The reflection wears the same outfit as the character.
		Assert.Equal("Outfit0002", Worn(c.characterReflection.GetComponent<Character>()));
		c.listVisibleOutfits.Clear(); // none visible: the ring keeps what is worn
		c.SetOutfitNext();
		c.SetOutfitPrevious();
		Assert.Equal("Outfit0002", Worn(c));
	}

	[Fact]
	public void RandomClothingAnimationWithoutClothingAnimationsKeepsTheIdle () {
		Play.Open();
		Character c = Cur;
		// With no clothing animations to choose from, the random pick must leave Idle01 playing.
		c.listAnimationsClothing.Clear();
		c.PlayRandomClothingAnimation();
		Assert.True(Playing(c, "Idle01"));
	}

	[Fact]
	public void PoolPopsTheLastPushedAndHoldsNoMoreThanItsLimit () {
		// No scene is opened; the pool and its characters are built directly.
		Host.Reset();
		CharacterPool pool = new CharacterPool();
		pool.SetMaxCharacters(2);
		Character[] chs = Enumerable.Range(0, 4).Select(i => new GameObject("c" + i).AddComponent<Character>()).ToArray();
		Assert.Null(pool.Pop());
		// With a limit of 2 only c0 and c1 are kept; pops come back last in, first out: c1, then
		// c0, then null once empty.
		foreach (Character ch in chs) pool.Push(ch);
		Assert.Same(chs[1], pool.Pop());
		Assert.Same(chs[0], pool.Pop());
		Assert.Null(pool.Pop());
	}
}
