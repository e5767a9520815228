/*
 * Turns the levels table into the game's difficulty settings and spawns enemies from them every
 * frame. SpawnLevel picks the row for the current wave or challenge, copies its fixed counts and
 * both ends of each scaled setting into RGame's d_* fields, sizes the arena and camera, zeroes the
 * spawn timers and then calls ScaleChallenge, which sets the d_* values that Update reads. Update
 * advances five timers by rate times frame time and spawns a type each time its timer passes 1,
 * faster while the accelerator is raised. SetNextLevelSize records both ends of an arena
 * transition.
 */
using UnityEngine;

namespace Ralvelia
{
	// Makes the waves, countdowns and survivals differ: the d_* settings, the arena and the enemies spawned.
	public class SpawnManager
	{
		/// <summary>
		/// SpawnLevel multiplies every move and player-acceleration value by this in practice,
		/// leaving spawn rates alone: a swarm move of 0.7 becomes 0.525.
		/// </summary>
		public const float PRACTICE_SPEED = 0.75f;		// "Chilled"
		/// <summary>
		/// Caps the accelerator, so a timer advances at most 3 times its normal pace.
		/// </summary>
		public const float MAX_ACCELERATOR = 2f;
		/// <summary>
		/// Subtracted per second of frame time: a full accelerator of 2 runs down to 0 in 10
		/// seconds.
		/// </summary>
		public const float ACCELERATOR_DECAY = 0.2f;	// a second

		// a level's row: the fixed settings, then each scaled setting's value at c_speed 0 and at c_speed 1
		public const int WIDTH = 0, HEIGHT = 1, CORNER = 2, CAMERA = 3, KILL_GOAL = 4, SWARM_MIN = 5, SWARM_MAX = 6, SHELL_SPAWNS = 7, MAX_NON_BOMBS = 8;
		/// <summary>
		/// Each scaled index names the value at c_speed 0, and the index after it the value at
		/// c_speed 1; PLAYER_ACC + 1 is 28, so every row needs 29 entries. Rows 0..7 are waves
		/// 1..8, rows 8..12 Countdown and rows 13..17 Survival.
		/// </summary>
		public const int SPAWN_SWARM = 9, SPAWN_BOMB = 11, SPAWN_HUNTER = 13, SPAWN_SHELL = 15, SPAWN_BLACKHOLE = 17;
		public const int SWARM_MOVE = 19, HUNTER_MOVE = 21, SHELL_MOVE = 23, PLAYER_MOVE = 25, PLAYER_ACC = 27;

