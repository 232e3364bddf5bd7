/*
 * Collects helpers shared across scripts behind one scene instance. It covers reparenting that
 * snaps a child to its parent's rotation and origin, int and float clamping and wrapping, and
 * time-driven oscillating or interpolated values. It also fits a dance animation speed to a song,
 * picks a modal color from a coarse RGB histogram, intersects rectangles, gathers child renderers,
 * materials and named transforms, and logs null and assert failures. The coroutines ramp an
 * AudioSource volume or the global AudioListener volume. Callers reach all of this through
 * getInstance, which only works after this component's Awake has run; the IEnumerator methods are
 * meant to be started with StartCoroutine.
 */
using UnityEngine;
using System.Collections;


/*****************************************
GENERAL FUNCTIONS
 * contains functions that are used by multiple scripts
 * ***************************************/
public class GeneralFunctions : MonoBehaviour
{
	/// <summary>
	/// Set by the most recent Awake and null until a GeneralFunctions component has woken, so
	/// getInstance returns null before then.
	/// </summary>
	static GeneralFunctions instance;
	
	void Awake() {
		instance = this;
	}
	
	public static GeneralFunctions getInstance() {
		return instance;
	}
	
	
	
	public void ResetTransform(GameObject parentObject, Transform childTransform)
	{
		ResetTransform(parentObject.transform, childTransform);
	}
	
	/// <summary>
	/// Does nothing unless both objects are non-null; after reparenting, the child takes the
	/// parent's world rotation and sits on the parent's origin.
	/// </summary>
	public	void ParentGameObject(GameObject modelClone, GameObject parentObject)
	{
		if(modelClone != null && parentObject != null) {
			modelClone.transform.parent = parentObject.transform;
			ResetTransform(parentObject,modelClone.transform);
		}
	}
	
	/// <summary>
	/// Only rotation and local position change, and local scale is left as it was. Zeroing
	/// localPosition is relative to the current parent, so this must run after the parent is
	/// assigned.
	/// </summary>
	public	void ResetTransform(Transform parentObject, Transform childTransform)
	{
		childTransform.rotation = parentObject.rotation;
		childTransform.localPosition = Vector3.zero;
	}
	
	/// <summary>
	/// Unlike the GameObject overload, a null parentTransform is accepted: the object is detached
	/// to the scene root and its rotation and position are not reset.
	/// </summary>
	public	void ParentGameObject(Transform modelClone, Transform parentTransform)
	{
		if(modelClone != null) {
			modelClone.parent = parentTransform;
			if(parentTransform !=null)
				ResetTransform(parentTransform,modelClone);
		}
		
	}
	
	/// <summary>
	/// Inclusive bounds: Clamp(12, 0, 10) returns 10 and Clamp(-3, 0, 10) returns 0.
	/// </summary>
	public int Clamp( int val, int min, int max)
	{
		if(val < min) return min;
		else if (val > max) return max;
		
		return val;
	}
	
	public float Clamp( float val, float min, float max)
	{
		if(val < min) return min;
		else if (val > max) return max;
		
		return val;
	}
	
