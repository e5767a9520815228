using UnityEngine;

namespace Ralvelia
{
	// What enemies, items and players share: position, motion, and a place in the cell grid.
	public class EntityBase
	{
		public RGame game;

		public Vector2 position;
		public Vector2 movement;
		public Vector2 direction;
		public float speed;
		public float max_speed;
		public float deceleration;
		public float rotation;
		public float size;
		public bool alive;
		public int entity_num;
		public EntityType entity_type;
		public int cell = -1;

		// registers the entity in the cell of its position, leaving the cell it was in;
		// the entries that dead enemies left in that cell go
		public void AddToCell()
		{
			RemoveFromCell();
			cell = game.cell_manager.GetCellFromPosition(position);
			for (int i = game.cell_manager.cells[cell].num_objs - 1; i >= 0; i--)
			{
				int j = game.cell_manager.cells[cell].object_nums[i];
				if (game.cell_manager.cells[cell].object_types[i] == EntityType.ENEMY && !game.enemy_manager.enemy[j].alive)
				{
					game.cell_manager.RemoveEntity(cell, j, EntityType.ENEMY);
				}
			}
			game.cell_manager.AddEntity(cell, entity_num, entity_type);
		}

		// the cells may have been reset since: only an entry that is there is removed
		public void RemoveFromCell()
		{
			if (cell < 0)
				return;
			Cell c = game.cell_manager.cells[cell];
			for (int i = 0; i < c.num_objs; i++)
			{
				if (c.object_nums[i] == entity_num && c.object_types[i] == entity_type)
				{
					game.cell_manager.RemoveEntity(cell, entity_num, entity_type);
					break;
				}
			}
			cell = -1;
		}

		// an acceleration for this frame
		public void AddMotion(Vector2 v)
		{
			movement += v * RGame.FRAMETIME_RATIO;
		}

		// a one-off push
		public void AddMotionOnce(Vector2 v)
		{
			movement += v;
		}

		// adds to the direction*speed motion that decays
		public void AddMotionUpdate(Vector2 v)
		{
			Vector2 m = direction * speed + v;
			speed = m.magnitude;
			direction = speed > 0f ? m / speed : Vector2.zero;
			movement = m;
		}

		public void UpdateMotionSimple()
		{
			position += movement * RGame.FRAMETIME_RATIO;
		}

		public void UpdateMotionComplex()
		{
			movement -= movement * Mathf.Min(1f, deceleration * RGame.FRAMETIME_RATIO);
			speed = movement.magnitude;
			if (speed > max_speed)
			{
				movement = speed > 0f ? movement * (max_speed / speed) : Vector2.zero;
				speed = max_speed;
			}
			if (speed > 0f)
				direction = movement / speed;
			position += movement * RGame.FRAMETIME_RATIO;
			if (cell != game.cell_manager.GetCellFromPosition(position))
				AddToCell();
		}

		// keeps the entity inside the arena by its size, turning its motion back; true when it touched a border
		public bool CollideWithBorders()
		{
			bool hit = false;
			if (position.x < game.arena_left + size)
			{
				position.x = game.arena_left + size;
				movement.x = Mathf.Abs(movement.x);
				direction.x = Mathf.Abs(direction.x);
				hit = true;
			}
			else if (position.x > game.arena_right - size)
			{
				position.x = game.arena_right - size;
				movement.x = -Mathf.Abs(movement.x);
				direction.x = -Mathf.Abs(direction.x);
				hit = true;
			}
			if (position.y < game.arena_top + size)
			{
				position.y = game.arena_top + size;
				movement.y = Mathf.Abs(movement.y);
				direction.y = Mathf.Abs(direction.y);
				hit = true;
			}
			else if (position.y > game.arena_bottom - size)
			{
				position.y = game.arena_bottom - size;
				movement.y = -Mathf.Abs(movement.y);
				direction.y = -Mathf.Abs(direction.y);
				hit = true;
			}
			return hit;
		}
	}
}