		// spawn rates are a second; moves scale the enemies' speeds, the player's is pixels a frame
		public static float[][] levels = new float[][]
		{
			//          width  height corner camera goal  swarm  shells max  swarm      bomb       hunter     shell      blackhole  swarm mv   hunter mv  shell mv   player mv  player acc
			// Waves 1-8
			new float[] { 1500, 1100, 150, 0.75f, 150, 3, 5, 0, 120, 0.6f, 0.6f, 0.45f, 0.45f, 0, 0, 0, 0, 0, 0, 0.7f, 0.7f, 0.8f, 0.8f, 0.8f, 0.8f, 8, 8, 0.12f, 0.12f },
			new float[] { 1800, 1300, 175, 0.7f, 250, 4, 6, 0, 140, 0.8f, 0.8f, 0.5f, 0.5f, 0, 0, 0, 0, 0, 0, 0.8f, 0.8f, 0.8f, 0.8f, 0.8f, 0.8f, 8, 8, 0.12f, 0.12f },
			new float[] { 2100, 1500, 200, 0.66f, 300, 4, 6, 0, 150, 0.8f, 0.8f, 0.5f, 0.5f, 0.25f, 0.25f, 0, 0, 0, 0, 0.85f, 0.85f, 0.9f, 0.9f, 0.8f, 0.8f, 8.5f, 8.5f, 0.12f, 0.12f },
			new float[] { 2400, 1700, 200, 0.62f, 400, 4, 7, 5, 170, 0.8f, 0.8f, 0.55f, 0.55f, 0.25f, 0.25f, 0.2f, 0.2f, 0, 0, 0.9f, 0.9f, 0.9f, 0.9f, 0.9f, 0.9f, 8.5f, 8.5f, 0.12f, 0.12f },
			new float[] { 2700, 1950, 225, 0.58f, 600, 5, 8, 5, 180, 1.0f, 1.0f, 0.6f, 0.6f, 0.25f, 0.25f, 0.15f, 0.15f, 0, 0, 1.3f, 1.3f, 1, 1, 1, 1, 9, 9, 0.13f, 0.13f },
			new float[] { 3000, 2250, 250, 0.55f, 750, 5, 8, 6, 200, 1.0f, 1.0f, 0.6f, 0.6f, 0.25f, 0.25f, 0.2f, 0.2f, 0.04f, 0.04f, 1.1f, 1.1f, 1, 1, 1, 1, 9, 9, 0.13f, 0.13f },
			new float[] { 3500, 2600, 275, 0.52f, 1000, 6, 9, 6, 220, 1.1f, 1.1f, 0.65f, 0.65f, 0.35f, 0.35f, 0.3f, 0.3f, 0, 0, 1.15f, 1.15f, 1.05f, 1.05f, 1.05f, 1.05f, 9, 9, 0.13f, 0.13f },
			new float[] { RGame.ARENA_MAX_WIDTH, RGame.ARENA_MAX_HEIGHT, 300, 0.48f, 2000, 6, 10, 7, 250, 1.3f, 1.3f, 0.75f, 0.75f, 0.35f, 0.35f, 0.3f, 0.3f, 0.05f, 0.05f, 1.2f, 1.2f, 1.1f, 1.1f, 1.1f, 1.1f, 9.5f, 9.5f, 0.14f, 0.14f },
			// Countdown: Blizzard, Overload, Patience, Escalation, Proximity
			new float[] { RGame.ARENA_MAX_WIDTH, RGame.ARENA_MAX_HEIGHT, 300, 0.48f, 0, 5, 8, 0, 240, 0.8f, 2.0f, 0.5f, 0.9f, 0, 0, 0, 0, 0, 0, 1.4f, 2.0f, 1, 1, 1, 1, 9, 10, 0.14f, 0.16f },
			new float[] { 3000, 2250, 250, 0.55f, 0, 4, 7, 5, 220, 0.7f, 1.4f, 1.0f, 1.8f, 0.25f, 0.5f, 0.15f, 0.3f, 0.03f, 0.06f, 1, 1.3f, 1, 1.3f, 1, 1.3f, 9, 9.5f, 0.13f, 0.14f },
			new float[] { 2400, 1700, 200, 0.62f, 0, 3, 6, 0, 180, 0.6f, 1.2f, 0.35f, 0.6f, 0.3f, 0.7f, 0, 0, 0, 0, 0.7f, 1, 0.8f, 1.1f, 1, 1, 8, 8.5f, 0.12f, 0.13f },
			new float[] { 3000, 2250, 250, 0.55f, 0, 3, 5, 6, 200, 0.4f, 0.9f, 0.5f, 0.8f, 0, 0, 0.35f, 0.8f, 0, 0, 0.6f, 2.0f, 1, 1, 0.6f, 2.0f, 8, 10, 0.12f, 0.16f },
			new float[] { 1600, 1200, 150, 0.74f, 0, 6, 10, 0, 200, 1.2f, 2.4f, 0.5f, 0.9f, 0, 0, 0, 0, 0.04f, 0.08f, 0.9f, 1.3f, 1, 1, 1, 1, 8.5f, 9, 0.13f, 0.14f },
			// Survival: Hordes, Shellshocked, Velocity, Hesitation, Corridor
			new float[] { 3500, 2600, 275, 0.52f, 0, 10, 16, 5, 250, 0.5f, 1.2f, 0.5f, 0.9f, 0.15f, 0.35f, 0.1f, 0.25f, 0, 0, 1, 1.4f, 1, 1.4f, 1, 1.4f, 9, 10, 0.13f, 0.15f },
			new float[] { 2000, 2000, 200, 0.6f, 0, 4, 6, 6, 200, 0.3f, 0.6f, 0.5f, 0.9f, 0, 0, 0.5f, 1.1f, 0, 0, 1, 1.3f, 1, 1, 0.9f, 1.4f, 9, 10, 0.13f, 0.15f },
			new float[] { RGame.ARENA_MAX_WIDTH, RGame.ARENA_MAX_HEIGHT, 300, 0.48f, 0, 5, 8, 0, 240, 0.8f, 1.8f, 0.5f, 0.9f, 0, 0, 0, 0, 0.04f, 0.08f, 1.6f, 2.4f, 1, 1, 1, 1, 9.5f, 10.5f, 0.14f, 0.16f },
			new float[] { 2600, 1900, 225, 0.6f, 0, 4, 6, 0, 180, 0.7f, 1.5f, 0.15f, 0.25f, 0.3f, 0.7f, 0, 0, 0, 0, 0.5f, 0.8f, 0.6f, 0.9f, 1, 1, 8, 8.5f, 0.12f, 0.13f },
			new float[] { RGame.ARENA_MAX_WIDTH, 900, 150, 0.6f, 0, 4, 6, 5, 200, 0.5f, 1.0f, 0.5f, 0.8f, 0.2f, 0.5f, 0.2f, 0.45f, 0, 0, 1, 1.4f, 1, 1.4f, 1, 1.4f, 9, 10, 0.13f, 0.15f },
		};