	/// <summary>
	/// Wraps by a single step rather than by modulo: anything below min jumps to max and anything
	/// above max jumps to min. So WrapValue(-1, 0, 4) is 4 and WrapValue(9, 0, 4) is 0, which suits
	/// an index moving by one at a time.
	/// </summary>
	public int WrapValue(int val, int min, int max)
	{
		if(val < min) 
			return max;
		else if(val>max)
			return min;
		else
			return val;	
	}

	
	
	
	/// <summary>
	/// Returns the playback speed that makes a whole number of dance loops fill the song after its
	/// delay, and falls back to speed 1 on invalid input. Example: anim 3 s, song 20 s and delay 0
	/// give 20/3 = 6.67 loops, rounded to 7, so each loop lasts 20/7 = 2.86 s and the speed is
	/// 3/2.86 = 1.05.
	/// </summary>
	public float GetCharacterAnimSpeed(float animDuration, float songDuration, float delayDuration)
	{
		if(delayDuration < 0 || animDuration <=0 || songDuration <=0 || delayDuration>=songDuration)
			return 1;
		
		float danceSongDuration = Mathf.Max(songDuration - delayDuration, 5f); 	//assume there are no songs less than 5 seconds without an end chord, which takes approx 4 seconds
		float countPerformances = Mathf.Max(Mathf.Round(danceSongDuration/animDuration),1.0f);		//assume there is atleast 1 performance of the dance
		float exactExecutionDuration = danceSongDuration/countPerformances;
		float speed = animDuration/exactExecutionDuration;
		
		return speed;
		
	}
	
	
	/// <summary>
	/// Finds the most common color by counting pixels in an nBuckets-per-channel histogram. Each
	/// channel is scaled as value/colorChannelDepth*nBuckets, so with depth 256 and 8 buckets red
	/// 200 lands in bucket 6. The winning bucket's center is mapped back as (6+0.5)*256/8 = 208.
	/// With applyFilter, pixels with any channel in the first or last bucket are not counted. Alpha
	/// is ignored and the result is opaque.
	/// </summary>
	public Color32 GetModalColor(Texture2D image, int nBuckets, int colorChannelDepth, bool applyFilter)
	{
		Color32[] pixels = image.GetPixels32();
		int cb = 0, cg = 0, cr=0;
		int[,,] histogram = new int[nBuckets,nBuckets,nBuckets];
		int maxCount = 0, rMaxc = 0, gMaxc = 0, bMaxc=0;
		for(int i = 0; i < pixels.Length; i++)
		{
			var r = pixels[i].r;
			var g = pixels[i].g;
			var b = pixels[i].b;
			cr = (int)Mathf.Floor(r/(float)colorChannelDepth*nBuckets); 
			cg = (int)Mathf.Floor(g/(float)colorChannelDepth*nBuckets); 
			cb = (int)Mathf.Floor(b/(float)colorChannelDepth*nBuckets); 
			
			if(!(applyFilter && (cr==(nBuckets-1) || cg==(nBuckets-1) || cb==(nBuckets-1) || cr==0 || cg==0 || cb==0)))
				histogram[cr,cg,cb] += 1;
			
			// The leader is updated during counting, so the first bucket to reach the top count
			// keeps it on ties. For an image with no counted pixels, maxCount stays 0 and bucket
			// (0,0,0) is returned.
			if(histogram[cr,cg,cb]>maxCount)
			{
				rMaxc = cr;
				gMaxc = cg;
				bMaxc = cb;
					
                maxCount = histogram[cr,cg,cb];
			}
		}
			
		Color32 modalColor = new Color32();
				
        modalColor.r = (byte)Mathf.Floor((rMaxc+0.5f)*colorChannelDepth/nBuckets);
        modalColor.g = (byte)Mathf.Floor((gMaxc+0.5f)*colorChannelDepth/nBuckets);
        modalColor.b = (byte)Mathf.Floor((bMaxc+0.5f)*colorChannelDepth/nBuckets);
        modalColor.a = 255;
		
		Debug.Log("Modal Color r="+modalColor.r+" g="+modalColor.g+" b="+modalColor.b);
		Debug.Log("Modal Color rMax="+rMaxc+" gMax="+gMaxc+" bMax="+bMaxc);
			
		
		return modalColor;
	}
	
	/// <summary>
	/// Waits delayChange seconds, then takes whatever volume is set at that moment as the start. It
	/// moves linearly to VolFinish over Period seconds of frame time, one step per frame. The loop
	/// can end slightly past Period, so the last line snaps exactly to VolFinish. The source is
	/// rechecked each frame because it may be destroyed mid-ramp.
	/// </summary>
	public IEnumerator VolumeChangeLinear(AudioSource audSource, float VolFinish, float Period, float delayChange)
	{
		float cumTime = 0;
		if(audSource == null)	yield break;
		yield return new WaitForSeconds(delayChange);
		float VolStart = audSource.volume;
		while (cumTime <= Period)
		{
			if(audSource == null)	yield break;
	        audSource.volume = VolStart + (VolFinish - VolStart) * (cumTime) * (1.0f / Period);
            cumTime = cumTime + Time.deltaTime;
            yield return null ;
		}
		audSource.volume = VolFinish;
	}
	
	
	/// <summary>
	/// Same ramp applied to the static AudioListener.volume, which is global; the listener argument
	/// only serves as a null check that stops the ramp.
	/// </summary>
	public IEnumerator VolumeChangeLinear(AudioListener audListener, float VolFinish, float Period, float delayChange)
	{
		float cumTime = 0;
		if(audListener == null)	yield break;
		yield return new WaitForSeconds(delayChange);
		float VolStart = AudioListener.volume;
		while (cumTime <= Period)
		{
			if(audListener == null)	yield break;
	        AudioListener.volume = VolStart + (VolFinish - VolStart) * (cumTime) * (1.0f / Period);
            cumTime = cumTime + Time.deltaTime;
            yield return null ;
		}
		AudioListener.volume = VolFinish;
	}
	
	
	/// <summary>
	/// Moves from lBound up to uBound and back. With bounds 2 and 6 and speed 4, it climbs for one
	/// second of game time, falls for one second, and repeats.
	/// </summary>
	public float ValuePingPong(float lBound, float uBound, float speed)
	{
		return Mathf.PingPong(Time.time*speed,(uBound-lBound))+lBound;
	}

