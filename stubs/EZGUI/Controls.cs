// Stand-in for EZ GUI controls (Above and Beyond Software): buttons, toggles, radio buttons, sliders, progress bars and text fields holding their state; OnInput/Tap deliver pointer events to the delegates and the method to invoke.
using UnityEngine;

public struct POINTER_INFO
{
	public enum INPUT_EVENT { NO_CHANGE, PRESS, RELEASE, TAP, DRAG, RELEASE_OFF }

	public INPUT_EVENT evt;
	public Vector3 devicePos;
	public Vector3 origPos;
}

public delegate void EZInputDelegate(ref POINTER_INFO ptr);
public delegate void EZValueChangedDelegate(IUIObject obj);

public class AutoSpriteControlBase : AutoSpriteBase, IUIObject
{
	public MonoBehaviour scriptWithMethodToInvoke;
	public string methodToInvoke = "";
	protected EZInputDelegate inputDelegate;
	protected EZValueChangedDelegate changeDelegate;
	SpriteText label;

	public SpriteText spriteText
	{
		get
		{
			if (label == null)
			{
				GameObject go = new GameObject("spriteText");
				go.transform.parent = transform;
				go.transform.localPosition = Vector3.zero;
				label = go.AddComponent<SpriteText>();
				label.Hide(hidden);
			}
			return label;
		}
	}

	public string Text
	{
		get { return spriteText.Text; }
		set { spriteText.Text = value; }
	}

	public override void Hide(bool tf)
	{
		base.Hide(tf);
		if (label != null)
			label.Hide(tf);
	}

	public void AddInputDelegate(EZInputDelegate del)
	{
		inputDelegate += del;
	}

	public void AddValueChangedDelegate(EZValueChangedDelegate del)
	{
		changeDelegate += del;
	}

	protected virtual bool controlIsEnabled
	{
		get { return true; }
	}

	// A finger on the control, as EZ GUI's UIManager delivers it; returns false when the control takes no input.
	public bool OnInput(POINTER_INFO ptr)
	{
		if (this == null || IsHidden() || !controlIsEnabled || !gameObject.activeInHierarchy)
			return false;
		OnPointer(ptr.evt);
		if (inputDelegate != null)
			inputDelegate(ref ptr);
		if (ptr.evt != POINTER_INFO.INPUT_EVENT.TAP)
			return true;
		if (Tapped() && changeDelegate != null)
			changeDelegate(this);
		if (scriptWithMethodToInvoke != null && !string.IsNullOrEmpty(methodToInvoke))
			scriptWithMethodToInvoke.SendMessage(methodToInvoke);
		for (Transform t = transform.parent; t != null; t = t.parent)
		{
			UIListItemContainer container = t.GetComponent<UIListItemContainer>();
			if (container != null && container.list != null)
			{
				container.list.DidClick(this);
				break;
			}
		}
		return true;
	}

	// A whole tap (press, the finger held a frame: NO_CHANGE, then release on the control).
	public bool Tap()
	{
		POINTER_INFO ptr = new POINTER_INFO();
		ptr.evt = POINTER_INFO.INPUT_EVENT.PRESS;
		if (!OnInput(ptr))
			return false;
		ptr.evt = POINTER_INFO.INPUT_EVENT.NO_CHANGE;
		OnInput(ptr);
		ptr.evt = POINTER_INFO.INPUT_EVENT.TAP;
		return OnInput(ptr);
	}

	protected virtual void OnPointer(POINTER_INFO.INPUT_EVENT evt) { }

	// What a tap does to the control's own value; true when the value-changed delegates are to run.
	protected virtual bool Tapped()
	{
		return false;
	}
}

public class UIButton : AutoSpriteControlBase
{
	public enum CONTROL_STATE { NORMAL, OVER, ACTIVE, DISABLED }

	CONTROL_STATE state = CONTROL_STATE.NORMAL;

	public CONTROL_STATE controlState
	{
		get { return state; }
	}

	public void SetControlState(CONTROL_STATE s)
	{
		state = s;
	}

	protected override bool controlIsEnabled
	{
		get { return state != CONTROL_STATE.DISABLED; }
	}

	protected override void OnPointer(POINTER_INFO.INPUT_EVENT evt)
	{
		if (evt == POINTER_INFO.INPUT_EVENT.PRESS)
			state = CONTROL_STATE.ACTIVE;
		else if (evt != POINTER_INFO.INPUT_EVENT.NO_CHANGE && evt != POINTER_INFO.INPUT_EVENT.DRAG)
			state = CONTROL_STATE.NORMAL;
	}

	protected override bool Tapped()
	{
		return true;
	}
}

public class UIStateToggleBtn : AutoSpriteControlBase
{
	public void SetToggleState(int s)
	{
		curAnimIndex = s;
	}

	protected override bool Tapped()
	{
		curAnimIndex = (curAnimIndex + 1) % 2;
		return true;
	}
}

public class UIRadioBtn : AutoSpriteControlBase
{
	bool btnValue;

	// Radio buttons under the same parent form one group: turning one on turns the others off.
	public bool Value
	{
		get { return btnValue; }
		set
		{
			if (btnValue == value)
				return;
			btnValue = value;
			Transform group = transform.parent;
			for (int i = 0; value && group != null && i < group.childCount; i++)
			{
				UIRadioBtn other = group.GetChild(i).GetComponent<UIRadioBtn>();
				if (other != null && other != this)
					other.Value = false;
			}
			if (changeDelegate != null)
				changeDelegate(this);
		}
	}

	protected override bool Tapped()
	{
		Value = true;
		return false;
	}
}

public class UIProgressBar : AutoSpriteControlBase
{
	float value;

	public float Value
	{
		get { return value; }
		set { this.value = Mathf.Clamp01(value); }
	}
}

public class UISlider : AutoSpriteControlBase
{
	float value;

	public float Value
	{
		get { return value; }
		set
		{
			float v = Mathf.Clamp01(value);
			if (v == this.value)
				return;
			this.value = v;
			if (changeDelegate != null)
				changeDelegate(this);
		}
	}
}

public class UITextField : AutoSpriteControlBase
{
}
