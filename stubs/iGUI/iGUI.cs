// Stand-in for the iGUI asset's runtime: not its code; the members the game calls, doing the real work.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

namespace iGUI {
	public delegate void iGUIEventCallback (iGUIElement caller);

	public class iGUIElement : MonoBehaviour {
		public Rect positionAndSize = new Rect(0, 0, 1, 1);
		public RectOffset padding = new RectOffset();
		public GUIStyle style = new GUIStyle();
		public GUIContent label = new GUIContent();
		public iGUIAction[] onDoubleClick = new iGUIAction[0];
		public iGUIEventCallback clickCallback;

		public iGUIElement container => transform.parent ? transform.parent.GetComponent<iGUIElement>() : null;
		public Rect containerRect {
			get {
				iGUIElement c = container;
				if (!c) return new Rect(0, 0, Screen.width, Screen.height);
				Rect r = c.getAbsoluteRect();
				RectOffset p = c.padding;
				return new Rect(r.x + p.left, r.y + p.top, r.width - p.left - p.right, r.height - p.top - p.bottom);
			}
		}
		static float ToPixels (float v, float whole) => Math.Abs(v) <= 1 ? v * whole : v;
		public Rect getAbsoluteRect () {
			Rect c = containerRect, p = positionAndSize;
			float h = ToPixels(p.height, c.height), w = this is iGUIImage i && i.aspectRatio > 0 ? h * i.aspectRatio : ToPixels(p.width, c.width);
			return new Rect(c.x + ToPixels(p.x, c.width - w), c.y + ToPixels(p.y, c.height - h), w, h);
		}
		public void setX (float v) { positionAndSize.x = v; }
		public void setY (float v) { positionAndSize.y = v; }
		public void setWidth (float v) { positionAndSize.width = v; }
		public void setHeight (float v) { positionAndSize.height = v; }
		public void setPosition (Vector2 v) { positionAndSize.x = v.x; positionAndSize.y = v.y; }
		public void setPositionAndSize (Rect r) { positionAndSize = r; }
		public void setEnabled (bool b) { enabled = b; }
		/// <summary>
		/// Does nothing here, so elements keep full opacity; iGUI changes the element's opacity.
		/// </summary>
		public void setOpacity (float o) {}

		protected bool usable {
			get {
				for (iGUIElement e = this; e; e = e.container) if (!e.enabled) return false;
				return gameObject.activeInHierarchy;
			}
		}
		protected void Fire (string evt) {
			iGUIElement r = this;
			while (r.container) r = r.container;
			foreach (MonoBehaviour mb in r.GetComponents(typeof(MonoBehaviour))) Host.Call(mb, name + "_" + evt, new object[] { this }, true);
		}
		public bool Click () {
			if (!usable) return false;
			Fire("Click");
			clickCallback?.Invoke(this);
			return true;
		}
	}

	public class iGUIContainer : iGUIElement {}
	public class iGUIPanel : iGUIContainer {}
	public class iGUIScrollView : iGUIContainer { public RectOffset itemsMargin = new RectOffset(); }
	public class iGUIRoot : iGUIContainer {
		public static bool isiPhoneKeyboardActive;
		/// <summary>
		/// Only raises the flag here: no keyboard opens and the text arguments are ignored, where
		/// iGUI opens the device keyboard.
		/// </summary>
		public static void openiPhoneKeyboard (string text, bool multiline, bool secure, bool alert) { isiPhoneKeyboardActive = true; }
	}
	public class iGUIButton : iGUIElement {}
	public class iGUILabel : iGUIElement {}
	public class iGUIImage : iGUIElement {
		public Texture2D image;
		public float aspectRatio;
		public void setAspectRatio (float a) { aspectRatio = a; }
	}
	public class iGUITextfield : iGUIElement {
		public string value = "";
		public bool active;
		public void focus () { active = true; Fire("Focus"); }
		public void selectAll () {}
		public bool Type (string text) {
			if (!usable) return false;
			Fire("Focus");
			value = text;
			Fire("ValueChange");
			Fire("EnterKey");
			Fire("MouseOut");
			return true;
		}
	}
	public class iGUITextarea : iGUITextfield { bool isEditMode; }
	public class iGUICheckboxGroup : iGUIElement {
		public string[] optionList = new string[0];
		public List<string> selectedOptions = new List<string>();
		public int lastChangedIndex = -1;
		public bool Click (int index) {
			if (!usable) return false;
			if (!selectedOptions.Remove(optionList[index])) selectedOptions.Add(optionList[index]);
			lastChangedIndex = index;
			Fire("ValueChange");
			return true;
		}
	}
	public class iGUIFloatHorizontalSlider : iGUIElement {
		public float value, min, max = 1, allowedMax = 1;
		public GUIStyle sliderStyle = new GUIStyle(), labelStyle = new GUIStyle(), thumbStyle = new GUIStyle(), tipStyle = new GUIStyle();
		// the thumb dragged to a value: it stops between min and allowedMax
		public bool Slide (float to) {
			if (!usable) return false;
			value = Mathf.Clamp(to, min, allowedMax);
			Fire("ValueChange");
			return true;
		}
	}
	public class iGUIColorPicker : iGUIElement {}
	public class iGUIGauge : iGUIElement {}
	public class iGUIDropDownList : iGUIElement {}
	public class iGUIListBox : iGUIElement {}

	[Serializable]
	public class iGUIAction { public virtual void act (iGUIElement caller) {} }
	[Serializable]
	public class iGUIPositionAndSizeAnimation : iGUIAction {
		public float time = 1;
		public Rect positionAndSize;
		public override void act (iGUIElement caller) { caller.StartCoroutine(Move(caller)); }
		static float Lerp (float a, float b, float k) => a + (b - a) * k;
		IEnumerator Move (iGUIElement e) {
			Rect a = e.positionAndSize, b = positionAndSize;
			for (float t = 0; t < time; t += Time.deltaTime) {
				float k = t / time;
				e.positionAndSize = new Rect(Lerp(a.x, b.x, k), Lerp(a.y, b.y, k), Lerp(a.width, b.width, k), Lerp(a.height, b.height, k));
				yield return null;
			}
			e.positionAndSize = b;
		}
	}
}
