// The SplashScreen scene: root1 holding image1 (a blank placeholder image, hidden until EnableSplashScreenImage).
using iGUI;
using UnityEngine;

public static class SplashScreenScene {
	public static void Build () {
		GameObject root = CharacterRig.Node("root1", null);
		iGUICode_SplashScreen code = root.AddComponent<iGUICode_SplashScreen>();
		code.root1 = root.AddComponent<iGUIRoot>();
		code.image1 = CharacterRig.Node("image1", root.transform).AddComponent<iGUIImage>();
		code.image1.image = CharacterRig.Tex("SplashScreen", 64, 64);
		code.image1.enabled = false;
	}
}