		/// <summary>
		/// Each timer collects rate times frame time and fires a spawn through Due when it reaches
		/// 1; SpawnLevel zeroes all of them.
		/// </summary>
		public float timer_swarm;
		public float timer_bomb;
		public float timer_hunter;
		public float timer_shell;
		public float timer_blackhole;
		/// <summary>
		/// Extra pace for all five timers, from 0 to MAX_ACCELERATOR, falling each played frame.
		/// </summary>
		public float accelerator;

		public RGame game;

		public SpawnManager(RGame g)
		{
			game = g;
			// One slot, index 0, which SpawnSwarm reads through AlternatingBool(0).
			game.alternating = new bool[1];
		}

		// Waves by wave_num, Countdown by challenge 0..4, Survival by challenge 5..9
		public float[] CurrentLevel()
		{
			// A negative challenge means waves, so wave_num must be 1..8: wave 1 reads row 0;
			// challenge 3 reads row 11, challenge 5 row 13.
			return levels[game.challenge < 0 ? game.wave_num - 1 : 8 + game.challenge];
		}

		// up to n players back in the arena, at its centre offset by (x, y)
		public void PlayerStart(float x, float y, int n)
		{
			// All players spawn on the same point; an n of 0 or less spawns none.
			int count = Mathf.Min(n, Mathf.Min(game.player_manager.num_players, PlayerManager.MAX_PLAYERS));
			for (int i = 0; i < count; i++)
			{
				game.player_manager.player[i].Spawn(RGame.ARENA_CENTER + new Vector2(x, y));
			}
		}

		public void SpawnLevel()
		{
			float[] l = CurrentLevel();
			float slow = game.practice ? PRACTICE_SPEED : 1f;

			// The casts drop any fraction of these table values.
			game.d_kill_goal = (int)l[KILL_GOAL];
			game.d_swarm_min_spawn = (int)l[SWARM_MIN];
			game.d_swarm_max_spawn = (int)l[SWARM_MAX];
			game.d_shell_spawns = (int)l[SHELL_SPAWNS];
			game.d_max_non_bombs = (int)l[MAX_NON_BOMBS];
			game.d_boost = 1f;

			// The raw ends are kept so that ScaleChallenge can be run again with a new c without
			// rereading the row; the moves get the practice factor here, so both ends of their
			// range carry it.
			game.d_spawn_swarm_min = l[SPAWN_SWARM];
			game.d_spawn_swarm_max = l[SPAWN_SWARM + 1];
			game.d_spawn_bomb_min = l[SPAWN_BOMB];
			game.d_spawn_bomb_max = l[SPAWN_BOMB + 1];
			game.d_spawn_hunter_min = l[SPAWN_HUNTER];
			game.d_spawn_hunter_max = l[SPAWN_HUNTER + 1];
			game.d_spawn_shell_min = l[SPAWN_SHELL];
			game.d_spawn_shell_max = l[SPAWN_SHELL + 1];
			game.d_spawn_blackhole_min = l[SPAWN_BLACKHOLE];
			game.d_spawn_blackhole_max = l[SPAWN_BLACKHOLE + 1];
			game.d_swarm_move_min = l[SWARM_MOVE] * slow;
			game.d_swarm_move_max = l[SWARM_MOVE + 1] * slow;
			game.d_hunter_move_min = l[HUNTER_MOVE] * slow;
			game.d_hunter_move_max = l[HUNTER_MOVE + 1] * slow;
			game.d_shell_move_min = l[SHELL_MOVE] * slow;
			game.d_shell_move_max = l[SHELL_MOVE + 1] * slow;
			game.d_player_move_min = l[PLAYER_MOVE] * slow;
			game.d_player_move_max = l[PLAYER_MOVE + 1] * slow;
			game.d_player_acc_min = l[PLAYER_ACC] * slow;
			game.d_player_acc_max = l[PLAYER_ACC + 1] * slow;

			// The arena and camera take the row's size at once, with no transition.
			SetLevelParameters(l[WIDTH], l[HEIGHT], l[CORNER], l[CAMERA]);

			// With every timer at 0 the first spawn of a type waits a full period: a swarm rate of
			// 0.6 a second takes about 1.67 seconds with no accelerator.
			timer_swarm = timer_bomb = timer_hunter = timer_shell = timer_blackhole = 0f;
			accelerator = 0f;

			// Waves stay at c_speed 0, the rows' first values; Countdown starts its c_timer at
			// CHALLENGE_TIME and c_speed 0, Survival its c_timer at 0 and c_speed at -0.2, below
			// the first value of every range.
			game.c_speed = 0f;
			if (game.challenge > -1)
			{
				game.c_timer = game.survival ? 0f : RGame.CHALLENGE_TIME;
				game.c_speed = game.survival ? -0.2f : 0f;
			}
			// Has to follow the copies above, since it reads only the stored ends; this is what
			// sets the d_spawn_* rates Update uses.
			ScaleChallenge(game.c_speed);
		}

