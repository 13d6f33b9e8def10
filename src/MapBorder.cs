/*
 * Builds an outline around the play grid out of pooled tk2d sprites parented under this object.
 * CreateAll is the entry point: it gives back the sprites from the previous build, then walks
 * mapController.GridList twice. The first pass places straight edges and their joining fillers
 * around cells that are not NULL_GRID, and the second places corner pieces around every cell. Each
 * sprite taken is recorded in borderList, which is what ClearList uses to return them.
 */
using UnityEngine;
using System.Collections.Generic;

public class MapBorder : MonoBehaviour 
{
	/// <summary>
	/// Source of GridList; it must be filled before CreateAll runs.
	/// </summary>
	public MapController mapController;
	/// <summary>
	/// Every sprite this class has taken from the pool; emptied by ClearList.
	/// </summary>
	public List<tk2dSprite> borderList;

	/// <summary>
	/// Hands each tracked sprite back to the pool before clearing, since the list holds this
	/// class's only references to them.
	/// </summary>
	public void ClearList()
	{
		for(int i = 0; i < borderList.Count; i++)
		{
			ObjectManager.Instance.ReturnMapBorderToPool(borderList[i]);
		}
		borderList.Clear();
	}

	public void CreateAll()
	{
		// Clearing first keeps repeated calls from stacking a second outline on the first.
		ClearList();
		CreateBorders();
		CreateCorners();
	}

	/// <summary>
	/// NULL_GRID cells get no edges; cells of any other type are outlined wherever a side has no
	/// grid.
	/// </summary>
	public void CreateBorders()
	{
		for(int i = 0; i < mapController.GridList.Count; i++)
		{
			Grid grid = mapController.GridList[i];
			if(grid.gridData.gridType != GridData.GridType.NULL_GRID)
				MakeBorderAtGrid(grid);
		}
	}

	/// <summary>
	/// Unlike CreateBorders, this also visits NULL_GRID cells, because MakeCornerAtGrid gives them
	/// the inner corner pieces.
	/// </summary>
	public void CreateCorners()
	{
		for(int i = 0; i < mapController.GridList.Count; i++)
		{
			Grid grid = mapController.GridList[i];
			MakeCornerAtGrid(grid);
		}
	}

