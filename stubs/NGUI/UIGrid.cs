// Stand-in for NGUI's UIGrid: on its first Update and the next one after repositionNow is set, it orders
// its active children (by name, or by onCustomSort) and places them on the grid, cell by cell, the
// content anchored at its pivot.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class UIGrid : MonoBehaviour
{
	public enum Arrangement
	{
		Horizontal,
		Vertical
	}

	public enum Sorting
	{
		None,
		Alphabetic,
		Custom
	}

	public Arrangement arrangement = Arrangement.Horizontal;
	public Sorting sorting = Sorting.None;
	public UIWidget.Pivot pivot = UIWidget.Pivot.TopLeft;
	public int maxPerLine = 0;
	public float cellWidth = 200f;
	public float cellHeight = 200f;
	public Comparison<Transform> onCustomSort;

	private bool mReposition;

	public bool repositionNow
	{
		set
		{
			if (value)
			{
				mReposition = true;
				enabled = true;
			}
		}
	}

	void Start()
	{
		mReposition = true;
	}

	void Update()
	{
		if (mReposition)
		{
			mReposition = false;
			Reposition();
		}
	}

	private void Reposition()
	{
		List<Transform> list = new List<Transform>();
		for (int i = 0; i < transform.childCount; i++)
		{
			Transform child = transform.GetChild(i);
			if (child.gameObject.activeSelf)
			{
				list.Add(child);
			}
		}

		// Stable sorts, so equal items keep their child order.
		if (sorting == Sorting.Alphabetic)
		{
			list = list.OrderBy(t => t.name, StringComparer.Ordinal).ToList();
		}
		else if (sorting == Sorting.Custom && onCustomSort != null)
		{
			list = list.OrderBy(t => t, Comparer<Transform>.Create(onCustomSort)).ToList();
		}

		int x = 0, y = 0, maxX = 0, maxY = 0;
		List<Vector3> positions = new List<Vector3>();
		foreach (Transform t in list)
		{
			float z = t.localPosition.z;
			positions.Add(arrangement == Arrangement.Horizontal
				? new Vector3(cellWidth * x, -cellHeight * y, z)
				: new Vector3(cellWidth * y, -cellHeight * x, z));
			maxX = Math.Max(maxX, x);
			maxY = Math.Max(maxY, y);
			if (++x >= maxPerLine && maxPerLine > 0)
			{
				x = 0;
				++y;
			}
		}

		// The content spans [0, width] x [-height, 0] from the first cell; move the pivot point there.
		float width = (arrangement == Arrangement.Horizontal ? maxX : maxY) * cellWidth;
		float height = (arrangement == Arrangement.Horizontal ? maxY : maxX) * cellHeight;
		float px = pivot == UIWidget.Pivot.TopLeft ? 0f : 0.5f;
		float py = pivot == UIWidget.Pivot.Center ? 0.5f : 1f;
		Vector3 shift = new Vector3(px * width, -(1f - py) * height, 0f);
		for (int i = 0; i < list.Count; i++)
		{
			list[i].localPosition = positions[i] - shift;
		}
	}
}
