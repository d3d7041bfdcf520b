/*
 * Builds the story map from integer grids in which each positive cell is part of a path. For each
 * positive cell, GetLine walks the longest vertical and horizontal runs of positive cells through
 * it, and a copy of the grid is zeroed along each run so the run is not walked again. Runs are
 * then removed as duplicates by endpoint key and turned into line prefabs. Cells holding 100 or
 * 101 also get node prefabs. The first grid index is the row and the second the column; cells are
 * 32 units apart, with rows going down.
 */
using UnityEngine;
using System.Collections.Generic;

public class csStoryMapFieldGenerator : MonoBehaviour
{
	private const bool DEBUG_HOLELOG = false;
	private const string PATH_LINEPREFAB = "Prefabs/StoryMap/LinePrefab";
	private const float CELL_W = 32;
	private const float CELL_H = 32;
	
	private enum LineDirection
	{
		Vertical = 0,
		Horizon,
	}
	
	[SerializeField] private GameObject _objMainStoryPanel;
	[SerializeField] private GameObject _objMainStoryLines;
	[SerializeField] private GameObject _objMainStoryPoints;

	[SerializeField] private GameObject _objSubStoryPanel;
	[SerializeField] private GameObject _objSubStoryLines;
	[SerializeField] private GameObject _objSubStoryPoints;

	[SerializeField] private csStoryMapOrgData _mapData;
	
	private void Start ()
	{
		// The main and sub grids are drawn the same way into their own line and point parents.
		GenerateField(_mapData._mainStoryData, _objMainStoryLines, _objMainStoryPoints);
		GenerateField(_mapData._subStoryData, _objSubStoryLines, _objSubStoryPoints);
	}
	
	private int[,] CreateFilled(int[,] org) {
		// Copies the grid with the same dimensions; GenerateField uses two copies as consumed-cell
		// flags, one per direction.
		int[,] ret = new int[org.GetLength(0), org.GetLength(1)];

		for (int y = 0; y < org.GetLength(0); y++) {
			for (int x = 0; x < org.GetLength(1); x++) {
				ret[y, x] = org[y, x];
			}
		}
		
		return ret;
	}
	
	private void GenerateField(int[,] field, GameObject objLines, GameObject objPoints)
	{
		Dictionary<string, Vector2[]> verticallines = new Dictionary<string, Vector2[]>();
		Dictionary<string, Vector2[]> horizonlines = new Dictionary<string, Vector2[]>();

		// 線を引く工程で処理したかどうかのフラグ. (重複を防ぐ)
		// 0 : 既にフィルタ済みか インスタンス作成しない
		// それ以外 : インスタンス作成
		// 配列の使い方が x y が入れ替わってるのはこちらの都合
		int[,] filled_isVertLine = CreateFilled(field);
		int[,] filled_isHorizLine = CreateFilled(field);
	
		for (int index_y = 0; index_y < field.GetLength(1); index_y++)
		{
			for (int index_x = 0; index_x < field.GetLength(0); index_x++)
			{
				// index_x walks the first dimension (row) and index_y the second (column), despite
				// their names.
				int pagePoint = field[index_x, index_y];
				if (0 < pagePoint) {
					for (int ikind = 0; ikind < 2; ikind++) {
						LineDirection targetDir = (LineDirection)ikind;
						bool isVert = (targetDir == LineDirection.Vertical);
						int [,] filledFlags = (isVert) ? filled_isVertLine : filled_isHorizLine;
						
						// A zero flag means this cell was already covered by a run in this
						// direction.
						if (0 < filledFlags[index_x, index_y]) {
							// GetLine takes the column as x and the row as y.
							Vector2 [] line = GetLine(field, filledFlags, index_y, index_x, targetDir);
							if (line != null) {
								Dictionary<string, Vector2[]> dicLines = (isVert) ? verticallines : horizonlines;
								// Generate Key
								string key = "x1:" + (int)line[0].x 
									+ ",y1:" + (int)line[0].y 
									+ ",x2:" + (int)line[1].x 
									+ ",y1:" + (int)line[1].y;
								// Keys are built from both endpoints, so a run reached from two
								// cells is added once.
								if (!dicLines.ContainsKey(key)) {
									dicLines.Add(key, line);
								}
							}
						}
					}
					
					switch(pagePoint)
					{
						case 100:
							// 通常ノード
							createPointInstance(objPoints,new Vector3(index_y*CELL_W,-(index_x*CELL_H),0));
						break;
						case 101:
							// ミニノード
							createPointMiniInstance(objPoints,new Vector3(index_y*CELL_W,-(index_x*CELL_H),0));
						break;
					}
				}
			}
		}
		
		// Vertical Line 
		foreach(string key in verticallines.Keys) {
			Vector2[] linedata = verticallines[key];
			// Create Line
			createLineInstance(objLines, linedata[0], linedata[1]);
		}
		
		// Horizon Line 
		foreach(string key in horizonlines.Keys) {
			Vector2[] linedata = horizonlines[key];
			// Create Line
			createLineInstance(objLines, linedata[0], linedata[1]);
		}
	}
	
