// Stands in for the Unity scenes and prefabs, which are not part of the sources (see /work/plan/STUB.md).
// For each scene name of BMScenesList a builder creates the objects that scene held: the screen components with
// the objects their fields reference, blank placeholder sprites, Buttons wired to the screen methods, and fixed
// labels as SetLabelText objects. What an animation event did in the original (the logo calling NextScreen) is an
// Animator event at the clip's time, so play goes on by itself. Only what the scripts read or a player taps.
// This file: the shared helpers and the menu scenes; Scenes.Gameplay.cs and Scenes.Shop.cs add the others.
using System;
using System.Linq;
using GalleNo.FoodTruck;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace host
{
	public static partial class Scenes
	{
		/// <summary>Registers a builder for every scene (SceneManager.RegisterScene) and the prefabs (Resources.Register).</summary>
		public static void Register()
		{
			RegisterMenus();
			RegisterGameplay();
			RegisterShop();
		}

		static partial void RegisterGameplay();
		static partial void RegisterShop();

		// ---------- shared helpers (also used by Scenes.Gameplay.cs and Scenes.Shop.cs) ----------

		/// <summary>A blank placeholder sprite (100 px = 1 unit).</summary>
		internal static Sprite Placeholder(string name, int w = 100, int h = 100) { return Sprite.Placeholder(name, w, h); }

		/// <summary>A UI object (RectTransform) under parent (null = root of the scene being built) with the components.</summary>
		internal static GameObject NewUI(string name, Transform parent, params Type[] components)
		{
			GameObject g = Engine.NewObject(name, parent, typeof(RectTransform));
			foreach (Type t in components) g.AddComponent(t);
			return g;
		}

		/// <summary>A screen: UI object with a CanvasGroup (what UIScreen enables/disables) and the screen component T.</summary>
		internal static T NewScreen<T>(string name, Transform parent = null) where T : Component
		{
			return NewUI(name, parent, typeof(CanvasGroup), typeof(T)).GetComponent<T>();
		}

		/// <summary>A plain Text (set by code).</summary>
		internal static Text NewText(Transform parent, string name, string text = "")
		{
			Text t = NewUI(name, parent, typeof(Text)).GetComponent<Text>();
			t.text = text;
			return t;
		}

		/// <summary>A fixed label: Text + SetLabelText with that text id, so it follows the language.</summary>
		internal static Text NewLabel(Transform parent, string name, string textId)
		{
			GameObject g = NewUI(name, parent, typeof(Text), typeof(SetLabelText));
			g.GetComponent<SetLabelText>().stringID = textId;
			return g.GetComponent<Text>();
		}

		/// <summary>An Image with a placeholder sprite named after the object.</summary>
		internal static Image NewImage(Transform parent, string name)
		{
			Image i = NewUI(name, parent, typeof(Image)).GetComponent<Image>();
			i.sprite = Placeholder(name);
			return i;
		}

		/// <summary>A Button (with an Image) calling onClick; labelId (optional) adds a child label "Label".</summary>
		internal static Button NewButton(Transform parent, string name, UnityAction onClick, string labelId = null)
		{
			GameObject g = NewUI(name, parent, typeof(Image), typeof(Button));
			g.GetComponent<Image>().sprite = Placeholder(name);
			Button b = g.GetComponent<Button>();
			if (onClick != null) b.onClick.AddListener(onClick);
			if (labelId != null) NewLabel(g.transform, "Label", labelId);
			return b;
		}

		/// <summary>A Toggle whose graphic is a child Image "Checkmark" (shown when on); onChange on value changes.
		/// isOn is set before the listener is added.</summary>
		internal static Toggle NewToggle(Transform parent, string name, bool isOn, UnityAction<bool> onChange = null, string labelId = null)
		{
			GameObject g = NewUI(name, parent, typeof(Image), typeof(Toggle));
			Toggle t = g.GetComponent<Toggle>();
			t.graphic = NewImage(g.transform, "Checkmark");
			t.graphic.enabled = false;
			t.isOn = isOn;
			if (onChange != null) t.onValueChanged.AddListener(onChange);
			if (labelId != null) NewLabel(g.transform, "Label", labelId);
			return t;
		}

		/// <summary>An Animator on g whose first state (played on enable) is `state` of `seconds`; optional event
		/// `function` sent to g's scripts at `eventTime` (an original animation event).</summary>
		internal static Animator NewAnimator(GameObject g, string state, float seconds, string function = null, float eventTime = -1f)
		{
			Animator a = g.AddComponent<Animator>();
			a.AddClip(state, seconds);
			if (function != null) a.AddEvent(state, eventTime < 0f ? seconds : eventTime, function);
			return a;
		}

		// ---------- menu scenes ----------

		static void RegisterMenus()
		{
		}
	}
}
