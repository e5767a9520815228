/*
 * A fixed-capacity bucket of entity references for one grid cell, kept as parallel index and type
 * arrays. Live entries fill slots 0 to num_objs - 1. Initialize must run before Add, Remove or
 * Reset, because it allocates the arrays.
 */
using UnityEngine;

namespace Ralvelia
{
	/// <summary>
	/// Being a struct, changes to num_objs persist only when methods are called on the stored array
	/// element, as CellManager does.
	/// </summary>
	public struct Cell
	{
		public const int MAX_OBJECTS = 64;
		
		public int num_objs;
		
		public int[] object_nums;
		
		public EntityType[] object_types;
		
		public byte fade;
		
		public void Initialize()
		{
			object_nums = new int[MAX_OBJECTS];
			object_types = new EntityType[MAX_OBJECTS];
			for (int i = 0; i < MAX_OBJECTS; i++)
			{
				object_nums[i] = -1;
				object_types[i] = EntityType.NONE;
			}
			num_objs = 0;
			// Reset leaves fade unchanged; only Initialize sets it.
			fade = 0;
		}
		
		public void Reset()
		{
			for (int i = 0; i < MAX_OBJECTS; i++)
			{
				object_nums[i] = -1;
				object_types[i] = EntityType.NONE;
			}
			num_objs = 0;
		}
		
		public void Add(int obj_index, EntityType obj_type)
		{
			// A full cell drops the entry with only a log message, and the caller is not told.
			if (num_objs == MAX_OBJECTS)
			{
				Debug.Log("You tried to add an object to a cell that is maxed out");
				return;
			}
			object_nums[num_objs] = obj_index;
			object_types[num_objs] = obj_type;
			num_objs++;
		}
		
		public void Remove(int obj_index, EntityType obj_type)
		{
			for (int i = 0; i < num_objs; i++)
			{
				if (object_nums[i] == obj_index && object_types[i] == obj_type)
				{
					// The last entry is swapped into the hole, so order is not kept. Removing slot
					// 1 of 4 moves slot 3 into it, and num_objs becomes 3.
					object_nums[i] = object_nums[num_objs - 1];
					object_types[i] = object_types[num_objs - 1];
					object_nums[num_objs - 1] = -1;
					object_types[num_objs - 1] = EntityType.NONE;
					num_objs--;
					return;
				}
			}
			Debug.Log("You tried to delete a non-existent object from a cell");
		}
	}
}