	private Vector2 [] GetLine(int [,] field, int [,] filledFlags, int x, int y, LineDirection dir)
	{
		// Returns the two ends of the run as (column, row): index 0 is the top or left end, index
		// 1 the bottom or right end.
		Vector2 [] line = new Vector2[2];
		bool isVert = (dir == LineDirection.Vertical);
		int dx, dy;
		int stepX = 0, stepY = 0;

		for (int point = 0; point < 2; point++) {
			if (isVert) {
				// Only one step is ever non-zero: stepY for vertical runs, stepX for horizontal
				// ones.
				stepY = ((point % 2) == 0) ? -1 : 1;
			} else {
				stepX = ((point % 2) == 0) ? -1 : 1;
			}
			
			dx = x;
			dy = y;
			
			// Walks while the next cell is in bounds and positive, zeroing each flag it steps
			// onto.
			while( 0 <= (dx + stepX) && (dx + stepX) < field.GetLength(1) 
				&& 0 <= (dy + stepY) && (dy + stepY) < field.GetLength(0)
				&& 0 < field[dy + stepY, dx + stepX] )
			{
				// Next point is linepoint.
				dx += stepX;
				dy += stepY;
				filledFlags[dy, dx] = 0;	// filterd
			}
			
			line[point] = new Vector2(dx, dy);
		}
		
		// 点で直接線が描けないため、まずフラグを潰して、終点チェック
		if (line[0].x == x && line[0].y == y 
			&& line[1].x == x && line[1].y == y) {
			// A cell with no neighbour in this direction makes no line, and its own flag is left
			// set.
			return null;
		}
		
		// ここで始点のフラグも潰しておく(全ての処理で始点から始まるため)
		filledFlags[y, x] = 0;	// filterd
		
		return line;
	}
	
	// Draw Line
	private GameObject createLineInstance(GameObject parent, Vector2 pos1, Vector2 pos2)
	{
		// Endpoints with equal columns make a vertical line; GetLine never returns a diagonal one.
		bool isVert = ((int)pos1.x == (int)pos2.x);
		
		GameObject target = NGUITools.AddChild(parent, 
					Resources.Load(PATH_LINEPREFAB) as GameObject);
		UIWidget widget = target.GetComponent<UIWidget>();
		
		// Set Position & Rotation
		target.transform.localPosition = new Vector3(pos1.x*CELL_W, -(pos1.y*CELL_H), 0);
		// With a left pivot, a -90 degree rotation makes the line run downward from the top end,
		// pos1.
		target.transform.localRotation = Quaternion.Euler(0,0,(isVert)?-90:0);
		
		// Set size
		widget.pivot = UIWidget.Pivot.Left;
		int diffX = Mathf.Abs((int)(pos2.x - pos1.x));
		int diffY = Mathf.Abs((int)(pos2.y - pos1.y));
		// Length in cells times 32 plus the line's own height; for example, rows 1 to 4 with
		// height 4 give 3*32+4=100.
		int width = (int) ((diffX < diffY)
			? diffY * CELL_W + widget.height
			: diffX * CELL_W + widget.height);
		widget.SetDimensions(width, widget.height);
		
		return target;
	}
	
	// ノード
	private static GameObject createPointInstance(GameObject parent, Vector3 pos)
	{
		string KUIPREFAB = "Prefabs/StoryMap/PointPrefab";
		GameObject target = NGUITools.AddChild(parent,Resources.Load(KUIPREFAB) as GameObject);
		target.transform.localPosition = pos;
		return target;
	}
	
	// ちっこいノード
	private static GameObject createPointMiniInstance(GameObject parent, Vector3 pos)
	{
		string KUIPREFAB = "Prefabs/StoryMap/PointMiniPrefab";
		GameObject target = NGUITools.AddChild(parent,Resources.Load(KUIPREFAB) as GameObject);
		target.transform.localPosition = pos;
		return target;
	}
}
