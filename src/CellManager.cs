/*
 * Divides the world into a 107 by 82 grid of CELL_SIZE squares and forwards entity adds and
 * removals to the Cell at a given index. A position maps to an index by shifting it by CELL_OFFSET
 * and dividing by CELL_SIZE. cell_rows is the stride between consecutive y values.
 */
using UnityEngine;

namespace Ralvelia
{
	public class CellManager
	{
		public const int CELL_SIZE = 40;
		
		public Cell[] cells;
		
		public int num_cells;
		
		public int cell_rows;
		
		public int cell_cols;
		
		public int[] cell_offset;
		
		public RGame game;
		
		public CellManager(RGame g)
		{
			game = g;
			cell_rows = 107;
			cell_cols = 82;
			num_cells = cell_rows * cell_cols;
			cell_offset = new int[9];
			// Index deltas of the 3 by 3 block around a cell, ordered from y-1 to y+1, with the
			// cell itself at slot 4.
			cell_offset[0] = -cell_rows - 1;
			cell_offset[1] = -cell_rows;
			cell_offset[2] = -cell_rows + 1;
			cell_offset[3] = -1;
			cell_offset[4] = 0;
			cell_offset[5] = 1;
			cell_offset[6] = cell_rows - 1;
			cell_offset[7] = cell_rows;
			cell_offset[8] = cell_rows + 1;
			cells = new Cell[num_cells];
			for (int i = 0; i < num_cells; i++)
			{
				// Called on the array element so the allocated arrays stay on the stored struct.
				cells[i].Initialize();
			}
		}
		
		public static Vector2 CELL_CENTER = new Vector2(20f, 20f);
		
		public static Vector2 CELL_OFFSET = new Vector2(100f, 100f);
		
		/// <summary>
		/// Must stay below CELL_OFFSET, because static fields initialize in textual order. This
		/// gives (98,98).
		/// </summary>
		public static Vector2 CELL_POSITION = CellManager.CELL_OFFSET - Vector2.one * 2f;
		
		public void ResetCells()
		{
			for (int i = 0; i < num_cells; i++)
			{
				cells[i].Reset();
			}
		}
		
		public int GetCellFromPosition(Vector2 pos)
		{
			Vector2 offset_pos = pos + CELL_OFFSET;
			// The float is cast to int before the integer division. For example, pos (0,0) becomes
			// (100,100); 100/40 = 2, minus 1 gives x = y = 1, so the index is 1 + 1*107 = 108.
			int x = (int)offset_pos.x / CELL_SIZE - 1;
			int y = (int)offset_pos.y / CELL_SIZE - 1;
			return x + y * cell_rows;
		}
		
		public Vector2 CellPosition(int i)
		{
			Vector2 position = Vector2.zero;
			int y = i / cell_rows;
			int x = i - y * cell_rows;
			// For index 108 this gives 2*40 - 98 = -18 on each axis. That is 2 units inside the
			// cell's low edge at -20 as GetCellFromPosition defines it.
			position.x = (x + 1) * CELL_SIZE - CELL_POSITION.x;
			position.y = (y + 1) * CELL_SIZE - CELL_POSITION.y;
			return position;
		}
		
		public void AddEntity(int cell_num, int entity_num, EntityType entity_type)
		{
			cells[cell_num].Add(entity_num, entity_type);
		}
		
		public void RemoveEntity(int cell_num, int entity_num, EntityType entity_type)
		{
			cells[cell_num].Remove(entity_num, entity_type);
		}
	}
}
