/*
 * Drives one dressable, animated character. At start it finds named child objects under the
 * character model, wraps each outfit and hair style child in a CharacterItem, shows one of each,
 * and starts a looping idle clip. Later calls switch outfits, hair styles and palettes, play idle,
 * clothing, bow and dance clips, and put a photo face texture and a skin color onto the head and
 * body. An optional mirror copy is made on demand from this same object and parented under it. It
 * is kept in step because nearly every changing call is repeated on the copy's own Character.
 * Initialise must run before the outfit, hair or clip methods, since it fills the lists they
 * index.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using UnityScript.Lang;

[System.Serializable]
public class Character : MonoBehaviour
{
	private AnimationPlaying animationPlaying = AnimationPlaying.Idle;
	public CharacterType characterType;	
	public string characterUID;
	
	/// <summary>
	/// Clip names looked up in characterFBX's Animation component. Idle clips loop on layer 0, and
	/// the other lists are crossfaded on layer 1, above the idle layer.
	/// </summary>
	public List<string> listAnimationsIdle;
	public List<string> listAnimationsClothing;
	public List<string> listAnimationsBow;
	public List<string> listAnimationsPreDance;
	public List<string> listAnimationsDance;
	
	/// <summary>
	/// Root of the imported model. Its name is the first segment of the GameObject.Find paths in
	/// Initialise, so it has to be unique in the scene.
	/// </summary>
	public GameObject characterFBX;
	public GameObject characterFBXPaletteOutfits;
	public GameObject characterFBXPaletteHairStyles;

	public Transform characterHeadBone;
	public Transform characterChest;
	public Transform characterHips;
	
	public SexType Sex = SexType.Male;
	
	
	public GameObject BlobShadow;
	public bool UseBlobShadow = true;
	
	private CapsuleCollider colliderHips;
	/// <summary>
	/// Index of the next clothing clip for PlayNextClothingAnimation; it cycles through 0..Count-1.
	/// </summary>
	private int iNextClothingAnimation;
	/// <summary>
	/// Only stored and returned by SetDanceAnim and GetDanceAnim; nothing in this class plays it
	/// directly.
	/// </summary>
	private string danceAnimName = "Shufflin";
	public Texture2D faceTexture;	
	
	public Texture2D imageButtonDefault;
	public Texture2D imageButtonDefaultDeselected;
	/// <summary>
	/// Layer 0 receives the face photo and layer 1 holds the mask recolored to the skin color. Its
	/// normal image becomes the head material's texture.
	/// </summary>
	public ImageBlend imagePhotoTextureBlend;
	
	private int timeNextIdleMove;
	private int indexNextIdleAnimation = 1;
	public int timeSecondsIdlePause;
	public int timeSecondsDelayStart = 4;
	private int timeStartAnimation;
	
	public AnimationMode animationMode = AnimationMode.NoAnimation;
	public AnimationSelectionMode selectionMode = AnimationSelectionMode.Sequential;
	
	private List<CharacterItem> listOutfits;
	/// <summary>
	/// -1 means no outfit has been activated yet. The palette methods do nothing while it is out of
	/// range.
	/// </summary>
	private int idxOutfitCurrent = -1;
	public string outfitTypeName = "Outfit";

	private List<CharacterItem> listHairStyles;
	private int idxHairStyleCurrent = -1;
	public string hairStyleTypeName = "Hair";
	
	public int idxDefaultOutfit = 0;
	
	//
	// Character Hierarchy
	//
	private GameObject characterAll;
	private GameObject characterBase;
	private Transform headPhoto;
	private Transform headOriginal;
	private Transform headComponents;
	private Transform characterBody;
	private Transform characterOutfits;
	private Transform characterHairStyles;
	private Transform boneReference;
	
	/// <summary>
	/// Captured the first time a skin color is applied, so CharacterDeletedCalled can put the body
	/// material back.
	/// </summary>
	private Texture2D texBodyDefault;
	private Material matBodyDefault;
	private Color colBodyDefault;
	
	public Transform cameraFocalPoint;	
	public Transform colliderHipsObject;
	
	public ImageBlend imageFaceBlend;
	public ImageBlend imagePhotoBlend;

	/// <summary>
	/// Mirror copy made by InstantiateReflectionClone. It stays null until GetReflectionCharacter
	/// is first called or it is set from outside.
	/// </summary>
	public GameObject characterReflection;
	public bool IsReflection;
	
	private bool bInitPostLoadGame = true;
	
	public Transform cameraMount;
	/// <summary>
	/// Names of outfit child objects that may be shown. IsOutfitEnabled checks membership, and
	/// outfit cycling skips any outfit whose name is missing here.
	/// </summary>
	public List<string> listVisibleOutfits;
	
	/// <summary>
	/// Puts the original head back on this character and on its mirror copy. Unity also calls a
	/// method with this name in the editor when the component is reset or first added.
	/// </summary>
	public virtual void  Reset ()
	{
		this.ShowHead (false);
		
		if (this.characterReflection != null) {
			Character character = (Character) this.characterReflection.GetComponent (typeof(Character));
			if (character != null)
				character.ShowHead (false);
		}
	}
	
	//
	// Use this for initialization
	//
	public virtual void  Start ()
	{
		// Initialise has to come first, because it fills the outfit and hair lists that the calls
		// below index.
		Initialise();
		
		SetAllOutfitsInActive();
		// Everything is deactivated before one outfit is turned on, because SetOutfitActive only
		// changes the one object it is given.
		SetOutfitActive(idxDefaultOutfit, true);
		
		SetAllHairStylesInActive();
		SetHairStyleActive(0, true);
		
		// Hides the outfit palette object and shows the original head rather than a photo head.
		ShowPalettes(false);
		
		ShowHead(false);
		
		SetAnimations();
		
		//
		// Parent the camera focal point to the character hips
		//
		if(this.cameraFocalPoint != null && this.characterHips != null)
			GeneralFunctions.getInstance().ParentGameObject(this.cameraFocalPoint.transform, this.characterHips);
		
		// Reseeds Unity's random generator from the system tick count, so the random clip choices
		// differ between runs.
		UnityEngine.Random.seed = Environment.TickCount;
	}
	
	//
	// Update is called once per frame
	//
	public virtual void  Update ()
	{
		if(this.characterFBX == null)
			return;
		
		// Keeps the hip collider and the blob shadow under the hips in X and Z while leaving their
		// heights alone.
		UpdateColliderPosition();
		UpdateShadowing();
	}
		
	//
	//	Called from ApplicationManager on receiving an external event
	//
	public virtual void  ShowBlobShadow (bool bShow)
	{
		if(this.BlobShadow == null)
			return;

		bool bSelf = this.BlobShadow.activeSelf;
		
		// Toggles only when the state differs, then repeats the call on the mirror copy whatever
		// the result.
		if(bShow != bSelf)
			BlobShadow.SetActive(bShow);
		
		if(this.characterReflection != null)
		{
			Character character = (Character)this.characterReflection.GetComponent(typeof(Character));
			if(character != null)
				character.ShowBlobShadow(bShow);		
		}
	}
	
	public virtual void  UpdateIdleAnimation ()
	{
		return;
	}
	
	public virtual GameObject  InstantiateClone ()
	{
		// Copies the whole object, then gives the copy a new GUID as both its UID and its object
		// name. The model child is renamed to Sub_ plus that GUID before the copy's Start runs.
		// That way the GameObject.Find paths in its Initialise resolve to the copy's own hierarchy
		// instead of this one's.
		GameObject clone = (GameObject) UnityEngine.Object.Instantiate (this.gameObject);
		
		Character character = clone.GetComponent("Character") as Character;
		
		Guid uid = Guid.NewGuid();
		character.SetCharacterUID( uid.ToString());
		clone.name = character.GetCharacterUID();
		
		character.characterFBX.name = "Sub_" + clone.name;
		
		
		
		// Clears any face texture reference carried over from the source and shows the original
		// head on the copy.
		character.ResetCharacter(false);

		return clone;
	}
	
	private void InstantiateReflectionClone ()
	{
		// Reached only while characterReflection is null, so the copy it makes has no mirror of
		// its own. The forwarding in the other methods therefore stops after one level.
		characterReflection = (GameObject) Instantiate(this.gameObject);
		IsReflection = false;

		// Parenting the mirror under this object makes it follow this character's transform.
		GeneralFunctions.getInstance().ParentGameObject(characterReflection.transform, this.gameObject.transform);

		Character character = characterReflection.GetComponent("Character") as Character;
		
		Guid uid = Guid.NewGuid();
		character.SetCharacterUID( uid.ToString());
		characterReflection.name = character.GetCharacterUID();
		
		character.characterFBX.name = "Sub_" + characterReflection.name;
		// Flags the copy, not this object, as the reflection.
		character.IsReflection = true;

		character.ResetCharacter(true);

		
	}        

	public virtual void HideReflection (Transform pivotHide)
	{
		if(this.characterReflection == null || pivotHide == null)
			return;
		
		GeneralFunctions.getInstance().ParentGameObject(this.characterReflection.transform, pivotHide);
	}
	
	public virtual void ParentCharacter (GameObject pivot)
	{
		GeneralFunctions.getInstance().ParentGameObject(this.gameObject, pivot);
		this.HideReflection(this.gameObject.transform);
	}
	
	public virtual GameObject  GetReflectionCharacter (Vector3 axisScale)
	{
		if(this.characterReflection == null)
			InstantiateReflectionClone();
		
		characterReflection.transform.localScale = this.gameObject.transform.localScale;
		// Each axis whose axisScale component is 1 has its scale negated: s + (-2 * 1 * s) = -s.
		// For example, a copied scale of (1, 1, 1) with axisScale (0, 1, 0) becomes (1, -1, 1), a
		// mirror along Y. Components of 0 leave that axis as copied.
		characterReflection.transform.localScale = characterReflection.transform.localScale + new Vector3(-2 * axisScale.x * characterReflection.transform.localScale.x, -2 * axisScale.y * characterReflection.transform.localScale.y, -2 * axisScale.z * characterReflection.transform.localScale.z);
		
		return this.characterReflection;
	}
	
	public virtual void SetScaleVector(Vector3 vt)
	{
		// Sets the X and/or Z scale to exactly -1 for each component of vt equal to 1, on this
		// object and on its mirror. Any other magnitude on those axes is overwritten.
		if(vt.x == 1)
		{
			Vector3 scale = transform.localScale;
			scale.x = -1;
			transform.localScale = scale;
			if(this.characterReflection != null)
			{
				Vector3 scaleReflection = characterReflection.transform.localScale;
				scaleReflection.x = -1;
				characterReflection.transform.localScale = scaleReflection;
			}
		}
		
		if(vt.z == 1)
		{
			Vector3 scale = this.transform.localScale;
			scale.z = -1;
			this.transform.localScale = scale;
			if(this.characterReflection != null)
			{
				Vector3 scaleReflection = characterReflection.transform.localScale;
				scaleReflection.z = -1;
				characterReflection.transform.localScale = scaleReflection;
			}
		}
			
			
	}
	
	/// <summary>
	/// Undoes SetScaleVector: the selected axes are set to 1, not restored to an earlier value.
	/// </summary>
	public virtual void RevertScaleVector(Vector3 vt)
	{
		if(vt.x == 1)
		{
			Vector3 scale = transform.localScale;
			scale.x = 1;
			transform.localScale = scale;
			if(this.characterReflection != null)
			{
				Vector3 scaleReflection = characterReflection.transform.localScale;
				scaleReflection.x = 1;
				characterReflection.transform.localScale = scaleReflection;
			}
		}
		
		if(vt.z == 1)
		{
			Vector3 scale = this.transform.localScale;
			scale.z = 1;
			this.transform.localScale = scale;
			if(this.characterReflection != null)
			{
				Vector3 scaleReflection = characterReflection.transform.localScale;
				scaleReflection.z = 1;
				characterReflection.transform.localScale = scaleReflection;
			}
		}
			
			
	}
	
	public virtual bool  IsNullCharacterReflection ()
	{
		return this.characterReflection == null;
	}
	
	public virtual Texture2D GetButtonImage()
	{
		// Without a face photo the default button texture is used. Once TextureCharacterFace has
		// run, the blended face image is returned.
		if (this.faceTexture == null)
			return imageButtonDefault;
		
		return imageFaceBlend.getImageNormal();
	
	}
	
	public virtual Texture2D GetButtonImageSelected()
	{
		if (this.faceTexture == null)
			return imageButtonDefaultDeselected;
		
		return imageFaceBlend.getImageSelected();

	}
	
	public virtual void  CharacterDeletedCalled ()
	{
		// matBodyDefault is only set once SetCharacterSkinColor has found a body material, so
		// before any face was applied this does nothing.
		if (matBodyDefault == null)
			return;
		
		faceTexture = null;
		
		// Restores the body material's texture and color as captured at the first skin change.
		matBodyDefault.mainTexture = texBodyDefault;
		matBodyDefault.color = colBodyDefault;
		
		if(this.characterReflection != null)
		{
			Character rCharacter = characterReflection.GetComponent("Character") as Character;
			if(rCharacter != null)
				rCharacter.CharacterDeletedCalled();
		}
		
		// Switches back to the original head last.
		Reset();  
	}
	
	
	/// <summary>
	/// Used on fresh copies: drops the face texture reference copied from the source and shows the
	/// original head.
	/// </summary>
	private void  ResetCharacter (bool bIsReflection)
	{
		faceTexture = null;
		Reset();  
	}
	
	//
	//	Called from Update()
	//
	public virtual void UpdateColliderPosition ()
	{
		// Moves the collider object to the hips' world X and Z while keeping its own Y.
		if (this.colliderHipsObject == null)
			return;
		
		Vector3 pos;
		
		pos = colliderHipsObject.position;
		pos.x = characterHips.position.x;
		colliderHipsObject.position = pos;
		
		pos = colliderHipsObject.position;
		pos.z = characterHips.position.z;
		colliderHipsObject.position = pos;
			
	}

	public virtual void  CreateColliders ()
	{
		// Parents the collider object under the hips bone and turns it by the Euler angles of
		// Vector3.left, minus one degree about X. It then adds a capsule along its local Y axis
		// (direction 1), 250 units tall with radius 50. The centre is raised by half the height,
		// so the capsule starts at the object's origin.
		if (this.colliderHipsObject == null || characterHips == null)
			return;
		
		GeneralFunctions.getInstance().ParentGameObject(this.colliderHipsObject, this.characterHips);
		this.colliderHipsObject.Rotate(Vector3.left);
		
		this.colliderHips = (CapsuleCollider)this.colliderHipsObject.gameObject.AddComponent("CapsuleCollider");
	
		this.colliderHips.center = new Vector3(0, 125, 0);
		this.colliderHips.radius 	= 50;
		this.colliderHips.height 	= 250;
		this.colliderHips.direction = 1;
	}
	
	//
	// Called from Start()
	//
	public virtual void  SetAnimations ()
	{
		// Autoplay is turned off and all clips are stopped, so the first idle clip, index 0,
		// starts with no crossfade.
		this.characterFBX.animation.playAutomatically = false;
		this.characterFBX.animation.Stop();		
		PlayIdleAnimation (0, 0);
	}
	
	public virtual void StopAnimation (string anim)
	{
		this.characterFBX.animation.Stop (anim);
		
		if(this.characterReflection != null)
		{
			Character reflection = characterReflection.GetComponent("Character") as Character;
			if(reflection != null)
				reflection.characterFBX.animation.Stop(anim);
		}
	}
	
	public virtual void PlayRandomIdleAnimation ()
	{
		if(this.listAnimationsIdle == null)
			return;
				
		if (this.listAnimationsIdle.Count == 0)
			return;
		
		// Random.Range with ints excludes the upper bound, so idx falls in 0..Count-1.
		int idx = UnityEngine.Random.Range (0, this.listAnimationsIdle.Count);
		PlayIdleAnimation (idx, 0.3f);
		
	}
	
	public virtual void  PlayIdleAnimation (int index, float crossFade)
	{
		// Unlike PlayRandomIdleAnimation, this assumes the list is not null; Initialise creates it
		// when it was unset.
		if (this.listAnimationsIdle.Count == 0)
			return;
		
		string anim = this.listAnimationsIdle[index];
	    
	    this.characterFBX.animation[anim].layer = 0;
		// Idle clips sit on layer 0, and StopAll halts every other clip, including any layer-1
		// clip still playing. The clip then loops until something else is crossfaded in.
		this.characterFBX.animation.CrossFade (anim, crossFade, PlayMode.StopAll);		
	    this.characterFBX.animation[anim].wrapMode = WrapMode.Loop;
		//
	    // Play the same idle animations for the reflection character
		//
		//
	    
		if(this.characterReflection != null)
		{
			// The mirror is given the same clip, fade and layer directly rather than through its
			// own method, so it does not pick a different random clip.
			Character reflection = characterReflection.GetComponent("Character") as Character;
			
			if(reflection != null)
			{
				reflection.characterFBX.animation[anim].layer = 0;
				reflection.characterFBX.animation.CrossFade(anim, crossFade, PlayMode.StopAll);
		    	reflection.characterFBX.animation[anim].wrapMode = WrapMode.Loop;
			}
		}
	}
	
	/// <summary>
	/// Moves the mirror, then this object, under the given transform and destroys each. Unity's
	/// Destroy takes effect at the end of the frame, so both stay under that parent until then.
	/// </summary>
	public virtual void DestroySelf (Transform reparentToAndDestroy)
	{
		
		//
		// Reparent the reflection clone if there is one
		//
		if(this.characterReflection != null)
		{
			GeneralFunctions.getInstance().ParentGameObject(this.characterReflection.transform, reparentToAndDestroy);
			Destroy(this.characterReflection);
		}
		
		//
		// Reparent this character
		//
		GeneralFunctions.getInstance().ParentGameObject(this.gameObject.transform, reparentToAndDestroy);
		
		Destroy(this.gameObject);
	}
	
	public virtual void PlayRandomPreDanceAnimation ()
	{
		if(this.listAnimationsPreDance == null)
			return;
		
		if (this.listAnimationsPreDance.Count == 0)
			return;
		
		int idx = UnityEngine.Random.Range (0, this.listAnimationsPreDance.Count);
		PlayPreDanceAnimation (idx);
	}
	
	public virtual void PlayPreDanceAnimation (int idx)
	{
		// Pre-dance clips go on layer 1 with a 0.6 second fade and the default play mode. That
		// mode stops only other layer-1 clips, so the idle loop keeps playing underneath.
		string anim = this.listAnimationsPreDance[idx];
		
	    this.characterFBX.animation[anim].layer = 1;
		this.characterFBX.animation.CrossFade(anim, 0.6f);
	    
		if(this.characterReflection != null)
		{
			Character reflection = (Character) this.characterReflection.GetComponent(typeof(Character));
			// The mirror is given the same index, so it plays the same clip.
			if(reflection != null)
				reflection.PlayPreDanceAnimation (idx);
		}			

	}
	
	public virtual void PlayRandomClothingAnimation ()
	{
		if (this.listAnimationsClothing.Count == 0)
			return;
		
		// Clothing clips start only while an idle clip is playing. PlayClothingAnimation also
		// refuses while any dance clip plays.
		if (!this.IsPlayingIdleAnimation ())
			return;
		
		int idx = UnityEngine.Random.Range (0, this.listAnimationsClothing.Count);
		PlayClothingAnimation (idx);
	}
	
	private void  PlayClothingAnimation (int idx)
	{
		// IsPlayingDanceAnimation returns the playing dance's name or an empty string, so a
		// non-empty result means a dance is on.
		if (!String.IsNullOrEmpty (IsPlayingDanceAnimation ()))
			return;
		
		string anim = this.listAnimationsClothing[idx];
	
	    this.characterFBX.animation[anim].layer = 1;
		this.characterFBX.animation.CrossFade (anim, 0.6f);
		
		if(this.characterReflection != null)
		{
			Character reflection = characterReflection.GetComponent("Character") as Character;
			if(reflection != null)
			{
				reflection.characterFBX.animation[anim].layer = 1;
		   		reflection.characterFBX.animation.CrossFade(anim, 0.6f);
			}
		}		

	}
	
	public virtual float GetAnimationTimePosition (string sAnim)
	{
		Animation animation = this.characterFBX.animation;
		if (animation == null)
			return 0;

		AnimationState animState = animation[sAnim];
		if ( animState == null)
			return 0;
		
		return animState.time;
	}
	
	public virtual void PlayDanceAnimationFrom (string sAnim, float timePosition)
	{
		Animation animation = this.characterFBX.animation;
		if (animation == null)
			return;
		
		// A start time at or past the end of the clip is ignored. Otherwise the clip time is set
		// first so the fade begins from that point. The clip is then put on layer 1 at full
		// weight, and the weight it had before is logged.
		if (animation[sAnim].clip.length <= timePosition)
			return;

		animation[sAnim].time = timePosition;
		characterFBX.animation[sAnim].layer = 1;
		
		float weight = characterFBX.animation[sAnim].weight;
		characterFBX.animation[sAnim].weight = 1;
		characterFBX.animation.CrossFade (sAnim, 0.6f);
		
		Debug.Log("PlayDanceAnimationFrom: weight=" + weight);
		
		if(this.characterReflection != null)
		{
			Character reflection = characterReflection.GetComponent("Character") as Character;
			if(reflection != null)
				reflection.PlayDanceAnimationFrom(sAnim, timePosition);
		}					
		
	}
	
	private bool  IsPlayingIdleAnimation ()
	{
		// Returns true as soon as any idle clip reports playing; an empty list gives false.
		for (int idx = 0; idx < this.listAnimationsIdle.Count; idx++)
		{
			if (this.characterFBX.animation.IsPlaying (this.listAnimationsIdle[idx]))
				return true;		
		}

		return false;
	}
	
	public virtual string IsPlayingDanceAnimation ()
	{
		// Returns the first listed dance that is playing, in list order.
		for (int idx = 0; idx < this.listAnimationsDance.Count; idx++)
		{
			if (this.characterFBX.animation.IsPlaying (this.listAnimationsDance[idx]))
				return this.listAnimationsDance[idx];
		}
		
		return String.Empty;
	}
	
	public virtual float GetAnimLength (string animName)
	{
		AnimationState anim = this.characterFBX.animation[animName];
		
		// An unknown clip name gives a length of 0 rather than an error.
		return anim != null ? anim.clip.length : 0;
	}
	
	/// <summary>
	/// Returns the chosen index, and 0 when there are no bow clips. The index is returned even when
	/// PlayBowAnimation declined because that clip was already playing.
	/// </summary>
	public virtual int PlayRandomBowAnimation ()
	{
		if(this.listAnimationsBow == null)
			return 0;

		if(this.listAnimationsBow.Count == 0)
			return 0;
		
		int idx = UnityEngine.Random.Range (0, this.listAnimationsBow.Count);
		PlayBowAnimation (idx);
		
		return idx;
	}
	
	public virtual bool PlayBowAnimation (int index)
	{
		if(this.listAnimationsBow == null)
			return false;
		
		if(this.listAnimationsBow.Count == 0)
			return false;
		
		string anim = this.listAnimationsBow[index];
		AnimationState animState = this.characterFBX.animation[anim];
		if(animState == null)
			return false;
				
		// A bow already in progress is not restarted; the false result reports that nothing new
		// was started.
		if (this.characterFBX.animation.IsPlaying (anim))
			return false;
		
		animState.layer = 1;
		this.characterFBX.animation.CrossFade (anim, 0.3f);
		
		if(characterReflection != null)
		{
			Character reflection = characterReflection.GetComponent("Character") as Character;
			if(reflection != null)
			{
				reflection.characterFBX.animation[anim].layer = 1;
		    	reflection.characterFBX.animation.CrossFade(anim, 0.3f);
			}
		}
		
		return true;
	}
		
	public virtual bool PlayDanceAnimation (string animName, bool bForcePlay)
	{
		AnimationState anim = this.characterFBX.animation[animName];
		
		if (anim == null)
			return false;
		
		//
		// Return if we are already playing this dance and this is not a forced replay
		//
		if(this.characterFBX.animation.IsPlaying(animName) && !bForcePlay)
			return false;
		
		anim.layer = 1;
		// Dances fade in over one second on layer 1, above the idle loop.
		this.characterFBX.animation.CrossFade (animName, 1f);
		
		if(this.characterReflection != null)
		{
			Character reflection = this.characterReflection.GetComponent("Character") as Character;
			if(reflection != null)
				reflection.PlayDanceAnimation (animName, true);
		}

		return true;
	}
	
	public virtual void SetAnimSpeed (string animName, float animSpeed)
	{
		AnimationState anim = this.characterFBX.animation[animName];
		
		if (anim == null)
			return;
		
		// Speed is set on the clip state and copied to the mirror, so both play at the same rate.
		anim.speed = animSpeed;
		
		
		if(this.characterReflection != null)
		{
			Character reflection = (Character) this.characterReflection.GetComponent(typeof(Character));
			if(reflection != null)
				reflection.SetAnimSpeed (animName, animSpeed);
		}
	}
	
	//
	// Not currently being used
	//
	public virtual void ResetAllAnimSpeed ()
	{
		AnimationState anim;
		// Walks every AnimationState on the model through the UnityScript runtime enumerator and
		// sets each speed back to 1.
		var animEnumerator = UnityRuntimeServices.GetEnumerator(this.characterFBX.animation);
		while (animEnumerator.MoveNext())
		{
			anim = (AnimationState)animEnumerator.Current;
			anim.speed = 1;

			UnityRuntimeServices.Update(animEnumerator, anim);
		}
	}
	
	public virtual void  SetDanceAnim (string animName)
	{
		this.danceAnimName = animName;
	}
	
	public virtual string GetDanceAnim ()
	{
		return this.danceAnimName;
	}
	
	
	public virtual void  PlayNextClothingAnimation ()
	{
		if (this.listAnimationsClothing.Count == 0)
			return;
		
		// Before advancing, checks whether the clip started last time is still playing; idx is the
		// previous index, wrapping from 0 to the last entry. With 3 clips and
		// iNextClothingAnimation at 0, idx is 2. If clip 2 is not playing, clip 0 starts and the
		// counter moves to 1. The counter advances even when PlayClothingAnimation refused because
		// a dance was playing.
		int idx = iNextClothingAnimation - 1;
		
		if (idx < 0)
			idx = this.listAnimationsClothing.Count - 1;
		
		if (this.characterFBX.animation.IsPlaying (this.listAnimationsClothing[idx]))
			return;

		this.PlayClothingAnimation (iNextClothingAnimation);
		iNextClothingAnimation++;
		if (iNextClothingAnimation >= this.listAnimationsClothing.Count)
			iNextClothingAnimation = 0;
	}
	
	//
	// Called from Start()
	//
	public virtual void  Initialise ()
	{		
		this.listOutfits = new List<CharacterItem>();
		this.listHairStyles = new List<CharacterItem>();

		//
		// Find the Hierachy
		//
		this.characterAll = GameObject.Find (this.characterFBX.name + "/Character");
		
		if (this.characterAll != null) 
		{			
			this.characterBase = GameObject.Find (this.characterFBX.name + "/Character/Base");

			this.characterOutfits = this.characterAll.transform.Find ("Outfits");
			// Hair styles are looked up through GeneralFunctions.GetTransform under the model's
			// transform, not as a direct child of Character.
			characterHairStyles = GeneralFunctions.getInstance().GetTransform("HairStyles", this.characterFBX.transform);
			

		} 
		else
			Debug.LogError ("Character.Initialise: characterAll is null");

		
		if (this.characterBase != null) 
		{			
			this.headPhoto = characterBase.transform.Find ("HeadPhoto");
			if(this.headPhoto == null)
				Debug.LogError("Character.Initialise: headPhoto is null for " + this.characterFBX.name);
	
			this.headOriginal = characterBase.transform.Find ("HeadOriginal");
			if(this.headOriginal == null)
				Debug.LogError("Character.Initialise: headOriginal is null for " + this.characterFBX.name);
	
			
			this.headComponents = GeneralFunctions.getInstance().GetTransform("HeadComponents", this.characterFBX.transform);
			if(this.headComponents == null)
				Debug.LogError("Character.Initialise: headComponents is null for " + this.characterFBX.name);
			
			this.characterBody = this.characterBase.transform.Find ("Body");	
			if(this.characterBody == null)
				Debug.LogError("Character.Initialise: characterBody is null for " + this.characterFBX.name);

		}
		else if (this.characterAll != null)
			this.headPhoto = characterAll.transform.Find ("HeadPhoto");
		
		// Both lists were created above; each enumeration adds one CharacterItem per child object.
		EnumerateOutfits ();
		EnumerateHairStyles ();
		
		// Empty lists stand in for unset clip lists, so later Count checks and loops work.
		if(this.listAnimationsIdle == null)
			this.listAnimationsIdle = new List<string>();
		
		if(this.listAnimationsClothing == null)
			this.listAnimationsClothing = new List<string>();
		
		// Time.time plus the start delay, truncated to whole seconds.
		this.timeStartAnimation = (int) (Time.time + this.timeSecondsDelayStart);
	}
	
	public virtual Transform GetHeadPhotoTransform ()
	{
		return this.headPhoto;
	}
	
	public virtual Transform GetHeadOriginalTransform ()
	{
		return this.headOriginal;
	}
	
	public virtual Transform GetHeadBoneTransform ()
	{
		return this.characterHeadBone;
	}
	
	//
	// Called by Initialise
	//
	//
	public virtual void  EnumerateOutfits ()
	{
		if (this.characterAll == null) {
			Debug.LogWarning ("EnumerateOutfits: 'Character' transform is null");
			return;
		}
		
		if (this.characterOutfits == null) {
			Debug.LogWarning ("EnumerateOutfits: 'Outfits' transform is null");
		return;
		}
		
		//
		// Make the base transform active.  Otherwise cannot do a FindChild
		// and therefore have to resort to the use of GetChild() which does
		// not work at this stage
		//
		this.characterOutfits.gameObject.SetActive (true);
		
		Transform transformCurrent;
		// Children are visited in hierarchy order, so an outfit's list index matches its sibling
		// position. Each one gets its own CharacterItem component on the Character object, set up
		// with the outfit palette object, the model name and outfitTypeName.
		var childEnumerator = UnityRuntimeServices.GetEnumerator(this.characterOutfits);
		while(childEnumerator.MoveNext())
		{
			transformCurrent = (Transform)childEnumerator.Current;
			
			CharacterItem characterItem = (CharacterItem) this.characterAll.AddComponent(typeof(CharacterItem));
			characterItem.setTransform(transformCurrent, this.characterFBXPaletteOutfits, this.characterFBX.name, this.outfitTypeName);
			this.listOutfits.Add (characterItem);
			UnityRuntimeServices.Update(childEnumerator, transformCurrent);
		}	
	}
	
	private void EnumerateHairStyles ()
	{
		if (this.characterAll == null) {
			Debug.LogWarning ("EnumerateHairStyles: 'Character' transform is null");
			return;
		}
					
		if (this.characterHairStyles == null) {
			Debug.LogWarning ("EnumerateHairStyles: 'HairStyles' transform is null");
		return;
		}
		
		//
		// Make the base transform active.  Otherwise cannot do a FindChild
		// and therefore have to resort to the use of GetChild() which does
		// not work at this stage
		//
		this.characterHairStyles.gameObject.SetActive (true);
		
		Transform transformCurrent;
		// Works the same as the outfit enumeration, but with the hair palette object and
		// hairStyleTypeName.
		var childEnumerator = UnityRuntimeServices.GetEnumerator(this.characterHairStyles);
		while(childEnumerator.MoveNext())
		{
			transformCurrent = (Transform)childEnumerator.Current;
			
			CharacterItem characterItem = (CharacterItem) this.characterAll.AddComponent(typeof(CharacterItem));
			characterItem.setTransform(transformCurrent, this.characterFBXPaletteHairStyles, this.characterFBX.name, this.hairStyleTypeName);
			this.listHairStyles.Add (characterItem);
			UnityRuntimeServices.Update(childEnumerator, transformCurrent);
		}
	}
	
	//
	// Called from Start()
	//
	private void  SetAllOutfitsInActive ()
	{
		for (int idx=0; idx < this.listOutfits.Count; idx++)
			this.SetOutfitActive (idx, false);
	}
	
	private void SetAllHairStylesInActive ()
	{
		for (int idx=0; idx < this.listHairStyles.Count; idx++)
			this.SetHairStyleActive (idx, false);
	}
		
	//
	// Called from
	//	SetAllOutfitsInActive()
	//
	private void  SetOutfitActive (int idx, bool bActive)
	{
		// The current index is recorded on every activation request, even when the object was
		// already active. Deactivation leaves the index unchanged, so after SetAllOutfitsInActive
		// it still names the last outfit shown.
		if (idx >= this.listOutfits.Count)
			return;
		
		Transform transformCurrent = this.listOutfits[idx].getTransform();
		
		if (transformCurrent == null)
			return;
		
		if (transformCurrent.gameObject == null)
			return;
		
		if (bActive == true)
			idxOutfitCurrent = idx;
		
		// Compares the deprecated active property, so SetActive is only called on a real change.
		if (transformCurrent.gameObject.active == bActive)
			return;
		
		transformCurrent.gameObject.SetActive (bActive);
	}
		
	/// <summary>
	/// Does for hair styles what SetOutfitActive does for outfits, tracking idxHairStyleCurrent.
	/// </summary>
	private void SetHairStyleActive (int idx, bool bActive)
	{
		if (idx >= this.listHairStyles.Count)
			return;
		
		Transform transformCurrent = this.listHairStyles[idx].getTransform();
		
		if (transformCurrent == null)
			return;
		
		if (transformCurrent.gameObject == null)
			return;
		
		if (bActive == true)
			idxHairStyleCurrent = idx;
		
		if (transformCurrent.gameObject.active == bActive)
			return;
		
		transformCurrent.gameObject.SetActive (bActive);
	}
	
	
	//////////////////////
	///
	///	Palette Functions
	///
	/////////////////////
	
	//
	// Set the current outfit by searching the list for the text string passed
	//
	public virtual void  SetOutfit (string nameOutfit)
	{
		int idx = 0;
		
		foreach (CharacterItem characterItem in this.listOutfits)
		{
			// Outfits are matched by child object name. If listVisibleOutfits allows the match, it
			// is shown and the mirror is given the same name. Otherwise SetOutfitNext moves on
			// from idxOutfitCurrent, which still holds the previously shown outfit, to the next
			// allowed one. A name with no match changes nothing.
			if (characterItem.getTransform().name == nameOutfit)
			{
				SetAllOutfitsInActive ();
				//
				// If this outfit is enabled for the photo then set it for the character
				//
				if (IsOutfitEnabled (idx) == true)
				{
					SetOutfitActive (idx, true);
					//
					// Sync reflection
					//
					if(this.characterReflection != null)
					{
						Character reflection = characterReflection.GetComponent("Character") as Character;		
						if(reflection != null)
							reflection.SetOutfit (nameOutfit);
					}
					
					idxOutfitCurrent = idx;
				}
				else
					SetOutfitNext();
			}
				
			idx++;
		}
	}
	
	public virtual void  SetHairStyle (string nameHairStyle)
	{
		int idx = 0;
		
		foreach (CharacterItem characterItem in this.listHairStyles)
		{
			// Hair styles have no visibility list, so any matching name is shown. The mirror is
			// told the name even when nothing matched here.
			if (characterItem.getTransform().name == nameHairStyle)
			{
				SetAllHairStylesInActive ();
				SetHairStyleActive(idx, true);
			}
			idx++;
		}
		
		//
		// Sync reflection
		//
		if(this.characterReflection != null)
		{
			Character reflection = characterReflection.GetComponent("Character") as Character;		
			if(reflection != null)
				reflection.SetHairStyle (nameHairStyle);
		}
	}
	
	public virtual void  SetHairStyleNext ()
	{
		if(this.listHairStyles.Count <= 1)
			return;
		
		SetAllHairStylesInActive();
				
		// Wraps by hand: with 3 styles, index 2 goes to 0 and index 1 goes to 2. With fewer than
		// two styles nothing changes.
		if (this.idxHairStyleCurrent == this.listHairStyles.Count - 1)
			SetHairStyleActive (0, true);
		else
			SetHairStyleActive (this.idxHairStyleCurrent + 1, true);
		
		if(this.characterReflection != null)
		{
			Character reflection = characterReflection.GetComponent("Character") as Character;		
			if(reflection != null)
				reflection.SetHairStyleNext();
		}
	}
	
	public virtual void  SetHairStylePrevious ()
	{
		if(this.listHairStyles.Count <= 1)
			return;
		
		SetAllHairStylesInActive();
		
		// Wraps backwards, so index 0 goes to the last style.
		if (this.idxHairStyleCurrent == 0)
			SetHairStyleActive (this.listHairStyles.Count - 1, true);
		else
			SetHairStyleActive (this.idxHairStyleCurrent - 1, true);
		
		if(this.characterReflection != null)
		{
			Character reflection = characterReflection.GetComponent("Character") as Character;		
			if(reflection != null)
				reflection.SetHairStylePrevious();
		}
	}
	
	public virtual void  SetOutfitNext ()
	{
		// The recursion below relies on this check, since it keeps stepping while the outfit it
		// lands on is not allowed.
		if (this.listOutfits.Count <= 1 || !IsAnyOutfitEnabled ())
			return;

		SetAllOutfitsInActive ();
		
		//
		// Create a standard ring buffer out of the custom palettes to select the next/previous ones
		//
		this.idxOutfitCurrent = GeneralFunctions.getInstance().WrapValue (idxOutfitCurrent + 1, 0, this.listOutfits.Count - 1);
		
		//
		// If this outfit is enabled for the photo then set it for the character
		//
		if (IsOutfitEnabled (idxOutfitCurrent) == true)
		{
			// Only the call that lands on an allowed outfit forwards to the mirror. The mirror
			// then takes its own step from its own current index and skips disallowed outfits the
			// same way.
			SetOutfitActive (idxOutfitCurrent, true);
			
			//
			// Sync reflection
			//
			if(this.characterReflection != null)
			{
				Character reflection = (Character) this.characterReflection.GetComponent(typeof(Character));
				if(reflection != null)
					reflection.SetOutfitNext();
			}
		}
		else
		{
			//
			// Set the next allowed outfit
			//
			SetOutfitNext();
		}
	}
	
	public virtual void  SetOutfitPrevious ()
	{
		// Works like SetOutfitNext but steps backwards, including the recursive skip and the
		// forwarding.
		if (this.listOutfits.Count <= 1 || !IsAnyOutfitEnabled ())
			return;
		
		SetAllOutfitsInActive ();
		
		//
		// Create a standard ring buffer out of the custom palettes to select the next/previous ones
		//
		this.idxOutfitCurrent = GeneralFunctions.getInstance().WrapValue (this.idxOutfitCurrent - 1, 0, this.listOutfits.Count - 1);
		
		//
		// If this outfit is enabled for the photo then set it for the character
		//
		if (IsOutfitEnabled (idxOutfitCurrent) == true)
		{
			SetOutfitActive (idxOutfitCurrent, true);
			
			//
			// Sync reflection
			//
			if(this.characterReflection != null)
			{
				Character reflection = (Character) this.characterReflection.GetComponent(typeof(Character));
				if(reflection != null)
					reflection.SetOutfitPrevious();
			}
		}
		else
		{
			//
			// Set the previous allowed outfit
			//
			SetOutfitPrevious();
		}
	}
	
	private bool IsAnyOutfitEnabled ()
	{
		// Tests every index 0..Count-1 with IsOutfitEnabled; an empty list gives false.
		return Enumerable.Range (0, this.listOutfits.Count).Any (IsOutfitEnabled);
	}
	
	public virtual bool  IsOutfitEnabled (int idx)
	{
		// Out-of-range indices, including -1, count as not allowed.
		if ((idx < 0) || (idx > (this.listOutfits.Count - 1)))
			return false;
		
		CharacterItem characterItem = this.listOutfits[idx];
	
		return this.listVisibleOutfits.Contains(characterItem.getTransform().name);
	}
	
	public virtual void SetPaletteNext ()
	{
		// Palettes apply to the outfit activated last; while idxOutfitCurrent is still -1 this
		// does nothing. The mirror repeats the step on its own current outfit.
		if (this.idxOutfitCurrent >= this.listOutfits.Count)
			return;
		
		if (this.idxOutfitCurrent < 0)
			return;
		
		CharacterItem characterItem = this.listOutfits[idxOutfitCurrent];
		characterItem.SetNextPalette();

		//
		// Sync reflection
		//
		if(this.characterReflection != null)
		{
			Character reflection = characterReflection.GetComponent("Character") as Character;
			
			if(reflection != null)
				reflection.SetPaletteNext();
		}
	}	
			
	public virtual void SetPalette (string outfitPaletteName)
	{
		if (this.idxOutfitCurrent >= this.listOutfits.Count)
			return;
		
		if (this.idxOutfitCurrent < 0)
			return;
		
		CharacterItem characterItem = this.listOutfits[idxOutfitCurrent];
		// Selects the palette by name on the current outfit's CharacterItem, then asks the mirror
		// to do the same.
		characterItem.SetPalette (outfitPaletteName);
		
		//
		// Sync reflection
		//
		if(this.characterReflection != null)
		{
			Character reflection = characterReflection.GetComponent("Character") as Character;
			
			if(reflection != null)
				reflection.SetPalette (outfitPaletteName);
		}

	}
	
	////////////
	
	public virtual void SetHairPaletteNext ()
	{
		// Works like the outfit palette calls, but on the current hair style's CharacterItem.
		if (this.idxHairStyleCurrent >= this.listHairStyles.Count)
			return;
		
		if (this.idxHairStyleCurrent < 0)
			return;
		
		CharacterItem characterItem = this.listHairStyles[this.idxHairStyleCurrent];
		characterItem.SetNextPalette();
		
		//
		// Sync reflection
		//
		if(this.characterReflection != null)
		{
			Character reflection = characterReflection.GetComponent("Character") as Character;
			
			if(reflection != null)
				reflection.SetHairPaletteNext();
		}
	}	
	
	public virtual void SetHairPalette (string hairPaletteName)
	{
		if (this.idxHairStyleCurrent >= this.listHairStyles.Count)
			return;
		
		if (this.idxHairStyleCurrent < 0)
			return;
		
		CharacterItem characterItem = this.listHairStyles[this.idxHairStyleCurrent];
		characterItem.SetPalette (hairPaletteName);
		
		
		//
		// Sync reflection
		//
		if(this.characterReflection != null)
		{
			Character reflection = characterReflection.GetComponent("Character") as Character;
			
			if(reflection != null)
				reflection.SetHairPalette (hairPaletteName);
		}
		
	}
	
	public virtual string GetCharacterUID ()
	{
		// A UID is generated only when the field is an empty string; after that the same value is
		// returned each time.
		if (this.characterUID == string.Empty)
		{
			Guid uid = Guid.NewGuid();
			this.characterUID = uid.ToString();
		}
		
		return this.characterUID;
	}
	
		public virtual void  SetCharacterUID (string uid)
	{
		this.characterUID = uid;
	}
	
	//
	// Called from Update.
	//
	// Workaround for lack of Projector cookie functionality in Unity 3.0
	//
	private void  UpdateShadowing ()
	{	
		if (this.BlobShadow == null)
			return;
		
		// Follows the hips in X and Z while the shadow keeps its own height.
		Vector3 pos = this.BlobShadow.transform.position;
		pos.x = characterHips.position.x;
		this.BlobShadow.transform.position = pos;
		
		pos = this.BlobShadow.transform.position;
		pos.z = characterHips.position.z;
		this.BlobShadow.transform.position = pos;
	}
	///
	/// Called from SetPlayerFace, create the face
	///
	public virtual void  TextureCharacterFace (Texture2D tex, Color32 skinColor)
	{
		if (headPhoto == null)
			return;
		
		//
		// Set the skin color of the character from the main texture
		//
		SetCharacterSkinColor (skinColor);
		
		Material[] mats = null;
				
		// Renderer.materials returns this renderer's own material instances, so changes affect
		// only this character.
		mats = headPhoto.renderer.materials;		
		
		for (int idx = 0; idx < mats.Length; idx++)
		{
			// IndexOf == 0 is a prefix test, so it also matches instanced material names that
			// carry a suffix.
			if (mats[idx].name.IndexOf ("FaceTemplate") == 0)
			{
				Debug.Log ("TextureCharacterFace: Found material=" + mats[idx].name);
				// The previous copy is destroyed before a new ARGB32 copy of the input is made.
				// Repeated calls then keep only one copy, and the caller's texture is never held.
				if (this.faceTexture != null)
					Destroy (this.faceTexture);
				this.faceTexture = new Texture2D (tex.width, tex.height, TextureFormat.ARGB32, false);
				this.faceTexture.SetPixels32 (tex.GetPixels32 (), 0);
				this.faceTexture.Apply (false);
				
				this.UpdatePhotoTextureMainImage (faceTexture);
				
				// The head material shows the blend of the photo in layer 0 with the recolored
				// mask.
				mats[idx].mainTexture = this.imagePhotoTextureBlend.getImageNormal ();
				
				this.ShowHead (true);
				
				if (this.faceTexture != null)
				{
					// The photo also feeds the button images: it becomes layer 0 of
					// imagePhotoBlend, whose result becomes layer 1 of imageFaceBlend.
					imagePhotoBlend.InsertLayer (this.faceTexture, 0);
					imageFaceBlend.InsertLayer (imagePhotoBlend.getImageNormal (), 1);
				}
			}
		}
		
		if (characterReflection != null)
		{
			// The mirror receives the original input texture and makes its own copy.
			Character character = (Character) characterReflection.GetComponent(typeof(Character));
			character.TextureCharacterFace (tex, skinColor);
		}
				
	}
	
	public virtual Texture2D GetFaceTexture ()
	{
		return this.faceTexture;
	}
		
	public virtual void  ShowHead (bool bPhotoHead)
	{
		// true shows the photo head and hides the original head and its components; false does the
		// reverse.
		if (headPhoto == null)
			return;
		
		headPhoto.gameObject.SetActive (bPhotoHead);
		
		if (this.headOriginal != null)
			this.headOriginal.gameObject.SetActive (!bPhotoHead);

		if (this.headComponents != null)
			this.headComponents.gameObject.SetActive (!bPhotoHead);
	}
	
	public virtual void ShowPalettes (bool bShow)
	{
		// Only the outfit palette object is toggled here.
		if(this.characterFBXPaletteOutfits == null)
			return;
		
		this.characterFBXPaletteOutfits.SetActive(bShow);
		
	}
	
	//
	// Workaround for Projector/CookieTexture limitations.  i.e. Super transparent CookieTextures in
	// Projectors are not projected
	//
	private void  SetCharacterSkinColor (Color32 skinColor)
	{
		
		
		Material[] mats = null;
		
		if (headPhoto == null)
			return;
		
		// Recolors the mask first, then strips the texture from the head-back materials and tints
		// them with the skin color.
		this.UpdatePhotoTextureMaskColor (skinColor);
		mats = headPhoto.renderer.materials;
		
		for (int idx = 0; idx < mats.Length; idx++)
		{
			if (mats[idx].name.IndexOf ("MatPhotoHeadBack") == 0)
			{
				Debug.Log ("SetCharacterSkinColor: Found material=" + mats[idx].name);
				mats[idx].color = skinColor;
				mats[idx].mainTexture = null;
			}
		}
				
		if (this.characterBody == null)
			return;
		
		mats = characterBody.renderer.materials;
		
		for (int idx = 0; idx < mats.Length; idx++)
		{
			if (mats[idx].name.IndexOf ("MatBody") == 0)
			{
				Debug.Log ("SetCharacterSkinColor: Found material=" + mats[idx].name);
				// Only the first call remembers the body defaults, so later calls do not overwrite
				// them with an already tinted material.
				if (this.matBodyDefault == null)
				{
					this.texBodyDefault = (Texture2D)mats[idx].mainTexture;
					this.matBodyDefault = mats[idx];
					this.colBodyDefault = mats[idx].color;
				}
				
				mats[idx].color = skinColor;
				mats[idx].mainTexture = null;
			}
		}
	}
	
	private void  UpdatePhotoTextureMainImage (Texture2D tex)
	{
		if(GeneralFunctions.getInstance().IsNullError(this.imagePhotoTextureBlend, "UpdatePhotoTextureMainImage: imagePhotoTextureBlend is null"))
			return;
		
		this.imagePhotoTextureBlend.InsertLayer(tex, 0);
	}
	
	private void  UpdatePhotoTextureMaskColor (Color32 skinColor)
	{

		if(GeneralFunctions.getInstance().IsNullError(this.imagePhotoTextureBlend, "UpdatePhotoTextureMaskColor: imagePhotoTextureBlend is null"))
			return;
		
		// The mask is layer 1, so at least two layers are needed.
		if(this.imagePhotoTextureBlend.Layers.Count < 2)
			return;
			
		Texture2D texMask = this.imagePhotoTextureBlend.Layers[1];
		
		if(GeneralFunctions.getInstance().IsNullError(texMask, "UpdatePhotoTextureMaskColor: Mask texture is null"))
			return;

		// The mask is copied into a new texture, and that copy replaces layer 1, so the recoloring
		// below leaves the texture it came from unchanged.
		Texture2D texPhotoMask = new Texture2D (texMask.width, texMask.height, TextureFormat.ARGB32, false);
		texPhotoMask.SetPixels32 (texMask.GetPixels32(), 0);
		texPhotoMask.Apply(false);
		
		this.imagePhotoTextureBlend.Layers[1] = texPhotoMask;
		
		Color32[] pixels;

		pixels = texPhotoMask.GetPixels32();
		// Only RGB is replaced, so the alpha keeps the mask's shape. With skin (200, 150, 120), a
		// pixel (10, 20, 30, 128) becomes (200, 150, 120, 128).
		for (int i = 0; i < texPhotoMask.width * texPhotoMask.height; i++)
		{
			pixels[i].r = skinColor.r;
			pixels[i].g = skinColor.g;
			pixels[i].b = skinColor.b;
		}
		
		texPhotoMask.SetPixels32(pixels, 0);
		texPhotoMask.Apply(false);
		
	}
}