	/// <summary>
	/// Oscillates around the midpoint with half the range as amplitude: bounds 2 and 6 give 4 +
	/// 2*sin(speed*t), staying within 2 to 6. The cosine version starts at uBound instead of the
	/// midpoint.
	/// </summary>
	public float ValueSin(float lBound, float uBound, float speed)
	{
		return  Mathf.Sin(Time.time*speed)*(uBound-lBound)/2+(uBound+lBound)/2;
	}
	public float ValueCos(float lBound, float uBound, float speed)
	{
		return  Mathf.Cos(Time.time*speed)*(uBound-lBound)/2+(uBound+lBound)/2;
	}
	/// <summary>
	/// Linear from lBound at startTime to uBound after durationSeconds, then held at uBound. Before
	/// startTime the fraction is negative and Mathf.Lerp clamps it, so lBound is returned.
	/// </summary>
	public float ValueLerp(float lBound, float uBound, int startTime, int durationSeconds)
	{
		float durationFraction = (1.0f*(Time.time-startTime)/durationSeconds);
		if(durationFraction<=1.0f)
			return Mathf.Lerp(lBound, uBound,durationFraction );
		else
			return uBound;
	}
	/// <summary>
	/// Eased counterpart of ValueLerp. Mathf.SmoothStep clamps the fraction, so the value rests at
	/// lBound before startTime and at uBound after the duration without an explicit branch.
	/// </summary>
	public float ValueSmoothStep(float lBound, float uBound, float startTime, float durationSeconds)
	{
		float timeNow = Time.time;
		float durationFraction = (1.0f*timeNow-startTime)/durationSeconds;
		Debug.Log("Fration="+durationFraction+" timeNow="+timeNow+" StartTime="+startTime);
		return Mathf.SmoothStep(lBound, uBound,durationFraction );

	}

	
	
	/// <summary>
	/// Overwrites every pixel's alpha through a byte cast and uploads without rebuilding mipmaps;
	/// GetPixels32 needs a readable texture.
	/// </summary>
	public void SetAlphaChannelImage(Texture2D image, int alpha)
	{
		Color32[] pixels = image.GetPixels32();
		for(int i = 0; i < pixels.Length; i++)
			pixels[i].a = (byte)alpha;
		image.SetPixels32(pixels, 0);
		image.Apply(false);
	}
	
	
	/// <summary>
	/// Edges are truncated to ints before comparing, so fractional parts are dropped. Example:
	/// (0,0,10,10) and (5,5,10,10) give (5,5,5,5). Rectangles that only touch or do not overlap
	/// give an all-zero Rect.
	/// </summary>
	public Rect GetIntersectRect(Rect a, Rect b)
	{
		Rect c = new Rect();
		int rxMin, ryMin, rxMax, ryMax, rW, rH;
		rxMin = (int)Mathf.Max(a.xMin, b.xMin);
		ryMin = (int)Mathf.Max(a.yMin, b.yMin);
		rxMax = (int)Mathf.Min(a.xMax, b.xMax);
		ryMax = (int)Mathf.Min(a.yMax, b.yMax);
		rW = rxMax - rxMin;
		rH = ryMax - ryMin;
		if(rxMax>rxMin && ryMax>ryMin)
			c.Set (rxMin, ryMin, rW,rH);
		else
			c.Set(0,0,0,0);
		return c;		
	}
	
	//returns list of references to all materials attached to the children of the parent transform
	// does not make copies
	public UnityScript.Lang.Array GetAllMaterials(Transform _parent)
	{
		UnityScript.Lang.Array materialList = new UnityScript.Lang.Array();
		
		// GetComponentsInChildren includes the parent's own renderer and skips inactive children.
		foreach(Component rend in _parent.GetComponentsInChildren(typeof(Renderer)))
			foreach(Material mat in (rend as Renderer).materials)
				materialList.push(mat);
		
		return materialList;
	}
	