		// each scaled setting from its *_min (c 0) to its *_max (c 1), and on past them
		public void ScaleChallenge(float c)
		{
			// Reads only the *_min and *_max fields, so calling it again with a new c replaces the
			// previous results and never compounds them.
			game.d_spawn_swarm = game.WeightedAverage(game.d_spawn_swarm_min, game.d_spawn_swarm_max, c);
			game.d_spawn_bomb = game.WeightedAverage(game.d_spawn_bomb_min, game.d_spawn_bomb_max, c);
			game.d_spawn_hunter = game.WeightedAverage(game.d_spawn_hunter_min, game.d_spawn_hunter_max, c);
			game.d_spawn_shell = game.WeightedAverage(game.d_spawn_shell_min, game.d_spawn_shell_max, c);
			game.d_spawn_blackhole = game.WeightedAverage(game.d_spawn_blackhole_min, game.d_spawn_blackhole_max, c);
			game.d_swarm_move = game.WeightedAverage(game.d_swarm_move_min, game.d_swarm_move_max, c);
			game.d_hunter_move = game.WeightedAverage(game.d_hunter_move_min, game.d_hunter_move_max, c);
			game.d_shell_move = game.WeightedAverage(game.d_shell_move_min, game.d_shell_move_max, c);
			game.d_player_move = game.WeightedAverage(game.d_player_move_min, game.d_player_move_max, c);
			game.d_player_acc = game.WeightedAverage(game.d_player_acc_min, game.d_player_acc_max, c);
		}

		public void IncreaseSpawnAccelerator(float a)
		{
			// Adds are capped, not dropped: 1.5 plus 1 gives 2.
			accelerator = Mathf.Min(MAX_ACCELERATOR, accelerator + a);
		}

