/*
 * Holds the player and its manager. PlayerManager creates all MAX_PLAYERS players up front and
 * updates only the alive ones each frame. Each Player steers by easing its movement toward a
 * target built from game.aim_pos, runs its meltdown meter, and stays inside the arena through
 * EntityBase. Meltdown writes game.slowdown every update. ApplyDamage and Destroy clear meltdown
 * and slowdown as the player dies. StartFire turns a nova into destroyed enemies, combo, score and
 * effects.
 */
using UnityEngine;

namespace Ralvelia
{
	public class PlayerManager
	{
		public static int MAX_PLAYERS = 1;

		public Player[] player;
		public int num_players = 1;

		public RGame game;

		public PlayerManager(RGame g)
		{
			game = g;
			player = new Player[MAX_PLAYERS];
			for (int i = 0; i < MAX_PLAYERS; i++)
			{
				player[i] = new Player(game, i);
			}
		}

		public void Update()
		{
			for (int i = 0; i < MAX_PLAYERS; i++)
			{
				if (player[i].alive)
				{
					player[i].Update();
				}
			}
		}

		// true once no player is alive
		public bool Killed()
		{
			// Only the first num_players are checked; with none of them alive the result is true.
			for (int i = 0; i < num_players; i++)
			{
				if (player[i].alive)
				{
					return false;
				}
			}
			return true;
		}

		// the centre of the alive players, else of player 0
		public Vector2 GetCenter()
		{
			Vector2 sum = Vector2.zero;
			int count = 0;
			for (int i = 0; i < num_players; i++)
			{
				if (player[i].alive)
				{
					sum += player[i].position;
					count++;
				}
			}
			// With no one alive the centre falls back to player 0's position, so callers always
			// get a point.
			return count > 0 ? sum / count : player[0].position;
		}

		public void DestroyAll()
		{
			for (int i = 0; i < MAX_PLAYERS; i++)
			{
				player[i].alive = false;
			}
			game.slowdown = false;
		}
	}

	public class Player : EntityBase
	{
		public const float MELTDOWN_DRAIN = 0.4f;	// meter per second of game time

		public float boost_meter;
		public bool meltdown;

		public Player(RGame g, int n)
		{
			game = g;
			entity_num = n;
			entity_type = EntityType.PLAYER;
			size = 20f;
			// Starts at the arena centre, not alive, until Spawn sets a real position, a full
			// meter and alive.
			position = RGame.ARENA_CENTER;
		}

		public void Spawn(Vector2 pos)
		{
			position = pos;
			movement = Vector2.zero;
			speed = 0f;
			rotation = 0f;
			boost_meter = 1f;
			meltdown = false;
			alive = true;
		}

		public void Update()
		{
			UpdateMeltdown();

			// steering: nothing inside aim_dead, full speed at aim_full
			Vector2 wanted = Vector2.zero;
			float aim = game.aim_pos.magnitude;
			if (aim > game.aim_dead)
			{
				// Worked: with aim_dead 10, aim_full 60 and aim 35, amount is 0.5, so wanted
				// points along aim_pos at half of d_player_move; from 60 on it stays at full
				// speed.
				float amount = Mathf.Min(1f, (aim - game.aim_dead) / (game.aim_full - game.aim_dead));
				wanted = game.aim_pos * (amount * game.d_player_move / aim);
			}
			// Movement eases toward wanted by d_player_acc a frame, capped at 1 so it never
			// overshoots.
			movement += (wanted - movement) * Mathf.Min(1f, game.d_player_acc * RGame.FRAMETIME_RATIO);
			speed = movement.magnitude;
			// Below 0.1 the rotation keeps its last value, so the facing holds while the player is
			// nearly still.
			if (speed > 0.1f)
				rotation = game.VectorToAngle(movement) + RGame.DEGREES_180;
			UpdateMotionSimple();
			CollideWithBorders();
		}