	//return the first transform amongst all the children with name = tfName
	public Transform GetTransform(string tfName, Transform _parent)
	{
		// The parent itself is checked as well, inactive children are skipped, and the name must
		// match exactly.
		foreach(Component comp in _parent.GetComponentsInChildren(typeof(Transform)))
		{
			if((comp as Transform).name == tfName)
			{
				return comp as Transform;
			}
		}		
		return null;
	}
	
	//returns list of references to all renderers attached to the children of the parent transform
	// does not make copies
	public UnityScript.Lang.Array GetAllRenderers(Transform _parent)
	{
		UnityScript.Lang.Array rendList = new UnityScript.Lang.Array();
		foreach(Component rend in _parent.GetComponentsInChildren(typeof(Renderer)))
				rendList.push(rend as Renderer);
		return rendList;
	}
	
	
	
	
	
	/// <summary>
	/// Returns true after logging msg when param is null, so callers can write if (IsNullError(x,
	/// msg)) return;.
	/// </summary>
	public bool IsNullError(object param, string msg)
	{
		if(param==null)
		{
			Debug.LogError(msg);
			return true;
		}
		return false;
	}
	
	//if arg is false then return false
	//if arg is true then return true
	public bool DCAssert(bool arg, string msg)
	{
		// Returns the condition unchanged and logs only on failure, so the call can guard a branch
		// directly.
		if(!arg)
			Debug.LogError("DC Assert Error: "+msg);
		return arg;
	}
	
	
	
	/// <summary>
	/// Each step sets the volume from the fraction of elapsed time, adds that frame's deltaTime,
	/// then waits 0.01 s. The Max with 0 keeps the volume non-negative. After the loop the volume
	/// is set to exactly 0. The source is rechecked after each wait because it may be destroyed
	/// meanwhile.
	/// </summary>
	public IEnumerator FadeOutSound(AudioSource audSource, float timeInterval)
	{
		if(audSource==null)		yield break;
				
		
		// start fading the sound
		float startVol = audSource.volume;
		var timeCum = 0.0f;
		
		while(timeCum <= timeInterval)
		{
			audSource.volume = Mathf.Max(Mathf.Lerp(startVol, 0, timeCum/timeInterval), 0);
			
			timeCum += Time.deltaTime;
			yield return new WaitForSeconds(0.01f);
			if(audSource==null)		yield break;
		}
		
		audSource.volume = 0.0f;
		
				
	}
		
	
	/// <summary>
	/// Global counterpart that fades AudioListener.volume to 0; here the listener is rechecked
	/// before the wait rather than after it.
	/// </summary>
	public IEnumerator FadeOutSound(AudioListener audListener, float timeInterval)
	{
		if(audListener==null)		yield break;
				
		
		// start fading the sound
		float startVol = AudioListener.volume;
		var timeCum = 0.0f;
		
		while(timeCum <= timeInterval)
		{
			AudioListener.volume = Mathf.Max(Mathf.Lerp(startVol, 0, timeCum/timeInterval), 0);
			
			if(audListener==null)		yield break;
			timeCum += Time.deltaTime;
			yield return new WaitForSeconds(0.01f);
		}
		
		AudioListener.volume = 0.0f;
		
				
		
	}
	
	/// <summary>
	/// Raises the global AudioListener.volume from its current value to 1 over timeInterval, capped
	/// at 1 by the Min, then sets it to exactly 1.
	/// </summary>
	public IEnumerator FadeInSound(AudioListener audListener, float timeInterval)
	{
		if(audListener==null)		yield break;
				
		
		// start fading the sound
		float startVol = AudioListener.volume;
		var timeCum = 0.0f;
		
		while(timeCum <= timeInterval)
		{
			AudioListener.volume = Mathf.Min(Mathf.Lerp(startVol, 1, timeCum/timeInterval), 1);
			
			if(audListener==null)		yield break;
			timeCum += Time.deltaTime;
			yield return new WaitForSeconds(0.01f);
		}
		
		AudioListener.volume = 1.0f;
		
				
		
	}
	
	
	
	





	
	#region UnityScript migration functions
	public virtual void Main(){}
	#endregion
}
