/*
 * Stand-in for 2D Toolkit's UI: tk2dUIItem turns the engine's OnMouseDown/OnMouseUp/
 * OnMouseUpAsButton messages (a tap, or the mouse over its collider) into its OnDown/OnUp/OnClick/
 * OnRelease events and sends the named messages to its target with itself as argument, unless
 * tk2dUIManager.Instance.InputEnabled is off; tk2dUIToggleButton flips on a click of its item and
 * then sends its message (setting IsOn only raises OnToggle); tk2dUIMask keeps the size it was
 * built with; tk2dUIScrollableArea moves its content container to the scroll Value.
 */
using System;
using UnityEngine;
using UnityEngine.Hosting;

/// <summary>The UI's input switch; made on demand as a hidden object that outlives scene loads.</summary>
public class tk2dUIManager : MonoBehaviour
{
	private static tk2dUIManager instance;

	public static tk2dUIManager Instance
	{
		get
		{
			if (instance == null)
			{
				var go = new GameObject("tk2dUIManager");
				go.hideFlags = HideFlags.HideAndDontSave;
				DontDestroyOnLoad(go);
				instance = go.AddComponent<tk2dUIManager>();
			}
			return instance;
		}
	}

	public bool InputEnabled = true;

	void Awake()
	{
		if (instance == null) instance = this;
	}
}

public class tk2dUIItem : MonoBehaviour
{
	public event Action OnDown, OnUp, OnClick, OnRelease;
	public event Action<tk2dUIItem> OnClickUIItem;

	public GameObject sendMessageTarget;
	public string SendMessageOnDownMethodName = "";
	public string SendMessageOnUpMethodName = "";
	public string SendMessageOnClickMethodName = "";
	public string SendMessageOnReleaseMethodName = "";
	public bool isHoverEnabled;

	// A press awaits both its release (OnMouseUp) and, if it ends over the item, its click.
	private bool held, clickable;

	/// <summary>A whole press and release on the item, as if tapped, whatever the input switch says.</summary>
	public void SimulateClick()
	{
		Down();
		UpOver();
		Release();
	}

	void OnMouseDown()
	{
		if (tk2dUIManager.Instance.InputEnabled) Down();
	}

	void OnMouseUp()
	{
		if (held && tk2dUIManager.Instance.InputEnabled) Release();
	}

	void OnMouseUpAsButton()
	{
		if (clickable && tk2dUIManager.Instance.InputEnabled) UpOver();
	}

	private void Down()
	{
		held = clickable = true;
		if (OnDown != null) OnDown();
		Send(sendMessageTarget, SendMessageOnDownMethodName, this);
	}

	private void UpOver()
	{
		clickable = false;
		if (OnUp != null) OnUp();
		Send(sendMessageTarget, SendMessageOnUpMethodName, this);
		if (OnClick != null) OnClick();
		if (OnClickUIItem != null) OnClickUIItem(this);
		Send(sendMessageTarget, SendMessageOnClickMethodName, this);
	}

	private void Release()
	{
		held = false;
		if (OnRelease != null) OnRelease();
		Send(sendMessageTarget, SendMessageOnReleaseMethodName, this);
	}

	internal static void Send(GameObject target, string methodName, object arg)
	{
		if (target != null && !string.IsNullOrEmpty(methodName))
			target.SendMessage(methodName, arg, SendMessageOptions.RequireReceiver);
	}
}

/// <summary>Base of the controls driven by a tk2dUIItem.</summary>
public class tk2dUIBaseItemControl : MonoBehaviour
{
	public tk2dUIItem uiItem;
}

public class tk2dUIToggleButton : tk2dUIBaseItemControl, IShowable
{
	[SerializeField]
	private bool isOn;

	public GameObject sendMessageTarget;
	public string SendMessageOnToggleMethodName = "";

	public event Action<tk2dUIToggleButton> OnToggle;

	/// <summary>Setting a new state raises OnToggle; only a click of the item also sends the message.</summary>
	public bool IsOn
	{
		get { return isOn; }
		set
		{
			if (isOn == value) return;
			isOn = value;
			if (OnToggle != null) OnToggle(this);
		}
	}

	void OnEnable()
	{
		if (uiItem == null) uiItem = GetComponent<tk2dUIItem>();
		if (uiItem != null) uiItem.OnClick += ButtonClick;
	}

	void OnDisable()
	{
		if (uiItem != null) uiItem.OnClick -= ButtonClick;
	}

	private void ButtonClick()
	{
		IsOn = !IsOn;
		tk2dUIItem.Send(sendMessageTarget, SendMessageOnToggleMethodName, this);
	}

	public string Show()
	{
		return isOn ? "toggle on" : "toggle off";
	}
}

public class tk2dUIMask : MonoBehaviour, IShowable
{
	public Vector2 size = new Vector2(1f, 1f);

	private Vector2 built;

	/// <summary>Rebuilds the mask to the current size.</summary>
	public void Build()
	{
		built = size;
	}

	public string Show()
	{
		return "mask " + built;
	}
}

/// <summary>
/// A vertical scroll view. Its content grows upward from the container's origin (the world map
/// places each badge 7 units above the last and scrolls to a badge by its height), so Value 0..1
/// lowers the content by that share of the length that does not fit the visible area.
/// </summary>
public class tk2dUIScrollableArea : MonoBehaviour
{
	public GameObject contentContainer;

	[SerializeField]
	private float contentLength = 1f, visibleAreaLength = 1f, value;

	public float ContentLength
	{
		get { return contentLength; }
		set { contentLength = value; Place(); }
	}

	public float VisibleAreaLength
	{
		get { return visibleAreaLength; }
		set { visibleAreaLength = value; Place(); }
	}

	public float Value
	{
		get { return value; }
		set { this.value = Mathf.Clamp01(value); Place(); }
	}

	private void Place()
	{
		if (contentContainer == null) return;
		var t = contentContainer.transform;
		var p = t.localPosition;
		p.y = -value * Mathf.Max(0f, contentLength - visibleAreaLength);
		t.localPosition = p;
	}
}