		// two touches or the right button, while the meter lasts
		public void UpdateMeltdown()
		{
			bool wanted = Input.touchCount >= 2 || game.input.PushingTurbo();
			if (wanted && boost_meter > 0f)
			{
				if (!meltdown)
					game.audio.PlayCuePos((int)SoundEffect.player_boost, position);
				meltdown = true;
				// At 0.4 a second, a full meter lasts 2.5 seconds of game time; the meter stops at
				// 0.
				boost_meter = Mathf.Max(0f, boost_meter - MELTDOWN_DRAIN * RGame.FRAMETIME);
				game.used_meltdown_time += RGame.FRAMETIME;
			}
			else
			{
				// Asking for meltdown with an empty meter during sub_state 4 pauses the game and
				// shows the second how-to-play page. Clearing tutorial_meltdown keeps this from
				// happening twice.
				if (wanted && game.tutorial_meltdown && game.sub_state == 4)
				{
					game.tutorial_meltdown = false;
					game.show_tutorial = true;
					game.paused = true;
					game.pause_timer = 0f;
					game.how_to_play_stage = 1;
					game.ui_manager[2].CreateUIElement(RGame.SCREEN_CENTER, 8000, UIElementType.HOW_TO_PLAY2);
				}
				meltdown = false;
			}
			game.slowdown = meltdown;
		}

		public void AddBoost(float b)
		{
			boost_meter = Mathf.Min(1f, boost_meter + b);
			game.boost_up = 1f;
		}

		// an enemy or a blackhole reached the player
		public void ApplyDamage(Vector2 pos, Vector2 dir, bool strong)
		{
			// Death is immediate, whatever pos, dir and strong hold; the effects play at the
			// player's own position.
			Destroy();
			game.audio.PlayCuePos((int)SoundEffect.player_death, position);
			game.camera.PlayShake(CameraShakeType.PLAYER_HIT, 1f, false);
			game.ScreenFlash(0.5f);
			game.particle_manager[(int)ParticleType.HOT_STREAK].CreateSimpleExplosionOffset(position, 60, game.C_orange5, game.C_yellow5, 2f, 5f, 0.07f, 0.09f, -0.0012f, -0.0010f, 0.3f, 0.4f, 0.9f, 10f);
			game.particle_manager[(int)ParticleType.BG_CIRCLE].CreateSimpleExplosion(position, 1, game.C_orange4, game.C_yellow5, 0.5f, 0.02f, 0.03f, 0.8f, 1f, 1f);
		}

		// leaves the game without a death
		public void Destroy()
		{
			alive = false;
			meltdown = false;
			game.slowdown = false;
		}

		// the nova: destroys the enemies around it as a combo
		public void StartFire(Vector2 pos)
		{
			int rec = game.CreateExplosionNoGradient(pos, 450f, 800f, 6f, true, 1);
			game.StunNearbyEnemies(pos, 900f, 10f);
			game.AddCombo(rec);
			if (game.survival)
				game.AddScoreSilent(rec * 500);
			else
				game.AddScore(500 + rec * (rec + 1) / 2 * 100);
			// The combo meter shows rec at the nova's position; total and tex_index must be set
			// before PostInitialize.
			int i = game.ui_manager[0].CreateUIElement(pos, 4000, UIElementType.COMBO_METER2, rec.ToString());
			game.ui_manager[0].ui_element[i].total = rec;
			game.ui_manager[0].ui_element[i].tex_index = 1;
			game.ui_manager[0].ui_element[i].PostInitialize();
			game.camera.PlayShake(CameraShakeType.BIG_EXPLOSION, 1f, true);
			game.orange_flash = 1f;
			game.particle_manager[(int)ParticleType.RING].CreateSimpleExplosion(pos, 1, game.C_orange5, game.C_yellow6, 0.5f, 0.05f, 0.06f, 1f, 1.2f, 1f);
			game.particle_manager[(int)ParticleType.HOT_STREAK].CreateSimpleExplosionOffset(pos, game.extra_particles ? 120 : 80, game.C_orange5, game.C_yellow5, 5f, 9f, 0.07f, 0.09f, -0.0012f, -0.0010f, 0.3f, 0.4f, 0.9f, 30f);
		}
	}
}
