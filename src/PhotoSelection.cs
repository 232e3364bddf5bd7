/*
 * Picks a photo through PhotoPicker and keeps it, then on Snapshot copies the region under a mask
 * image into a new texture and stores that texture's modal colour from GeneralFunctions. Snapshot
 * reads imageTexture, so a successful SelectPhoto must come first.
 */
using UnityEngine;

[System.Serializable]
public class PhotoSelection : MonoBehaviour
{
	public PhotoMode photoMode;
	public Color32 modalColor;
	public int histBuckets;
	public int histColorDepth;
	public bool histApplyFilter;
	private Texture2D imageTexture;
	private Texture2D snapshotTexture;
	
	public PhotoSelection() {
		photoMode = PhotoMode.None;
		histBuckets = 16;
		histColorDepth = 256;
		histApplyFilter = true;
	}
	
	public virtual void  SelectPhoto (bool fromAlbum){
		Texture2D photo = PhotoPicker.PickPhoto(fromAlbum);
		// No photo leaves imageTexture and photoMode as they were.
		if( photo == null ) {
			Debug.Log("SelectPhoto: no photo from the " + (fromAlbum ? "album" : "camera") + ", photoMode stays " + photoMode);
			return;
		}
		imageTexture = photo;
		photoMode = PhotoMode.PhotoSelected;
		Debug.Log("SelectPhoto: photo width=" + photo.width + " height=" + photo.height);
	}
	
	public virtual Texture2D  GetImageTexture (){
		return imageTexture;
	}
	
	public virtual Texture2D  GetSnapshotTexture (){
		return snapshotTexture;
	}
	
	//Cuts the part of the photo under the mask; GUI rects are y down, texture rows bottom up
	public virtual void  Snapshot (iGUI.iGUIImage mask, iGUI.iGUIImage photo){
		Rect maskRect = mask.getAbsoluteRect();
		Rect photoRect = photo.getAbsoluteRect();
		// Texels per GUI unit: a 1024-wide photo shown 512 wide gives sx 2.
		float sx = imageTexture.width / photoRect.width;
		float sy = imageTexture.height / photoRect.height;
		int x0 = (int)Mathf.Clamp((maskRect.x - photoRect.x) * sx, 0, imageTexture.width - 1);
		// Rows are counted up from the photo's bottom edge: with the photo at y 0 to 400, the mask
		// at y 100 to 300 and sy 2, y0 is (400 - 300) * 2 = 200 and height is (400 - 100) * 2 -
		// 200 = 400.
		int y0 = (int)Mathf.Clamp((photoRect.yMax - maskRect.yMax) * sy, 0, imageTexture.height - 1);
		int width = (int)Mathf.Clamp((maskRect.xMax - photoRect.x) * sx, x0 + 1, imageTexture.width) - x0;
		int height = (int)Mathf.Clamp((photoRect.yMax - maskRect.y) * sy, y0 + 1, imageTexture.height) - y0;
		snapshotTexture = new Texture2D(width, height, TextureFormat.ARGB32, false);
		snapshotTexture.SetPixels(0, 0, width, height, imageTexture.GetPixels(x0, y0, width, height, 0), 0);
		snapshotTexture.Apply(false);
		Debug.Log("Snapshot: x=" + x0 + " y=" + y0 + " width=" + width + " height=" + height);
		modalColor = GeneralFunctions.getInstance().GetModalColor(snapshotTexture, histBuckets, histColorDepth, histApplyFilter);
	}
}
