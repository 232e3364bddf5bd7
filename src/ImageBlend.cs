/*
 * Composites a stack of RGBA textures into one runtime image, optionally takes its alpha from a
 * mask, and derives a selected image by blending one more layer on top. Layers are alpha-blended
 * in list order over the first layer, which sets the output size; other layers, the mask and the
 * selection layer are rescaled to match. Results are cached: InsertLayer marks them dirty, and the
 * next getImageNormal or getImageSelected call rebuilds both textures and destroys the old ones.
 * The first layer's alpha is kept unless a mask replaces it.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class ImageBlend
{
	public List<UnityEngine.Texture2D> Layers;			// Layers blended into the computed image. Channels must be rgba.
	public UnityEngine.Texture2D LayerSelected;			// Used to render selected image
	public UnityEngine.Texture2D imageAlphaMask;        // Used to deterimne "opaqueness" of the computed image at runtime

    UnityEngine.Texture2D imageNormal;                  // Computed image at runtime
    UnityEngine.Texture2D imageSelected;                // Computed image at runtime including selection
    /// <summary>
    /// Starts true from the constructor so the first get builds the image. It is cleared after
    /// every rebuild attempt, even one that stops early on a null layer.
    /// </summary>
    bool  bDirty;                                       // true when layer has changed and image must be computed

    public ImageBlend()
    {
        this.bDirty = true;
    }

    /// <summary>
    /// bDirty is cleared before CreateImageSelected runs because that method calls back into
    /// getImageNormal, which would otherwise rebuild again. Returns null while Layers is empty or
    /// holds a null entry and no image has been built yet.
    /// </summary>
    virtual public UnityEngine.Texture2D getImageNormal()
    {
        if(imageNormal == null || bDirty)
        {
            CreateImageNormal();
            bDirty = false;
            if (imageNormal != null)
                CreateImageSelected();
        }

        return imageNormal;
    }


    /// <summary>
    /// Replaces the layer at index, or appends to the end when index is past the list, so index 7
    /// on a three-layer list lands at index 3. Putting the same texture back in its slot leaves the
    /// cache valid.
    /// </summary>
    virtual public void InsertLayer(UnityEngine.Texture2D image, int index)
	{
        if (index < Layers.Count && Layers[index] == image) return;
        bDirty = true;
        if (index >= Layers.Count)
            Layers.Add(image);
        else
            Layers[index] = image;
    }

    void CreateImageNormal()
    {

        // Any missing layer aborts before the old textures are destroyed, so the previous image
        // stays in use.
        if (Layers == null) return;
        if (Layers.Count == 0) return;
        for (int i = 0; i < Layers.Count; i++)
            if (Layers[i] == null) return;

    
        if (Layers.Count >= 1)
        {
            // imageSelected can be the same texture as imageNormal when no selection layer is set,
            // and this check avoids destroying it twice.
            if (imageSelected != null && imageSelected != imageNormal)
                UnityEngine.Object.Destroy(imageSelected);
            if (imageNormal != null)
                UnityEngine.Object.Destroy(imageNormal);
            imageNormal = new Texture2D(Layers[0].width, Layers[0].height, TextureFormat.RGBA32, false, false);
            imageNormal.SetPixels32(Layers[0].GetPixels32(), 0);
            imageNormal.Apply(false);
        }

        // A single layer without a mask is just the copy made above.
        if (Layers.Count == 1 && imageAlphaMask == null) return;

        Color32[] L0, Li;
        if (Layers.Count > 1)
        {
            for (int i = 1; i < Layers.Count; i++)
                if (Layers[i] != null)
                    if (Layers[i].width != Layers[0].width || Layers[i].height != Layers[0].height)
                    {
                        // A size-mismatched layer is copied, and the copy replaces the list entry
                        // before it is rescaled. Later rebuilds therefore reuse the rescaled copy,
                        // and the caller's texture is not resized.
                        Texture2D timage = new Texture2D(Layers[i].width, Layers[i].height, TextureFormat.RGBA32, false, false);
                        timage.SetPixels32(Layers[i].GetPixels32(), 0);
                        timage.Apply();
                        Layers[i] = timage;
                        TextureScale.Point(Layers[i], Layers[0].width, Layers[0].height);
                    }

            L0 = Layers[0].GetPixels32();
            for (int k = 1; k < Layers.Count; k++)
            {
                Li = Layers[k].GetPixels32();
                for (int i = 0; i < Layers[0].width * Layers[0].height; i++)
                {
					// Alpha blend of layer k over the running result, channel by channel, with
					// fractions truncated by the byte cast. Example: red 100 under red 200 at
					// alpha 128 gives 100 + 100*0.502 = 150. The result keeps layer 0's alpha.
					float alpha = 1.0f*Li[i].a/255;
                    float r1,g1,b1,r2,g2,b2;
                    r1 = L0[i].r; r2 = Li[i].r;
                    r1 =  r1 + (r2-r1)*alpha;
                    L0[i].r = (byte)r1; 
                    g1 = L0[i].g; g2 = Li[i].g;
                    g1 = g1 + (g2-g1)*alpha;
                    L0[i].g = (byte)g1; 
                    b1 = L0[i].b; b2 = Li[i].b;
                    b1 = b1 + (b2-b1)*alpha;
                    L0[i].b = (byte)b1; 
                    
                }
            }
            imageNormal.SetPixels32(L0);
            imageNormal.Apply(false);
        }

        if (imageAlphaMask != null)
        {
            // The mask is copied and the field repointed before rescaling, so the assigned texture
            // is not resized in place; every rebuild copies it again.
            Texture2D timage = new Texture2D(imageAlphaMask.width, imageAlphaMask.height, TextureFormat.RGBA32, false, false);
            timage.SetPixels32(imageAlphaMask.GetPixels32(), 0);
            timage.Apply();
            imageAlphaMask = timage;

			Debug.Log("imageAlphaMask width=" + imageAlphaMask.width + " height=" + imageAlphaMask.height);
			Debug.Log("Layers width=" + Layers[0].width + " height=" + Layers[0].height);
            if (imageAlphaMask.width != Layers[0].width || imageAlphaMask.height != Layers[0].height)
                TextureScale.Point(imageAlphaMask, Layers[0].width, Layers[0].height);

            Color32[] Lmask = imageAlphaMask.GetPixels32();
            L0 = this.imageNormal.GetPixels32();
            // Only alpha comes from the mask; the blended colors stay.
            for (int i = 0; i < Layers[0].width * Layers[0].height; i++)
                L0[i].a = Lmask[i].a;
            imageNormal.SetPixels32(L0, 0);
            imageNormal.Apply();
        }
        this.bDirty = false;
    }


    /// <summary>
    /// Calls getImageNormal first so any pending rebuild happens, and that rebuild also refreshes
    /// the selected image.
    /// </summary>
    virtual public UnityEngine.Texture2D getImageSelected()
    {
        getImageNormal();
        if(imageSelected == null)
            CreateImageSelected();

        return imageSelected;
    }

    void CreateImageSelected()
    {
        // Starts as an alias of imageNormal, so without a selection layer both getters return the
        // same texture.
        imageSelected = getImageNormal();

        if (LayerSelected == null || imageSelected == null) return;

        imageSelected = new Texture2D(imageNormal.width, imageNormal.height, TextureFormat.RGBA32,false,false);
        imageSelected.SetPixels32(imageNormal.GetPixels32(), 0);
        imageSelected.Apply(false);

        Texture2D Iselected = new Texture2D(LayerSelected.width, LayerSelected.height, TextureFormat.RGBA32, false, false);
        Iselected.SetPixels32(LayerSelected.GetPixels32(), 0);
        Iselected.Apply();
        // The selection layer is copied and rescaled to the composite's size, and the temporary
        // copy is destroyed once its pixels are read.
        TextureScale.Point(Iselected, imageNormal.width, imageNormal.height);

        Color32[] Lselected = Iselected.GetPixels32();
        UnityEngine.Object.Destroy(Iselected);
        Color32[] La = imageSelected.GetPixels32();
        // Same per-channel alpha blend as the layer stack, with the selection layer's alpha as the
        // weight.
        for (int i = 0; i < imageNormal.width * imageNormal.height; i++)
        {
			float alpha = 1.0f*Lselected[i].a/255;
            float r1,g1,b1,r2,g2,b2;
            r1 = La[i].r; r2 = Lselected[i].r;
             r1 =  r1 + (r2-r1)*alpha;
            La[i].r = (byte)r1; 
            g1 = La[i].g; g2 = Lselected[i].g;
            g1 = g1 + (g2-g1)*alpha;
            La[i].g = (byte)g1; 
            b1 = La[i].b; b2 = Lselected[i].b;
            b1 = b1 + (b2-b1)*alpha;
            La[i].b = (byte)b1; 
        }
        imageSelected.SetPixels32(La, 0);
        imageSelected.Apply(false);
    }


}
