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
			int num = 0;
			for (int i = 0; i < EnemyManager.MAX_ENEMIES; i++)
			{
				if (enemy[i].alive)
				{
					sorter[num] = i;
					num++;
				}
			}
			num_enemies = num;
		}
		
		public void DestroyAll()
		{
			for (int i = 0; i < EnemyManager.MAX_ENEMIES; i++)
			{
				enemy[i].alive = false;
			}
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
				if (enemy[i].alive && enemy[i].position.x > x1 && enemy[i].position.x < x2)
				{
					enemy[i].Destroy(false, true);
				}
			}
		}
		
		public int CreateEnemy(Vector2 p, float rot, EnemyType et)
		{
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
			int num = 0;
			for (int i = 0; i < EnemyManager.MAX_ENEMIES; i++)
			{
				if (enemy[i].alive && enemy[i].owner == owner)
				{
					num++;
				}
			}
			return num;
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
			exp_count = 0;
		}
		
		public Vector2 FindClosestEnemyVecRange(Vector2 pos, float range)
		{
			Vector2 result = Vector2.zero;
			Vector2 zero = Vector2.zero;
			float num = 1E+08f;
			for (int i = 0; i < num_enemies; i++)
			{
				zero = enemy[sorter[i]].position - pos;
				if (Mathf.Abs(zero.x) < range && Mathf.Abs(zero.y) < range)
				{
					float sqrMagnitude = zero.sqrMagnitude;
					if (sqrMagnitude < num)
					{
						num = sqrMagnitude;
						result = zero;
					}
				}
			}
			if (num <= range * range)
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
			Vector2 zero = Vector2.zero;
			float num = 1E+08f;
			for (int i = 0; i < num_enemies; i++)
			{
				zero = enemy[sorter[i]].position - pos;
				float sqrMagnitude = zero.sqrMagnitude;
				if (sqrMagnitude < num)
				{
					num = sqrMagnitude;
					result = zero;
				}
			}
			if (num <= 9.999999E+07f)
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
			float num = 1E+08f;
			float sqrMagnitude;
			Vector2 result = Vector2.zero;
			Vector2 b = Vector2.zero;
			for (int i = 0; i < num_enemies; i++)
			{
				b = enemy[sorter[i]].position - pos;
				sqrMagnitude = b.sqrMagnitude;
				if (sqrMagnitude < num)
				{
					num = sqrMagnitude;
					result = b;
				}
			}
			if (num <= range * range)
			{
				return result;
			}
			return Vector2.zero;
		}
		
		public bool CanSpawnMore()
		{
			return num_enemies < EnemyManager.MAX_ENEMIES - 3;
		}
	}
}