		// spawns only while the game is played, each type on its own timer
		public void Update()
		{
			// Any other sub_state leaves the timers and the accelerator as they are, so they hold
			// still until play resumes.
			if (game.sub_state != 4)
				return;
			// An accelerator of 1 doubles how far every timer moves this frame; the decay below
			// comes after t, so this frame uses the value before it falls.
			float t = RGame.FRAMETIME * (1f + accelerator);
			accelerator = Mathf.Max(0f, accelerator - RGame.FRAMETIME * ACCELERATOR_DECAY);

			// The swarm gets no CanSpawnMore check here, as SpawnSwarm checks before each member;
			// for the others Due runs first, so a full pool still spends the timer's 1 and that
			// spawn is skipped, not delayed.
			if (Due(ref timer_swarm, t * game.d_spawn_swarm))
				SpawnSwarm();
			if (Due(ref timer_bomb, t * game.d_spawn_bomb) && game.enemy_manager.CanSpawnMore())
				game.enemy_manager.CreateEnemy(game.RandomArenaPosition(100f, 450f), Random.Range(0f, RGame.DEGREES_360), EnemyType.BOMB);
			if (Due(ref timer_hunter, t * game.d_spawn_hunter) && game.enemy_manager.CanSpawnMore())
				game.enemy_manager.CreateEnemy(game.GetGoodRandomPosition(100f, 100f, 600f), Random.Range(0f, RGame.DEGREES_360), EnemyType.HUNTER);
			if (Due(ref timer_shell, t * game.d_spawn_shell) && game.enemy_manager.CanSpawnMore())
				game.enemy_manager.CreateEnemy(game.RandomCorner(500f), Random.Range(0f, RGame.DEGREES_360), EnemyType.SHELL);
			// A blackhole appears only while none is current, its timer spent either way.
			if (Due(ref timer_blackhole, t * game.d_spawn_blackhole) && game.item_manager.CurrentPowerups(ItemType.BLACKHOLE) == 0)
				game.item_manager.CreateItem(game.RandomArenaPositionCenterBiased(300f, 700f, 0.5f), ItemType.BLACKHOLE);
		}

		/// <summary>
		/// Fires at most once a call and keeps the remainder: timer 0.9 plus 0.25 gives 1.15,
		/// returns true and leaves 0.15; a rate of 0 never fires.
		/// </summary>
		public bool Due(ref float timer, float add)
		{
			timer += add;
			if (timer < 1f)
				return false;
			timer -= 1f;
			return true;
		}

		// a group of snowballs, by turns at a corner and in the arena
		public void SpawnSwarm()
		{
			// One centre for the whole group; each member is placed 0 to 60 from it and passed
			// through CapToArena with 30.
			Vector2 pos = game.AlternatingBool(0) ? game.RandomCorner(600f) : game.RandomArenaPositionCenterBiased(100f, 500f, 0.3f);
			// The int Range excludes its max, hence the + 1: min 3 and max 5 give 3, 4 or 5
			// enemies.
			int n = Random.Range(game.d_swarm_min_spawn, game.d_swarm_max_spawn + 1);
			// Stops early when the pool can take no more or CreateEnemy returns a negative index.
			for (int i = 0; i < n && game.enemy_manager.CanSpawnMore(); i++)
			{
				if (game.enemy_manager.CreateEnemy(game.CapToArena(pos + game.RandomVectorRange(0f, 60f), 30f), Random.Range(0f, RGame.DEGREES_360), EnemyType.SWARM) < 0)
					break;
			}
		}

		// the transition's ends: prev_* from now, next_* the level's (the next wave's; at the finish still the current one's)
		public void SetNextLevelSize()
		{
			// prev_* are read from the live arena fields and camera scale, so this must run before
			// SetLevelParameters changes them, and after wave_num or challenge has moved on if
			// next_* are to be the next level's.
			game.prev_arena_width = game.arena_width;
			game.prev_arena_height = game.arena_height;
			game.prev_arena_corner = game.arena_corner;
			game.prev_camera_scale = game.camera.scale;
			float[] l = CurrentLevel();
			game.next_arena_width = l[WIDTH];
			game.next_arena_height = l[HEIGHT];
			game.next_arena_corner = l[CORNER];
			game.next_camera_scale = l[CAMERA];
		}

		/// <summary>
		/// The arena is centred on ARENA_CENTER: a width of 1500 puts its left edge 750 left of the
		/// centre and its right edge 750 right of it; top is the smaller y since y runs down. The
		/// camera's default_scale and world bounds follow, so the camera keeps to the new arena.
		/// </summary>
		public void SetLevelParameters(float width, float height, float corner, float camera_scale)
		{
			game.arena_width = width;
			game.arena_height = height;
			game.arena_corner = corner;
			game.arena_left = RGame.ARENA_CENTER.x - width * 0.5f;
			game.arena_right = RGame.ARENA_CENTER.x + width * 0.5f;
			game.arena_top = RGame.ARENA_CENTER.y - height * 0.5f;
			game.arena_bottom = RGame.ARENA_CENTER.y + height * 0.5f;
			game.camera.scale = camera_scale;
			game.camera.default_scale = camera_scale;
			game.camera.world_topleft = new Vector2(game.arena_left, game.arena_top);
			game.camera.world_bottomright = new Vector2(game.arena_right, game.arena_bottom);
		}
	}
}
