/*
 * Runs the program's own start on typed input and checks the test harness scene, the character
 * hive's clones and the splash screen. The first test swaps console input and output for strings
 * and restores them in a finally block, so later tests print to the real console even if Main
 * throws.
 */
using System;
using Object = UnityEngine.Object;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class StartTests {
	[Fact]
	public void TheStartRunsTypedCommandsAndEndsCleanly () {
		TextReader input = Console.In;
		TextWriter output = Console.Out;
		StringWriter printed = new StringWriter();
		try {
			// The second btnAddCharacter comes after quit, so it must not run.
			Console.SetIn(new StringReader("click btnAddCharacter\nwait 1\nquit\nclick btnAddCharacter\n"));
			Console.SetOut(printed);
			Program.Main(new string[0]);
		} finally {
			Console.SetIn(input);
			Console.SetOut(output);
		}
		// Only the echoed lines starting with "> " are kept.
		string[] typed = printed.ToString().Split('\n').Where(l => l.StartsWith("> ")).Select(l => l.Trim()).ToArray();
		Assert.Equal(new[] { "> click btnAddCharacter", "> wait 1", "> quit" }, typed);
		// Two characters in the scene line up with the single echoed btnAddCharacter.
		Assert.Equal(2, GameManager.getInstance().listSceneCharacters.Count);
	}

	[Fact]
	public void TheHarnessMountsTheCharacterAndTheCameraThenDismounts () {
		Play.Open("TestHarnessPC");
		TestHarnessPC harness = Play.Find<TestHarnessPC>();
		Transform head = harness.characterGameObject.GetComponent<Character>().GetHeadBoneTransform();
		Assert.Equal("PivotGroundZero", harness.characterGameObject.transform.parent.name);
		Transform camera = harness.cameraGameObject.transform;
		Assert.Equal("Mount", camera.parent.name);
		// A dot product above 0.9999 means the camera points at the head.
		Assert.True(Vector3.Dot(camera.forward, (head.position - camera.position).normalized) > 0.9999f);
		// After 4.5 seconds the character has been taken off its pivot.
		Host.Wait(4.5f);
		Assert.Null(harness.characterGameObject.transform.parent);

		GameObject twin = (GameObject)Object.Instantiate(harness.pivotCharacter);
		// Instantiate adds "(Clone)" to the name, so the original name is copied back.
		twin.name = harness.pivotCharacter.name;
		Host.Frame();
		twin.GetComponent<MountCharacter>().MountCharacterObject(harness.characterGameObject.transform);
		// The twin mounts the character on its own PivotMain/PivotGroundZero.
		Assert.Same(twin.transform.Find("PivotMain/PivotGroundZero"), harness.characterGameObject.transform.parent);
	}

	[Fact]
	public void TheHiveHoldsIndependentClonesOfTheSeeds () {
		Play.Open();
		CharacterHive hive = Play.Find<CharacterHive>();
		Character seed = hive.CharacterBlondieSeed.GetComponent<Character>();
		Character[] clones = Object.FindObjectsOfType<Character>().Where(c => c.characterType == CharacterType.CharacterBlondie && !c.IsReflection).ToArray();
		Assert.Equal(hive.poolLimits, clones.Length);
		// A distinct FBX count equal to the clone count shows that no two clones share an FBX.
		Assert.Equal(clones.Length, clones.Select(c => c.characterFBX).Distinct().Count());
		Assert.All(clones, c => Assert.Equal("Sub_" + c.name, c.characterFBX.name));
		Assert.All(clones, c => Assert.True(c.characterFBX.transform.parent == c.transform && !c.IsNullCharacterReflection()));
		Assert.Equal("CharacterBlondieFBX", seed.characterFBX.name);
	}

	[Fact]
	public void TheSplashScreenShowsItsImageWhenEnabled () {
		Program.Open("SplashScreen");
		iGUICode_SplashScreen splash = iGUICode_SplashScreen.getInstance();
		// The image stays hidden until EnableSplashScreenImage is called.
		Assert.False(splash.image1.enabled);
		splash.EnableSplashScreenImage();
		Assert.True(splash.image1.enabled);
	}
}