	/// <summary>
	/// For each side with no grid, places a straight border 0.64 units out on that side. For
	/// example, a cell at (1.28, 0) with nothing above gets border_top at (1.28, 0.64). Each edge
	/// then checks both ends: where a grid lies alongside but not diagonally beyond it, a filler
	/// goes at the diagonal spot so the edge joins the next run.
	/// </summary>
	void MakeBorderAtGrid(Grid g)
	{
		if(!g.HasGridInDir(Grid.Direction.TOP))
		{
			tk2dSprite border = ObjectManager.Instance.GetMapBorder();
			// Position is set before SetParent with worldPositionStays false, so these values stay
			// local to this object instead of being converted from world space.
			border.transform.localPosition = new Vector3(g.transform.localPosition.x, g.transform.localPosition.y + 0.64f, GameConsts.BORDER_LOCAL_Z);
			border.transform.SetParent(transform, false);
			border.SetSprite("border_top");
			borderList.Add(border);

			// Left grid present but top-left empty: the top edge turns here and needs a filler at
			// the top-left spot.
			if(g.HasGridInDir(Grid.Direction.LEFT) && !g.HasGridInDir(Grid.Direction.TOP_LEFT))
			{
				tk2dSprite fillerBorder = ObjectManager.Instance.GetMapBorder();
				fillerBorder.transform.localPosition = new Vector3(g.transform.localPosition.x - 0.64f, g.transform.localPosition.y + 0.64f, GameConsts.BORDER_LOCAL_Z);
				fillerBorder.transform.SetParent(transform, false);
				fillerBorder.SetSprite("filler_top_left");
				borderList.Add(fillerBorder);
			}
			if(g.HasGridInDir(Grid.Direction.RIGHT) && !g.HasGridInDir(Grid.Direction.TOP_RIGHT))
			{
				tk2dSprite fillerBorder = ObjectManager.Instance.GetMapBorder();
				fillerBorder.transform.localPosition = new Vector3(g.transform.localPosition.x + 0.64f, g.transform.localPosition.y + 0.64f, GameConsts.BORDER_LOCAL_Z);
				fillerBorder.transform.SetParent(transform, false);
				fillerBorder.SetSprite("filler_top_right");
				borderList.Add(fillerBorder);
			}
		}

		// Mirrors the top case with y - 0.64.
		if(!g.HasGridInDir(Grid.Direction.BOTTOM))
		{
			tk2dSprite border = ObjectManager.Instance.GetMapBorder();
			border.transform.localPosition = new Vector3(g.transform.localPosition.x, g.transform.localPosition.y - 0.64f, GameConsts.BORDER_LOCAL_Z);
			border.transform.SetParent(transform, false);
			border.SetSprite("border_bottom");
			borderList.Add(border);

			if(g.HasGridInDir(Grid.Direction.LEFT) && !g.HasGridInDir(Grid.Direction.BOTTOM_LEFT))
			{
				tk2dSprite fillerBorder = ObjectManager.Instance.GetMapBorder();
				fillerBorder.transform.localPosition = new Vector3(g.transform.localPosition.x - 0.64f, g.transform.localPosition.y - 0.64f, GameConsts.BORDER_LOCAL_Z);
				fillerBorder.transform.SetParent(transform, false);
				fillerBorder.SetSprite("filler_bottom_left");
				borderList.Add(fillerBorder);
			}
			if(g.HasGridInDir(Grid.Direction.RIGHT) && !g.HasGridInDir(Grid.Direction.BOTTOM_RIGHT))
			{
				tk2dSprite fillerBorder = ObjectManager.Instance.GetMapBorder();
				fillerBorder.transform.localPosition = new Vector3(g.transform.localPosition.x + 0.64f, g.transform.localPosition.y - 0.64f, GameConsts.BORDER_LOCAL_Z);
				fillerBorder.transform.SetParent(transform, false);
				fillerBorder.SetSprite("filler_bottom_right");
				borderList.Add(fillerBorder);
			}
		}

		// Left and right edges test the vertical neighbours for fillers. So the top-left spot gets
		// filler_left_top when the left side is open, and filler_top_left when the top side is
		// open.
		if(!g.HasGridInDir(Grid.Direction.LEFT))
		{
			tk2dSprite border = ObjectManager.Instance.GetMapBorder();
			border.transform.localPosition = new Vector3(g.transform.localPosition.x - 0.64f, g.transform.localPosition.y, GameConsts.BORDER_LOCAL_Z);
			border.transform.SetParent(transform, false);
			border.SetSprite("border_left");
			borderList.Add(border);

			if(g.HasGridInDir(Grid.Direction.TOP) && !g.HasGridInDir(Grid.Direction.TOP_LEFT))
			{
				tk2dSprite fillerBorder = ObjectManager.Instance.GetMapBorder();
				fillerBorder.transform.localPosition = new Vector3(g.transform.localPosition.x - 0.64f, g.transform.localPosition.y + 0.64f, GameConsts.BORDER_LOCAL_Z);
				fillerBorder.transform.SetParent(transform, false);
				fillerBorder.SetSprite("filler_left_top");
				borderList.Add(fillerBorder);
			}
			if(g.HasGridInDir(Grid.Direction.BOTTOM) && !g.HasGridInDir(Grid.Direction.BOTTOM_LEFT))
			{
				tk2dSprite fillerBorder = ObjectManager.Instance.GetMapBorder();
				fillerBorder.transform.localPosition = new Vector3(g.transform.localPosition.x - 0.64f, g.transform.localPosition.y - 0.64f, GameConsts.BORDER_LOCAL_Z);
				fillerBorder.transform.SetParent(transform, false);
				fillerBorder.SetSprite("filler_left_bottom");
				borderList.Add(fillerBorder);
			}
		}

		// Mirrors the left case with x + 0.64.
		if(!g.HasGridInDir(Grid.Direction.RIGHT))
		{
			tk2dSprite border = ObjectManager.Instance.GetMapBorder();
			border.transform.localPosition = new Vector3(g.transform.localPosition.x + 0.64f, g.transform.localPosition.y, GameConsts.BORDER_LOCAL_Z);
			border.transform.SetParent(transform, false);
			border.SetSprite("border_right");
			borderList.Add(border);

			if(g.HasGridInDir(Grid.Direction.TOP) && !g.HasGridInDir(Grid.Direction.TOP_RIGHT))
			{
				tk2dSprite fillerBorder = ObjectManager.Instance.GetMapBorder();
				fillerBorder.transform.localPosition = new Vector3(g.transform.localPosition.x + 0.64f, g.transform.localPosition.y + 0.64f, GameConsts.BORDER_LOCAL_Z);
				fillerBorder.transform.SetParent(transform, false);
				fillerBorder.SetSprite("filler_right_top");
				borderList.Add(fillerBorder);
			}
			if(g.HasGridInDir(Grid.Direction.BOTTOM) && !g.HasGridInDir(Grid.Direction.BOTTOM_RIGHT))
			{
				tk2dSprite fillerBorder = ObjectManager.Instance.GetMapBorder();
				fillerBorder.transform.localPosition = new Vector3(g.transform.localPosition.x + 0.64f, g.transform.localPosition.y - 0.64f, GameConsts.BORDER_LOCAL_Z);
				fillerBorder.transform.SetParent(transform, false);
				fillerBorder.SetSprite("filler_right_bottom");
				borderList.Add(fillerBorder);
			}
		}
	}

