/*
 * Stands in for the Unity engine's uGUI (UnityEngine.UI: Graphic colour, Image sprite, Text,
 * Toggle), the EventTrigger and the names the game imports from UnityEngine.EventSystems,
 * UnityEngine.Events and UnityEngine.SocialPlatforms. Images and texts say what they would draw
 * through IShowable.
 */
using UnityEngine.Hosting;

namespace UnityEngine.Events
{
	public delegate void UnityAction();
	public delegate void UnityAction<T0>(T0 arg0);
	public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);
}

namespace UnityEngine.EventSystems
{
	public abstract class UIBehaviour : MonoBehaviour { }

	/// <summary>
	/// Its entries wired, as a scene wires them, to the methods of the same name on its object:
	/// the mouse entering and leaving the object's collider sends OnPointerEnter and OnPointerExit.
	/// </summary>
	public class EventTrigger : MonoBehaviour
	{
		void OnMouseEnter() { SendMessage("OnPointerEnter", SendMessageOptions.DontRequireReceiver); }
		void OnMouseExit() { SendMessage("OnPointerExit", SendMessageOptions.DontRequireReceiver); }
	}
}

namespace UnityEngine.SocialPlatforms
{
	public enum TimeScope { Today = 0, Week = 1, AllTime = 2 }
}

namespace UnityEngine.UI
{
	[RequireComponent(typeof(RectTransform))]
	public abstract class Graphic : EventSystems.UIBehaviour
	{
		[SerializeField] Color m_Color = Color.white;
		public virtual Color color { get { return m_Color; } set { m_Color = value; } }
		public bool raycastTarget { get; set; } = true;
		public RectTransform rectTransform { get { return transform as RectTransform; } }
		protected string Tint() { return m_Color != Color.white ? " " + m_Color : string.Empty; }
	}

	public abstract class MaskableGraphic : Graphic { }

	public class Image : MaskableGraphic, IShowable
	{
		[SerializeField] Sprite m_Sprite;
		public Sprite sprite { get { return m_Sprite; } set { m_Sprite = value; } }
		public float fillAmount { get; set; } = 1f;
		public string Show() { return "image " + (m_Sprite ? m_Sprite.name : "none") + Tint(); }
	}

	public class Text : MaskableGraphic, IShowable
	{
		[SerializeField] string m_Text = string.Empty;
		public virtual string text { get { return m_Text; } set { m_Text = value ?? string.Empty; } }
		public int fontSize { get; set; } = 14;
		public string Show() { return "text \"" + m_Text.Replace("\n", "\\n") + "\"" + Tint(); }
	}

	public class Selectable : EventSystems.UIBehaviour
	{
		public bool interactable { get; set; } = true;
	}

	public class Toggle : Selectable
	{
		[SerializeField] bool m_IsOn;
		public bool isOn { get { return m_IsOn; } set { m_IsOn = value; } }
	}
}
