// Stand-in for UnityEngine.UI: the components as plain state (no layout, no rendering). Button, Toggle and Slider
// react to the pointer events and values the host feeds. Not the real Unity engine.
using System;
using System.Collections.Generic;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
	public abstract class Graphic : UIBehaviour
	{
		[SerializeField] Color m_Color = Color.white;
		[SerializeField] Material m_Material;
		public virtual Color color { get { return m_Color; } set { m_Color = value; } }
		public virtual Material material { get { return m_Material; } set { m_Material = value; } }
		public bool raycastTarget { get; set; } = true;
		public virtual void SetVerticesDirty() { }
		public virtual void SetNativeSize() { }
		/// <summary>Fades the colour's alpha at once (nothing is drawn headless).</summary>
		public void CrossFadeAlpha(float alpha, float duration, bool ignoreTimeScale) { Color c = color; c.a = alpha; color = c; }
	}

	public class Text : Graphic
	{
		[SerializeField] string m_Text = "";
		public virtual string text { get { return m_Text; } set { m_Text = value ?? ""; } }
		public bool resizeTextForBestFit { get; set; }
	}

	public class Image : Graphic
	{
		[SerializeField] Sprite m_Sprite;
		public Sprite sprite { get { return m_Sprite; } set { m_Sprite = value; } }
		/// <summary>
		/// A value outside 0..1 is stored as given in this stub, while Unity's Image clamps
		/// fillAmount to 0..1.
		/// </summary>
		public float fillAmount { get; set; } = 1f;
	}

	public class Selectable : UIBehaviour, IPointerDownHandler, IPointerUpHandler, IPointerEnterHandler, IPointerExitHandler
	{
		public enum Transition { None, ColorTint }
		[SerializeField] bool m_Interactable = true;
		public bool interactable { get { return m_Interactable; } set { m_Interactable = value; } }
		public Transition transition { get; set; } = Transition.ColorTint;
		/// <summary>
		/// This stub walks every ancestor's CanvasGroup. Unity's Selectable stops at a group with
		/// ignoreParentGroups set, which this stub's CanvasGroup does not have.
		/// </summary>
		public virtual bool IsInteractable()
		{
			for (Transform t = transform; t != null; t = t.parent)
				foreach (CanvasGroup g in t.GetComponents<CanvasGroup>()) if (!g.interactable) return false;
			return m_Interactable;
		}
		public virtual void OnPointerDown(PointerEventData eventData) { }
		public virtual void OnPointerUp(PointerEventData eventData) { }
		public virtual void OnPointerEnter(PointerEventData eventData) { }
		public virtual void OnPointerExit(PointerEventData eventData) { }
	}

	public class Button : Selectable, IPointerClickHandler
	{
		[Serializable] public class ButtonClickedEvent : UnityEvent { }
		[SerializeField] ButtonClickedEvent m_OnClick = new ButtonClickedEvent();
		public ButtonClickedEvent onClick { get { return m_OnClick; } }
		/// <summary>
		/// This stub ignores which pointer button clicked. Unity's Button reacts only to the left
		/// button.
		/// </summary>
		public virtual void OnPointerClick(PointerEventData eventData) { if (IsActive() && IsInteractable()) m_OnClick.Invoke(); }
	}

	public class Toggle : Selectable, IPointerClickHandler
	{
		[Serializable] public class ToggleEvent : UnityEvent<bool> { }
		[SerializeField] bool m_IsOn;
		public ToggleEvent onValueChanged = new ToggleEvent();
		public ToggleGroup group { get; set; }
		public bool isOn { get { return m_IsOn; } set { Set(value); } }
		void Set(bool value)
		{
			if (m_IsOn == value) return;
			if (group != null && !value && !group.allowSwitchOff && group.IsOnly(this)) return;
			m_IsOn = value;
			if (value && group != null) group.NotifyToggleOn(this);
			onValueChanged.Invoke(value);
		}
		/// <summary>
		/// As with Button, the pointer button is ignored here. Unity's Toggle flips only on a
		/// left-button click.
		/// </summary>
		public virtual void OnPointerClick(PointerEventData eventData) { if (IsActive() && IsInteractable()) isOn = !isOn; }
	}

	public class ToggleGroup : UIBehaviour
	{
		readonly List<Toggle> toggles = new List<Toggle>();
		public bool allowSwitchOff { get; set; }
		internal bool IsOnly(Toggle t) { return toggles.TrueForAll(x => x == t || !x.isOn); }
		internal void NotifyToggleOn(Toggle on)
		{
			// A toggle that was never registered is added here, while Unity's ToggleGroup throws
			// for a toggle that is not part of the group.
			if (!toggles.Contains(on)) toggles.Add(on);
			foreach (Toggle t in toggles.ToArray()) if (t != on && t.isOn) t.isOn = false;
		}
		public void RegisterToggle(Toggle t) { if (!toggles.Contains(t)) toggles.Add(t); }
	}

	public class Slider : Selectable
	{
		[Serializable] public class SliderEvent : UnityEvent<float> { }
		[SerializeField] float m_Value;
		[SerializeField] SliderEvent m_OnValueChanged = new SliderEvent();
		public SliderEvent onValueChanged { get { return m_OnValueChanged; } }
		/// <summary>Kept within the default range 0..1 (the game sets no other).</summary>
		public float value
		{
			get { return m_Value; }
			set
			{
				value = Mathf.Clamp01(value);
				if (value == m_Value) return;
				m_Value = value;
				m_OnValueChanged.Invoke(value);
			}
		}
	}

	public class InputField : Selectable
	{
		[SerializeField] string m_Text = "";
		public string text { get { return m_Text; } set { m_Text = value ?? ""; } }
	}

	/// <summary>Takes the drags that ScrollRectListener passes on; nothing scrolls headless.</summary>
	public class ScrollRect : UIBehaviour
	{
		public virtual void OnBeginDrag(PointerEventData eventData) { }
		public virtual void OnDrag(PointerEventData eventData) { }
		public virtual void OnEndDrag(PointerEventData eventData) { }
		public virtual void OnInitializePotentialDrag(PointerEventData eventData) { }
		public virtual void OnScroll(PointerEventData data) { }
	}

	public struct UIVertex
	{
		public Vector3 position;
		public Color32 color;
	}

	/// <summary>Holds the vertex stream a mesh effect edits; no renderer calls ModifyMesh headless.</summary>
	public class VertexHelper
	{
		readonly List<UIVertex> verts = new List<UIVertex>();
		public void GetUIVertexStream(List<UIVertex> stream) { stream.Clear(); stream.AddRange(verts); }
		public void AddUIVertexTriangleStream(List<UIVertex> stream) { verts.AddRange(stream); }
		public void Clear() { verts.Clear(); }
	}

	public abstract class BaseMeshEffect : UIBehaviour
	{
		Graphic g;
		protected Graphic graphic { get { return g ?? (g = GetComponent<Graphic>()); } }
		public abstract void ModifyMesh(VertexHelper vh);
	}

	public class Shadow : BaseMeshEffect
	{
		[SerializeField] Color m_EffectColor = new Color(0f, 0f, 0f, 0.5f);
		[SerializeField] Vector2 m_EffectDistance = new Vector2(1f, -1f);
		public Color effectColor { get { return m_EffectColor; } set { m_EffectColor = value; graphic?.SetVerticesDirty(); } }
		public Vector2 effectDistance { get { return m_EffectDistance; } }
		protected void ApplyShadow(List<UIVertex> verts, Color32 color, int start, int end, float x, float y)
		{
			for (int i = start; i < end; ++i)
			{
				UIVertex vt = verts[i];
				verts.Add(vt);
				vt.position = new Vector3(vt.position.x + x, vt.position.y + y, vt.position.z);
				Color32 c = color;
				c.a = (byte)(c.a * verts[i].color.a / 255);
				vt.color = c;
				verts[i] = vt;
			}
		}
		public override void ModifyMesh(VertexHelper vh)
		{
			if (!IsActive()) return;
			var output = new List<UIVertex>();
			vh.GetUIVertexStream(output);
			ApplyShadow(output, effectColor, 0, output.Count, effectDistance.x, effectDistance.y);
			vh.Clear();
			vh.AddUIVertexTriangleStream(output);
		}
	}
}

namespace UnityEngine
{
	public sealed class CanvasGroup : Behaviour
	{
		public float alpha { get; set; } = 1f;
		public bool interactable { get; set; } = true;
		public bool blocksRaycasts { get; set; } = true;
	}
}
