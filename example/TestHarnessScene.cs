// The TestHarnessPC scene: a mount pivot, a character and a camera for TestHarnessPC.
using UnityEngine;

public static class TestHarnessScene {
	public static void Build () {
		// The kept objects (GameManager, hive, fonts) are made before the harness scene objects.
		KeptObjects.Ensure();
		// The hierarchy is PivotCharacter/PivotMain, holding PivotGroundZero and PivotCamera, with
		// Mount and Curve under PivotCamera. Both mount components are given the root.
		GameObject pivot = new GameObject("PivotCharacter");
		Transform main = CharacterRig.Node("PivotMain", pivot.transform).transform;
		CharacterRig.Node("PivotGroundZero", main);
		Transform pivotCamera = CharacterRig.Node("PivotCamera", main).transform;
		CharacterRig.Node("Mount", pivotCamera, new Vector3(0, 150, 300));
		CharacterRig.Node("Curve", pivotCamera);
		pivot.AddComponent<MountCharacter>().pivotGameObject = pivot;
		pivot.AddComponent<MountCamera>().pivotGameObject = pivot;

		GameObject camera = new GameObject("Main Camera");
		camera.AddComponent<Camera>();
		TestHarnessPC harness = new GameObject("TestHarnessPC").AddComponent<TestHarnessPC>();
		// A null parent puts the character at the scene root, outside the pivot hierarchy.
		harness.characterGameObject = CharacterRig.Build("CharacterBlondie", CharacterType.CharacterBlondie, SexType.Female, null);
		harness.pivotCharacter = pivot;
		harness.cameraGameObject = camera;
		harness.pivotStage = new GameObject("PivotStage");
	}
}