	/// <summary>
	/// Corners use CORNER_LOCAL_Z rather than BORDER_LOCAL_Z, so they sit at their own depth apart
	/// from the edges.
	/// </summary>
	void MakeCornerAtGrid(Grid g)
	{
		// NORMAL_GRID cells get outer corners where both sides and the diagonal between them have
		// no grid. Every other type gets _rev inner corners where two adjacent sides both have a
		// grid, whatever the diagonal holds.
		if(g.gridData.gridType == GridData.GridType.NORMAL_GRID)
		{
			//outer corners
			if(!g.HasGridInDir(Grid.Direction.TOP) && !g.HasGridInDir(Grid.Direction.LEFT) && !g.HasGridInDir(Grid.Direction.TOP_LEFT))
			{
				tk2dSprite corner = ObjectManager.Instance.GetMapBorder();
				corner.transform.localPosition = new Vector3(g.transform.localPosition.x - 0.64f, g.transform.localPosition.y + 0.64f, GameConsts.CORNER_LOCAL_Z);
				corner.transform.SetParent(transform, false);
				corner.SetSprite("corner_top_left");
				borderList.Add(corner);
			}
			if(!g.HasGridInDir(Grid.Direction.TOP) && !g.HasGridInDir(Grid.Direction.RIGHT) && !g.HasGridInDir(Grid.Direction.TOP_RIGHT))
			{
				tk2dSprite corner = ObjectManager.Instance.GetMapBorder();
				corner.transform.localPosition = new Vector3(g.transform.localPosition.x + 0.64f, g.transform.localPosition.y + 0.64f, GameConsts.CORNER_LOCAL_Z);
				corner.transform.SetParent(transform, false);
				corner.SetSprite("corner_top_right");
				borderList.Add(corner);
			}
			if(!g.HasGridInDir(Grid.Direction.BOTTOM) && !g.HasGridInDir(Grid.Direction.LEFT) && !g.HasGridInDir(Grid.Direction.BOTTOM_LEFT))
			{
				tk2dSprite corner = ObjectManager.Instance.GetMapBorder();
				corner.transform.localPosition = new Vector3(g.transform.localPosition.x - 0.64f, g.transform.localPosition.y - 0.64f, GameConsts.CORNER_LOCAL_Z);
				corner.transform.SetParent(transform, false);
				corner.SetSprite("corner_bottom_left");
				borderList.Add(corner);
			}
			if(!g.HasGridInDir(Grid.Direction.BOTTOM) && !g.HasGridInDir(Grid.Direction.RIGHT) && !g.HasGridInDir(Grid.Direction.BOTTOM_RIGHT))
			{
				tk2dSprite corner = ObjectManager.Instance.GetMapBorder();
				corner.transform.localPosition = new Vector3(g.transform.localPosition.x + 0.64f, g.transform.localPosition.y - 0.64f, GameConsts.CORNER_LOCAL_Z);
				corner.transform.SetParent(transform, false);
				corner.SetSprite("corner_bottom_right");
				borderList.Add(corner);
			}
		}
		else
		{
			//inner corners
			if(g.HasGridInDir(Grid.Direction.TOP) && g.HasGridInDir(Grid.Direction.LEFT))
			{
				// Example: a NULL_GRID cell with grids above and to the left gets
				// corner_top_left_rev at (x - 0.64, y + 0.64).
				tk2dSprite corner = ObjectManager.Instance.GetMapBorder();
				corner.transform.localPosition = new Vector3(g.transform.localPosition.x - 0.64f, g.transform.localPosition.y + 0.64f, GameConsts.CORNER_LOCAL_Z);
				corner.transform.SetParent(transform, false);
				corner.SetSprite("corner_top_left_rev");
				borderList.Add(corner);
			}
			if(g.HasGridInDir(Grid.Direction.TOP) && g.HasGridInDir(Grid.Direction.RIGHT))
			{
				tk2dSprite corner = ObjectManager.Instance.GetMapBorder();
				corner.transform.localPosition = new Vector3(g.transform.localPosition.x + 0.64f, g.transform.localPosition.y + 0.64f, GameConsts.CORNER_LOCAL_Z);
				corner.transform.SetParent(transform, false);
				corner.SetSprite("corner_top_right_rev");
				borderList.Add(corner);
			}
			if(g.HasGridInDir(Grid.Direction.BOTTOM) && g.HasGridInDir(Grid.Direction.LEFT))
			{
				tk2dSprite corner = ObjectManager.Instance.GetMapBorder();
				corner.transform.localPosition = new Vector3(g.transform.localPosition.x - 0.64f, g.transform.localPosition.y - 0.64f, GameConsts.CORNER_LOCAL_Z);
				corner.transform.SetParent(transform, false);
				corner.SetSprite("corner_bottom_left_rev");
				borderList.Add(corner);
			}
			if(g.HasGridInDir(Grid.Direction.BOTTOM) && g.HasGridInDir(Grid.Direction.RIGHT))
			{
				tk2dSprite corner = ObjectManager.Instance.GetMapBorder();
				corner.transform.localPosition = new Vector3(g.transform.localPosition.x + 0.64f, g.transform.localPosition.y - 0.64f, GameConsts.CORNER_LOCAL_Z);
				corner.transform.SetParent(transform, false);
				corner.SetSprite("corner_bottom_right_rev");
				borderList.Add(corner);
			}
		}
	}
}
