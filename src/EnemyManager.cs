/*
 * Keeps a pool of MAX_ENEMIES Enemy objects that are allocated once and reused through their alive
 * flag. CreateEnemy fills next_enemy, and FindNextEnemy then picks the first dead slot.
 * SortEnemies compacts live indices into sorter, and the closest-enemy queries scan only its first
 * num_enemies entries. Update drives movement, pushing and border reactions for live enemies.
 */
using System;
using UnityEngine;

namespace Ralvelia
{
	public class EnemyManager
	{
		public int num_enemies;
		
		public int next_enemy;
		
		public int exp_count;
		
		public static int MAX_ENEMIES = 300;
		
		public Enemy[] enemy;
		
		public int[] sorter;
		
		public RGame game;
		
		public EnemyManager(RGame g)
		{
			game = g;
			sorter = new int[EnemyManager.MAX_ENEMIES];
			enemy = new Enemy[EnemyManager.MAX_ENEMIES];
			for (int i = 0; i < EnemyManager.MAX_ENEMIES; i++)
			{
				enemy[i] = new Enemy(game);
			}
		}
		
		public void SortEnemies()
		{
			int count = 0;
			for (int i = 0; i < EnemyManager.MAX_ENEMIES; i++)
			{
				if (enemy[i].alive)
				{
					sorter[count] = i;
					count++;
				}
			}
			// CreateEnemy raises num_enemies without adding to sorter, so sorter matches
			// num_enemies only right after this runs.
			num_enemies = count;
		}
		
		public void DestroyAll()
		{
			for (int i = 0; i < EnemyManager.MAX_ENEMIES; i++)
			{
				enemy[i].alive = false;
			}
			// Only clears alive flags. It does not call Destroy as DestroyAllExplode and KillAll
			// do.
			num_enemies = 0;
			next_enemy = 0;
		}
		
		public void DestroyAllExplode()
		{
			for (int i = 0; i < EnemyManager.MAX_ENEMIES; i++)
			{
				if (enemy[i].alive)
				{
					enemy[i].Destroy(false, true);
				}
			}
			num_enemies = 0;
			next_enemy = 0;
		}
		
		public void DestroyRange(float x1, float x2)
		{
			for (int i = 0; i < EnemyManager.MAX_ENEMIES; i++)
			{
				// Both bounds are exclusive, and y is not checked.
				if (enemy[i].alive && enemy[i].position.x > x1 && enemy[i].position.x < x2)
				{
					enemy[i].Destroy(false, true);
				}
			}
		}
		
		public int CreateEnemy(Vector2 p, float rot, EnemyType et)
		{
			// Non-bomb spawns stop at game.d_max_non_bombs, while bombs continue until MAX_ENEMIES
			// - 1. With a cap of 200 and 250 alive, a bomb is created and any other type returns
			// -1.
			if (num_enemies >= game.d_max_non_bombs && (et != EnemyType.BOMB || num_enemies >= EnemyManager.MAX_ENEMIES - 1))
			{
				return -1;
			}
			enemy[next_enemy].Create(p, next_enemy, rot, et);
			num_enemies++;
			int result = next_enemy;
			FindNextEnemy();
			return result;
		}
		
		public int ChildrenCount(int owner)
		{
			int count = 0;
			for (int i = 0; i < EnemyManager.MAX_ENEMIES; i++)
			{
				if (enemy[i].alive && enemy[i].owner == owner)
				{
					count++;
				}
			}
			return count;
		}
		
		public void FindNextEnemy()
		{
			if (num_enemies < EnemyManager.MAX_ENEMIES)
			{
				for (int i = 0; i < EnemyManager.MAX_ENEMIES; i++)
				{
					if (!enemy[i].alive)
					{
						next_enemy = i;
						return;
					}
				}
			}
			else
			{
				next_enemy = -1;
			}
		}
		
		public void KillAll()
		{
			for (int i = 0; i < EnemyManager.MAX_ENEMIES; i++)
			{
				if (enemy[i].alive)
				{
					// Unlike the two DestroyAll methods, this leaves num_enemies and next_enemy
					// untouched.
					enemy[i].Destroy(false, false);
				}
			}
		}
		
		public void Update()
		{
			for (int i = 0; i < EnemyManager.MAX_ENEMIES; i++)
			{
				if (enemy[i].alive)
				{
					enemy[i].Update();
					enemy[i].PushEnemies();
					if (enemy[i].CollideWithBorders())
					{
						enemy[i].CollideReaction();
					}
				}
			}
			// Cleared at the end of every Update.
			exp_count = 0;
		}
		
		public Vector2 FindClosestEnemyVecRange(Vector2 pos, float range)
		{
			Vector2 result = Vector2.zero;
			Vector2 offset = Vector2.zero;
			// 1E+08 serves as the not-found value, so an enemy whose squared distance is 1E+08 or
			// more is never chosen.
			float closest_sq = 1E+08f;
			for (int i = 0; i < num_enemies; i++)
			{
				offset = enemy[sorter[i]].position - pos;
				// The per-axis box test skips far enemies cheaply, and the final range check trims
				// the box corners. With range 50 and offset (30,40), the squared distance is 2500,
				// equal to 50*50, so (0.6,0.8) is returned.
				if (Mathf.Abs(offset.x) < range && Mathf.Abs(offset.y) < range)
				{
					float dist_sq = offset.sqrMagnitude;
					if (dist_sq < closest_sq)
					{
						closest_sq = dist_sq;
						result = offset;
					}
				}
			}
			if (closest_sq <= range * range)
			{
				result.Normalize();
			}
			else
			{
				result = Vector2.zero;
			}
			return result;
		}
		
		public Vector2 FindClosestEnemyVec(Vector2 pos)
		{
			Vector2 result = Vector2.zero;
			Vector2 offset = Vector2.zero;
			float closest_sq = 1E+08f;
			for (int i = 0; i < num_enemies; i++)
			{
				offset = enemy[sorter[i]].position - pos;
				float dist_sq = offset.sqrMagnitude;
				if (dist_sq < closest_sq)
				{
					closest_sq = dist_sq;
					result = offset;
				}
			}
			// Just below the not-found value, so zero is returned when nothing was found,
			// including when num_enemies is 0.
			if (closest_sq <= 9.999999E+07f)
			{
				result.Normalize();
			}
			else
			{
				result = Vector2.zero;
			}
			return result;
		}
		
		public Vector2 FindClosestEnemyVecVulnerable(Vector2 pos, float range)
		{
			float closest_sq = 1E+08f;
			float dist_sq;
			Vector2 result = Vector2.zero;
			Vector2 offset = Vector2.zero;
			for (int i = 0; i < num_enemies; i++)
			{
				offset = enemy[sorter[i]].position - pos;
				dist_sq = offset.sqrMagnitude;
				if (dist_sq < closest_sq)
				{
					closest_sq = dist_sq;
					result = offset;
				}
			}
			// Returns the raw offset, not normalized, and applies no check beyond distance.
			if (closest_sq <= range * range)
			{
				return result;
			}
			return Vector2.zero;
		}
		
		public bool CanSpawnMore()
		{
			// Leaves three slots of headroom below MAX_ENEMIES.
			return num_enemies < EnemyManager.MAX_ENEMIES - 3;
		}
	}
}
