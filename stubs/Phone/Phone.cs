// Stand-in for the phone plug-ins (media library track, camera/album photo picker, replay recorder/sharer): no device, plain files and logs.
using System;
using System.Collections.Generic;
using System.IO;
using StbImageSharp;
using UnityEngine;

public class MediaPlayerTrack {}

public static class PhotoPicker {
	public static string photoPath = Environment.GetEnvironmentVariable("DANCE_PHOTO");
	public static Texture2D PickPhoto (bool fromAlbum) {
		string from = fromAlbum ? "album" : "camera";
		if (string.IsNullOrEmpty(photoPath) || !File.Exists(photoPath)) {
			Debug.Log("PhotoPicker: no photo from " + from + " (DANCE_PHOTO " + (string.IsNullOrEmpty(photoPath) ? "is not set)" : "names a missing file: " + photoPath + ")"));
			return null;
		}
		ImageResult img;
		try { img = ImageResult.FromMemory(File.ReadAllBytes(photoPath), ColorComponents.RedGreenBlueAlpha); }
		catch (Exception e) { Debug.Log("PhotoPicker: cannot decode " + photoPath + ": " + e.Message); return null; }
		int w = img.Width, h = img.Height;
		byte[] d = img.Data;
		Color32[] px = new Color32[w * h];
		for (int y = 0; y < h; y++)
			for (int x = 0; x < w; x++) {
				int s = ((h - 1 - y) * w + x) * 4;
				px[y * w + x] = new Color32(d[s], d[s + 1], d[s + 2], d[s + 3]);
			}
		Texture2D tex = new Texture2D(w, h);
		tex.name = Path.GetFileNameWithoutExtension(photoPath);
		tex.SetPixels32(px);
		tex.Apply();
		return tex;
	}
}

public static class ReplayRecorder {
	public static List<string> uploads = new List<string>();
	static float start, length = -1;
	public static bool IsRecording { get; private set; }
	public static void StartRecording () { IsRecording = true; start = Time.time; }
	public static void StopRecording () {
		if (!IsRecording) return;
		IsRecording = false;
		length = Time.time - start;
	}
	public static bool Share (string message) {
		if (length < 0) { Debug.Log("ReplayRecorder: nothing recorded to share"); return false; }
		string s = "ReplayRecorder: would upload a replay of " + length.ToString("0.0") + " s with message \"" + message + "\"";
		Debug.Log(s);
		uploads.Add(s);
		return true;
	}
	public static void Reset () { uploads.Clear(); IsRecording = false; length = -1; }
}
