using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Lays its cells out side by side: a row of horizontal cells centred on the panel, or a column of
/// vertical cells going down from a given top. Adding a cell makes it a child of the panel; the
/// cells are placed when updateUIWith... is called, in the order they were added, each taking the
/// width (or height) it reports, and each keeping its own local z. Clearing forgets the cells but
/// leaves their objects to their owner.
/// </summary>
public class MDPanelView : MonoBehaviour
{
	List<MDPanelViewCellInterFace> list_HorizontalCells;
	List<MDPanelViewCellInterFace> list_VerticalCells;

	public void InitPanelView()
	{
		if (list_HorizontalCells == null)
		{
			list_HorizontalCells = new List<MDPanelViewCellInterFace>();
			list_VerticalCells = new List<MDPanelViewCellInterFace>();
		}
	}

	public void addHorizontalCell(MDPanelViewCellInterFace cell)
	{
		InitPanelView();
		cell.getTransform().parent = transform;
		list_HorizontalCells.Add(cell);
	}

	public void addVerticalCell(MDPanelViewCellInterFace cell)
	{
		InitPanelView();
		cell.getTransform().parent = transform;
		list_VerticalCells.Add(cell);
	}

	public void clearHorizontalCell()
	{
		InitPanelView();
		list_HorizontalCells.Clear();
	}

	public void clearVerticalCell()
	{
		InitPanelView();
		list_VerticalCells.Clear();
	}

	/// <summary>
	/// The row is centred on the panel: three cells 2 wide sit at x -2, 0 and 2.
	/// </summary>
	public void updateUIWithHorizontal()
	{
		InitPanelView();
		float total = 0;
		foreach (MDPanelViewCellInterFace cell in list_HorizontalCells)
		{
			total += cell.getCellWidth();
		}
		float x = -total / 2;
		foreach (MDPanelViewCellInterFace cell in list_HorizontalCells)
		{
			float width = cell.getCellWidth();
			Transform t = cell.getTransform();
			t.localPosition = new Vector3(x + width / 2, 0, t.localPosition.z);
			x += width;
		}
	}

	/// <summary>
	/// The first cell's top edge is at y = top; each next cell goes under the one before.
	/// </summary>
	public void updateUIWithVertical(float top)
	{
		InitPanelView();
		float y = top;
		foreach (MDPanelViewCellInterFace cell in list_VerticalCells)
		{
			float height = cell.getCellHeight();
			Transform t = cell.getTransform();
			t.localPosition = new Vector3(0, y - height / 2, t.localPosition.z);
			y -= height;
		}
	}
}
