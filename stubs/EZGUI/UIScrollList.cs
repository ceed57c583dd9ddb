// Stand-in for EZ GUI's UIScrollList and UIListItemContainer (Above and Beyond Software): the list holds its items as children, lays them out and reports the last clicked control.
using System.Collections.Generic;
using UnityEngine;

public class UIListItemContainer : MonoBehaviour
{
	internal UIScrollList list;

	public object Data { get; set; }

	public void MakeChild(GameObject go)
	{
		if (go != gameObject)
			go.transform.parent = transform;
	}

	public void RemoveChild(GameObject go)
	{
		if (go.transform.parent == transform)
			go.transform.parent = transform.parent;
	}
}

public class UIScrollList : MonoBehaviour
{
	public MonoBehaviour scriptWithMethodToInvoke;
	public string methodToInvoke = "";
	public bool positionItemsImmediately = true;
	public bool repositionOnEnable = true;
	public float itemSpacing = 1f;
	List<UIListItemContainer> items = new List<UIListItemContainer>();
	float scrollPosition;
	bool positionPending;

	public IUIObject LastClickedControl { get; private set; }

	public int Count
	{
		get { return items.Count; }
	}

	public UIListItemContainer GetItem(int index)
	{
		return index >= 0 && index < items.Count ? items[index] : null;
	}

	public void AddItem(UIListItemContainer item)
	{
		item.list = this;
		item.transform.parent = transform;
		items.Add(item);
		if (positionItemsImmediately)
			PositionItems();
		else
			positionPending = true;
	}

	public void ClearList(bool destroy)
	{
		foreach (UIListItemContainer item in items)
		{
			if (item == null)
				continue;
			item.list = null;
			if (destroy)
				Destroy(item.gameObject);
			else
				item.transform.parent = null;
		}
		items.Clear();
		scrollPosition = 0f;
		LastClickedControl = null;
	}

	// Items stand one under another, itemSpacing apart; the scroll position (0..1) shifts them up.
	public void PositionItems()
	{
		positionPending = false;
		float length = Mathf.Max(0f, (items.Count - 1) * itemSpacing);
		for (int i = 0; i < items.Count; i++)
			if (items[i] != null)
				items[i].transform.localPosition = new Vector3(0f, length * scrollPosition - i * itemSpacing, items[i].transform.localPosition.z);
	}

	public void ScrollListTo(float pos)
	{
		scrollPosition = Mathf.Clamp01(pos);
		PositionItems();
	}

	// EZ GUI refits the list to its camera's view here; without rendering, the layout is what is refreshed.
	public void UpdateCamera()
	{
		PositionItems();
	}

	public void DidClick(IUIObject control)
	{
		LastClickedControl = control;
		if (scriptWithMethodToInvoke != null && !string.IsNullOrEmpty(methodToInvoke))
			scriptWithMethodToInvoke.SendMessage(methodToInvoke);
	}

	void OnEnable()
	{
		if (repositionOnEnable)
			PositionItems();
	}

	void LateUpdate()
	{
		if (positionPending)
			PositionItems();
	}
}
