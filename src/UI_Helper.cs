/*
 * Greys out a widget's Graphic components and restores them later, keeping each one's colour from
 * before its first greying, and builds a floating text message under a given parent.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Runtime.CompilerServices;

/// <summary>
/// Small UI helpers: greying a widget out and back, and floating screen messages.
/// </summary>
public static class UI_Helper {

	/// <summary>
	/// Keyed weakly by Graphic, so an entry goes away when its widget is collected; the boxed Color
	/// is the colour from before any greying.
	/// </summary>
	static ConditionalWeakTable<Graphic, object> originalColors = new ConditionalWeakTable<Graphic, object>();

	public static void MakeGrayScale(GameObject target, bool children = false){
		foreach(Graphic graphic in Graphics(target, children)){
			// GetValue stores the current colour only on the first greying, so greying twice still
			// restores the first colour, not the grey.
			Color color = (Color)originalColors.GetValue(graphic, g => g.color);
			float gray = color.grayscale;
			graphic.color = new Color(gray, gray, gray, color.a);
		}
	}

	public static void RemoveGrayscale(GameObject target, bool children = false){
		foreach(Graphic graphic in Graphics(target, children)){
			// A graphic that was never greyed has no entry and keeps its colour.
			if(originalColors.TryGetValue(graphic, out object color)){
				graphic.color = (Color)color;
				originalColors.Remove(graphic);
			}
		}
	}

	static Graphic[] Graphics(GameObject target, bool children){
		return children ? target.GetComponentsInChildren<Graphic>(true) : target.GetComponents<Graphic>();
	}

	/// <summary>
	/// Shows text as a floating GeneralMessageScript message under root for the given seconds.
	/// </summary>
	public static void ShowScreenMessage(string text, float y, float seconds, Transform root){
		GameObject message = new GameObject("ScreenMessage", typeof(RectTransform));
		message.transform.SetParent(root, false);
		GeneralMessageScript script = message.AddComponent<GeneralMessageScript>();
		script.rectTransform = message.GetComponent<RectTransform>();
		script.textComponent = message.AddComponent<Text>();
		script.ShowMessage(text, y, seconds);
	}
}
