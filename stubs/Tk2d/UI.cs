// Stand-in for 2D Toolkit's UI (tk2dUIItem, toggle buttons and groups, text input, layout, scrollable
// area): components that hold the values the game reads and writes. There is no pointer handling: the
// host (example, tests) acts through SimulateClick, Toggle, SelectedIndex and Scroll, which raise the
// events and send the messages a tap would.
using System;
using System.Reflection;
using UnityEngine;

static class Tk2dMessage
{
	/// <summary>
	/// Calls method on every MonoBehaviour of target (public or not), passing arg when the method
	/// takes one parameter, as tk2d's send-message targets do.
	/// </summary>
	public static void Send(GameObject target, string method, object arg)
	{
		if (target == null || string.IsNullOrEmpty(method))
		{
			return;
		}
		const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
		foreach (MonoBehaviour mb in target.GetComponents<MonoBehaviour>())
		{
			for (Type t = mb.GetType(); t != null && t != typeof(MonoBehaviour); t = t.BaseType)
			{
				MethodInfo m = Array.Find(t.GetMethods(flags | BindingFlags.DeclaredOnly), x => x.Name == method && x.GetParameters().Length <= 1);
				if (m != null)
				{
					m.Invoke(mb, m.GetParameters().Length == 1 ? new object[] { arg } : null);
					break;
				}
			}
		}
	}
}

/// <summary>A tappable item. SimulateClick sends the click message (with the item).</summary>
public class tk2dUIItem : MonoBehaviour
{
	public GameObject sendMessageTarget;
	public string SendMessageOnClickMethodName = "";

	public void SimulateClick()
	{
		Tk2dMessage.Send(sendMessageTarget, SendMessageOnClickMethodName, this);
	}
}

/// <summary>An on/off button. Changing IsOn raises OnToggle and sends the toggle message (with the button).</summary>
public class tk2dUIToggleButton : MonoBehaviour
{
	public bool isOn;
	public GameObject sendMessageTarget;
	public string SendMessageOnToggleMethodName = "";

	public event Action<tk2dUIToggleButton> OnToggle;

	public bool IsOn
	{
		get { return isOn; }
		set
		{
			if (isOn == value)
			{
				return;
			}
			isOn = value;
			if (OnToggle != null)
			{
				OnToggle(this);
			}
			Tk2dMessage.Send(sendMessageTarget, SendMessageOnToggleMethodName, this);
		}
	}

	/// <summary>What a tap does: flips IsOn.</summary>
	public void Toggle()
	{
		IsOn = !IsOn;
	}
}

/// <summary>A radio group's selected index. Changing SelectedIndex sends the change message (with the group).</summary>
public class tk2dUIToggleButtonGroup : MonoBehaviour
{
	public int selectedIndex;
	public GameObject sendMessageTarget;
	public string SendMessageOnChangeMethodName = "";

	public int SelectedIndex
	{
		get { return selectedIndex; }
		set
		{
			if (selectedIndex == value)
			{
				return;
			}
			selectedIndex = value;
			Tk2dMessage.Send(sendMessageTarget, SendMessageOnChangeMethodName, this);
		}
	}
}

public class tk2dUITextInput : MonoBehaviour
{
	public string text = "";

	public string Text
	{
		get { return text; }
		set { text = value ?? ""; }
	}
}

/// <summary>A box from bMin to bMax, relative to the object's position.</summary>
public class tk2dUILayout : MonoBehaviour
{
	public Vector3 bMin = Vector3.zero;
	public Vector3 bMax = Vector3.zero;

	/// <summary>Moves the box edges by dMin and dMax.</summary>
	public void Reshape(Vector3 dMin, Vector3 dMax, bool updateChildren)
	{
		bMin += dMin;
		bMax += dMax;
	}

	public Vector3 GetMinBounds()
	{
		return transform.position + bMin;
	}

	public Vector3 GetMaxBounds()
	{
		return transform.position + bMax;
	}
}

/// <summary>
/// Scroll state: Value 0..1 over ContentLength - VisibleAreaLength, the part of the content scrolled past; the
/// content container moves back along x by that part. Setting Value raises nothing (the game sets it from
/// inside its OnScroll handler); Scroll(value) is the host's drag and raises OnScroll.
/// </summary>
public class tk2dUIScrollableArea : MonoBehaviour
{
	public GameObject contentContainer;
	public float VisibleAreaLength = 1;
	public float ContentLength;
	public float scrollValue;

	public event Action<tk2dUIScrollableArea> OnScroll;

	public float Value
	{
		get { return scrollValue; }
		set
		{
			scrollValue = Mathf.Clamp01(value);
			Vector3 p = contentContainer.transform.localPosition;
			contentContainer.transform.localPosition = new Vector3(-scrollValue * Math.Max(0, ContentLength - VisibleAreaLength), p.y, p.z);
		}
	}

	public void Scroll(float newValue)
	{
		Value = newValue;
		if (OnScroll != null)
		{
			OnScroll(this);
		}
	}
}
