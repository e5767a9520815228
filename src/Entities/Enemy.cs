/*
 * Defines one enemy of four kinds (swarm, shell, bomb, hunter) that Create sets up, Update
 * advances each frame and Destroy removes. Update fades the enemy in, then calls MaybeMove, which
 * picks a per-type mix of steering helpers that add motion, and ends by calling
 * UpdateMotionComplex. Most steering helpers refresh the cached target fields only when enemy_num
 * % 2 equals game.frame_counter_2, and otherwise reuse the last stored values. Damage, player
 * contact and the survival timeout all end in Destroy, which credits kills, drops items, spawns
 * children and plays effects by type.
 */
using UnityEngine;

namespace Ralvelia {
#pragma warning disable 0168, 0219, 0414

public class Enemy : EntityBase {

	/// <summary>
	/// Squared ignite radius, 200*200: a bomb lights its fuse once the closest player comes nearer
	/// than 200 units.
	/// </summary>
	public const float IGNITE_DIST_SQ = 40000;
	/// <summary>
	/// Radius within which a lit bomb's glow ramps up; it is also reused as the minimum offset when
	/// WarpToNewLocation falls back to placing the enemy near the player.
	/// </summary>
	public const float GLOW_DIST = 150;

	public int enemy_num;

	public int texture_index;
	public int texture_index2;
	public int texture_index3;
	public float alpha;
	public Color color;
	public Color color2;
	public Vector2 scale;
	public Vector2 scale2;
	public bool fade_in;
	public float pulse_offset;
	public float pulse_out;
	public bool spawn_effects;
	public Vector2 spawn_position;
	public float exp_modifier;
	public float death_timer;
	public bool dying;
	/// <summary>
	/// Contact radius kept squared so that it can be compared with sqrMagnitude without a square
	/// root.
	/// </summary>
	public float player_collide_size_sq;
	/// <summary>
	/// Full speed picked in Create; max_speed is scaled from it by alpha while the enemy fades in.
	/// </summary>
	public float real_max_speed;
	public int bomb_multiplier;

	public EnemyType type;
	public float timer;
	public float avoidance;
	public float hp;
	public bool large;
	public bool stationary;
	public bool border_collide;
	public bool boss;
	public float base_hp;
	public float recover;
	public float push;

	public int owner;
	public float randomizer;

	/// <summary>
	/// Fuse progress for a lit bomb: MaybeMove lowers it from 1 toward 0 at 2 per second, so it
	/// reaches 0 after half a second.
	/// </summary>
	public float detonate = 1;

	public float lifetime;

	// targeting variables
	public Vector2 target_dir;
	/// <summary>
	/// target_dir divided by max(1, distance): it is a unit vector except within 1 unit of the
	/// player, where it stays shorter.
	/// </summary>
	public Vector2 target_dir_normal;
	public float target_dist;
	public float target_dist_sq;
	public float target_rot;

	/// <summary>
	/// Fuse and trigger stage. 0 is idle; a shell with any value above 0 is destroyed on its next
	/// MaybeMove; a bomb steps from 1 toward 4 and explodes on reaching 4.
	/// </summary>
	public int ignite;
	public float bomb_glow;
	public float target_mod;
	public bool alternate = true;

	public Player target_player;

	// reset initial variables
	public Enemy (RGame g) {
		// The enemy stays inactive until Create is called.
		game = g;
		alive = false;
	}

	/// <summary>
	/// Resets every per-life field to a default, then overrides the defaults per type, so values
	/// left over from an earlier life do not carry into this one.
	/// </summary>
	public void Create (Vector2 p, int e_num, float rot, EnemyType t) {
		enemy_num = e_num;
		entity_num = enemy_num;
		entity_type = EntityType.ENEMY;
		spawn_position = p;
		position = p;
		// Registers the new position in the spatial cell grid; PushEnemies later scans that grid
		// for nearby enemies.
		AddToCell();
		alpha = 0;
		type = t;
		direction = Vector2.zero;
		movement = Vector2.zero;
		speed = 0;
		fade_in = true;
		rotation = rot;
		pulse_out = 0;
		scale.x = 0.3f;
		scale.y = 0.3f;
		large = false;
		stationary = false;
		border_collide = true;
		max_speed = 0;
		deceleration = 0.01f;
		avoidance = 0.025f;
		size = 27;
		player_collide_size_sq = 1369; // 37*37
		exp_modifier = 1f;
		recover = 0f;
		push = 1f;
		// A random phase so that enemies spawned together do not pulse in step.
		pulse_offset = Random.Range(0, 2*Mathf.PI);
		owner = -1;
		dying = false;
		boss = false;
		ignite = 0;
		alive = true;
		spawn_effects = true;
		switch (type) {
		case EnemyType.SWARM:
			texture_index = (int)AtlasIndex.ENEMY_SNOWBALL1;
			texture_index2 = (int)AtlasIndex.ENEMY_SNOWBALL1H;
			texture_index3 = (int)AtlasIndexN.ENEMY_SNOWBALL1N;
			scale.x = 1.0f * game.atlas_sprite_size[texture_index].x;
			scale.y = 1.0f * game.atlas_sprite_size[texture_index].x;
			scale2.x = 0.45f * game.atlas_sprite_size_n[texture_index3].x;
			scale2.y = 0.45f * game.atlas_sprite_size_n[texture_index3].x;
			size = 25;
			player_collide_size_sq = 1024; // 32*32
			max_speed = Random.Range(5f, 9f) * game.d_swarm_move;
			deceleration = 0.02f;
			avoidance = 0.2f;
			color = game.P_blue6;
			color2 = game.P_blue4s;
			hp = 30f;
			exp_modifier = 1f;
			rotation = Random.Range(0f, 2*Mathf.PI);
			spawn_effects = false;
			break;
		case EnemyType.SHELL:
			texture_index = (int)AtlasIndex.ENEMY_SHELL2;
			texture_index2 = (int)AtlasIndex.ENEMY_SHELL2H;
			texture_index3 = (int)AtlasIndexN.ENEMY_SHELL2N;
			scale.x = 0.95f * game.atlas_sprite_size[texture_index].x;
			scale.y = 0.95f * game.atlas_sprite_size[texture_index].x;
			scale2.x = 0.9f * game.atlas_sprite_size_n[texture_index3].x;
			scale2.y = 0.9f * game.atlas_sprite_size_n[texture_index3].x;
			size = 50;
			player_collide_size_sq = 2025; // 45*45
			max_speed = Random.Range(3, 4f) * game.d_shell_move;
			deceleration = 0.02f;
			avoidance = 0.1f;
			color = game.P_blue4;
			color2 = game.P_blue2;
			hp = 30f;
			exp_modifier = 1f;
			break;
		case EnemyType.BOMB:
			texture_index = (int)AtlasIndex.ENEMY_BURST1;
			texture_index2 = (int)AtlasIndex.ENEMY_BURST1H;
			texture_index3 = (int)AtlasIndexN.ENEMY_BURST1N;
			scale.x = 0.85f * game.atlas_sprite_size[texture_index].x;
			scale.y = 0.85f * game.atlas_sprite_size[texture_index].x;
			scale2.x = 0.75f * game.atlas_sprite_size_n[texture_index3].x;
			scale2.y = 0.75f * game.atlas_sprite_size_n[texture_index3].x;
			size = 35;
			player_collide_size_sq = 2025; // 45*45
			max_speed = Random.Range(2.5f, 4.5f);
			push = 0.5f;
			deceleration = 0.02f;
			avoidance = 0.1f;
			color = game.C_red4;
			color2 = game.C_red2;
			hp = 30f;
			exp_modifier = 1f;
			randomizer = Random.Range(0, 2*Mathf.PI);
			bomb_multiplier = 1;
			detonate = 1f;
			bomb_glow = 0;
			break;
		case EnemyType.HUNTER:
			texture_index = (int)AtlasIndex.ENEMY_ICECUBE1;
			texture_index2 = (int)AtlasIndex.ENEMY_ICECUBE1H;
			texture_index3 = (int)AtlasIndexN.ENEMY_ICECUBE1N;
			scale.x = 1.15f * game.atlas_sprite_size[texture_index].x;
			scale.y = 1.15f * game.atlas_sprite_size[texture_index].x;
			scale2.x = 0.55f * game.atlas_sprite_size_n[texture_index3].x;
			scale2.y = 0.55f * game.atlas_sprite_size_n[texture_index3].x;
			size = 30;
			player_collide_size_sq = 1024; // 32*32
			max_speed = Random.Range(4f, 5) * game.d_hunter_move;
			push = 0.25f;
			deceleration = 0.02f;
			avoidance = 0.05f;
			color = game.C_aqua5;
			color2 = game.C_aqua3s;
			hp = 30f;
			exp_modifier = 1f;
			rotation = Random.Range(0f, 2*Mathf.PI);
			randomizer = Random.Range(0f, 2*Mathf.PI);
			break;
		}

		// Seconds the enemy survives in survival mode before Update removes it without kill
		// credit.
		lifetime = 30;

		// max_speed starts at 0 through the fade-in; Update restores it from this copy as alpha
		// rises.
		real_max_speed = max_speed;

		// Swarms set spawn_effects to false above, so only shells, bombs and hunters get a spawn
		// burst.
		if (spawn_effects) {
			switch (type) {
				case EnemyType.SHELL:
					game.particle_manager[(int)ParticleType.BG_CIRCLE].CreateBGExplosion(position, game.P_blue4, game.P_blue5, 1f, 1.1f, 1.2f, 1.5f, 0.45f);
				break;
				case EnemyType.BOMB:
					game.particle_manager[(int)ParticleType.BG_CIRCLE].CreateBGExplosion(position, game.C_red4, game.C_red5, 0.9f, 1f, 1.2f, 1.5f, 0.45f);
				break;
				case EnemyType.HUNTER:
					game.particle_manager[(int)ParticleType.BG_CIRCLE].CreateBGExplosion(position, game.C_aqua4, game.C_aqua5, 0.8f, 0.9f, 1.2f, 1.5f, 0.45f);
				break;
			}
		}

		// large was set to false above, so this test always passes; the sound_spawn counter lets
		// only the first spawn play the sound until the counter is cleared again.
		if (!large) {
			if (game.sound_spawn < 1) {
				game.sound_spawn++;
				game.audio.PlayCuePos((int)SoundEffect.enemy_spawn, position);
			}
		}

	}

	/// <summary>
	/// Runs only once per life: the alive &amp;&amp; !dying guard ignores repeat calls. kill_count
	/// adds to the kill tallies and lets shells split into swarms; ex additionally drives spark
	/// drops and the full bomb blast.
	/// </summary>
	public void Destroy (bool kill_count, bool gradient) {
		if (alive && !dying) {
		gradient = false;
		alive = false;
		dying = true;
		size = 0;
		bool ex = kill_count;
		// During sub_state 4, deaths without kill credit still drop items or blast.
		if (game.sub_state == 4 && !ex)
			ex = true;
		switch (type) {
			case EnemyType.SWARM:
				// The sound counter stops several deaths in the same window from stacking the same
				// cue.
				if (game.sound_small_die < 1) {
					game.audio.PlayCuePos((int)SoundEffect.enemy_small_die, position); game.sound_small_die += 1;
				}
				if (kill_count) {
					game.enemies_killed += 1;
					game.enemies_killed_total += 1;
				}
				if (ex) {
					game.item_manager.CreateItem(position, ItemType.SPARK);
				}
				game.particle_manager[(int)ParticleType.ICE_SPARK].CreateShardExplosion(position, game.extra_particles?6:4, color, color2, 0.5f, 1.5f, 0.25f, 0.35f, -0.005f, -0.003f, 25f);
				if (gradient) {
					game.particle_manager[(int)ParticleType.BG_CIRCLE].CreateSimpleExplosion(position, 1, game.P_blue4, game.P_blue5, Random.Range(0.2f, 0.25f), 0.001f, 0.002f, 0.8f, 2f, 0.6f);
				}
			break;
			case EnemyType.SHELL:
				if (game.sound_large_die < 1) {
					game.audio.PlayCuePos((int)SoundEffect.enemy_large_die, position); game.sound_large_die++;
				}
				if (kill_count) {
					game.enemies_killed++;
					game.enemies_killed_total++;
					Vector2 v = Vector2.zero;
					// A killed shell splits into d_shell_spawns swarms, each at a random direction
					// 20 to 50 units away.
					for (var i=0; i<game.d_shell_spawns; i++) {
						v = game.RandomUnitVector();
						v*= Random.Range(20, 50f);
						game.enemy_manager.CreateEnemy(position+v, 0, EnemyType.SWARM);
					}
				}
				game.particle_manager[(int)ParticleType.ICE_SPARK].CreateShardExplosion(position, game.extra_particles?10:6, color, color2, 0.5f, 2.5f, 0.35f, 0.5f, -0.006f, -0.004f, 40f);
				game.particle_manager[(int)ParticleType.BG_CIRCLE].CreateSimpleExplosion(position, 1, game.P_blue4, game.P_blue6, Random.Range(0.5f, 0.6f), 0.003f, 0.004f, 0.6f, 1.2f, 0.8f);
			break;
			case EnemyType.HUNTER:
				if (game.sound_small_die < 1) {
					game.audio.PlayCuePos((int)SoundEffect.enemy_small_die, position); game.sound_small_die += 1;
				}
				if (kill_count) {
					game.enemies_killed += 1;
					game.enemies_killed_total += 1;
				}
				if (ex) {
					for (var i=0; i<2; i++)
						game.item_manager.CreateItem(position, ItemType.SPARK);
				}
				game.particle_manager[(int)ParticleType.ICE_SPARK].CreateShardExplosion(position, game.extra_particles?8:5, color, color2, 1f, 2f, 0.3f, 0.45f, -0.005f, -0.003f, 20f);
				if (gradient) {
					game.particle_manager[(int)ParticleType.BG_CIRCLE].CreateSimpleExplosion(position, 1, game.C_aqua3, game.C_aqua4, Random.Range(0.3f, 0.4f), 0.002f, 0.003f, 0.7f, 1.5f, 0.7f);
				}
				
			break;
			case EnemyType.BOMB:
				if (ex) {
					if (kill_count) {
						game.enemies_killed += 1;
						game.enemies_killed_total += 1;
					}
					 // make a big explosion
					var m = bomb_multiplier;
					// CreateExplosion returns a count, kept in rec, that feeds the item, combo,
					// score and spawn-rate calculations below, and bomb_multiplier m scales the
					// blast.
					var rec = game.CreateExplosion(position, 400f, 700f, 4f, true, m);
					// A large enough chain drops a super spark, and the first time this happens it
					// pauses play to show the second how-to-play page.
					if (rec >= game.SuperComboSize()) {
						game.item_manager.CreateItem(position, ItemType.SUPERSPARK);
						if (game.tutorial_nova) {
							game.tutorial_nova = false;
							game.show_tutorial = true;
							game.paused = true;
							game.pause_timer = 0;
							game.how_to_play_stage = 2;
							game.ui_manager[2].CreateUIElement(RGame.SCREEN_CENTER, 8000, UIElementType.HOW_TO_PLAY2);
						}
					}
					if (game.player_manager.player[0].alive) {
						game.AddCombo(rec);
						if (game.survival) {
							game.AddScoreSilent(rec*500);
						} else {
							// The score is a triangular sum: with rec=3 and m=1, 3*4/2 = 6, times
							// 100 is 600, plus 500 gives 1100. rec*(rec+1) is always even, so the
							// integer division loses nothing.
							game.AddScore((500+rec*(rec+1)/2*100)*m);
						}
						// Each unit of rec adds 0.01 to the spawn accelerator, capped at 0.5,
						// which is reached at rec=50.
						game.spawn_manager.IncreaseSpawnAccelerator(Mathf.Min(0.5f, rec*0.01f));
						if (rec > 0 || m > 1) {
							var i = game.ui_manager[0].CreateUIElement(position, 4000, UIElementType.COMBO_METER, rec.ToString());
							game.ui_manager[0].ui_element[i].total=rec;
							game.ui_manager[0].ui_element[i].tex_index=game.survival?1:m;
							game.ui_manager[0].ui_element[i].PostInitialize();
						}
					}
					game.particle_manager[(int)ParticleType.SLASH].CreateBGExplosionRot(position, game.C_red4, game.C_red5, Random.Range(0f, 2*Mathf.PI), 0f, 1.22f, 1.28f, 1.6f, 2f, 1.1f);
					game.particle_manager[(int)ParticleType.ICE_SPARK].CreateShardExplosion(position, game.extra_particles?20:12, game.C_red4, game.C_orange6, 1f, 2.5f, 0.4f, 0.5f, -0.006f, -0.004f, 335);
					game.particle_manager[(int)ParticleType.ICE_SPARK].CreateShardExplosion(position, game.extra_particles?10:6, game.C_red4, game.C_orange5, 0f, 1.5f, 0.45f, 0.55f, -0.007f, -0.004f, 305);
					game.particle_manager[(int)ParticleType.BG_CONE].CreateSimpleExplosionRot(position, 1, game.C_orange5, game.C_orange6, 0.9f, 1f, -0.002f, 1.1f, 1.5f, 0.9f, -0.015f, 0.015f);
					if (game.extra_particles)
						game.particle_manager[(int)ParticleType.BG_CONE].CreateSimpleExplosionRot(position, 1, game.C_orange5, game.C_orange6, 1.1f, 1.2f, 0.002f, 0.8f, 1.2f, 1f, -0.01f, 0.01f);

					// The screen flash fades with distance from the closest player: at 600 units
					// (1100-600)/5000 = 0.1 is added; at 1100 units or more nothing is added. The
					// total is capped at 1.
					var distn = game.ClosestPlayerDistance(position);
					var distval = (1100-distn)/5000f;
					if (distval > 0)
						game.purple_flash = Mathf.Min(1f, game.purple_flash+distval);
				} else {
					// A bomb removed without ex credit only fizzles, with no blast, score or
					// items.
					game.particle_manager[(int)ParticleType.BG_CIRCLE].CreateBGExplosion(position, color, color2, 0.4f, 0.6f, 1f, 1.5f, 0.5f);
				}
				game.particle_manager[(int)ParticleType.ICE_SPARK].CreateShardExplosion(position, game.extra_particles?8:5, color, color2, 0.5f, 1.5f, 0.5f, 0.7f, -0.006f, -0.003f, 35);
				game.particle_manager[(int)ParticleType.ICE_SPARK].CreateShardExplosion(position, game.extra_particles?8:5, color, color2, 3.5f, 4.5f, 0.3f, 0.5f, -0.005f, -0.002f, 50);
				if (game.sound_bomb_die < 1) {
					game.audio.PlayCuePos((int)SoundEffect.enemy_bomb_die, position); game.sound_bomb_die++;
				}
			break;
		}
		}
	}

	public float Health () {
		// Current hp as a fraction of base_hp.
		return hp/base_hp;
	}

	public void Update () {
		// The survival timeout stops counting once the enemy has ignited, so a lit bomb or shell
		// is never removed by the timeout.
		if (game.survival && ignite == 0) {
			lifetime -= RGame.FRAMETIME;
			if (lifetime < 0) {
				Destroy(false, true);
			}
		}
		if (fade_in && alpha < 1) {
			// alpha rises at 1 per second, so a full fade-in takes about one second, and speed
			// grows with it.
			alpha = Mathf.Min(alpha + RGame.FRAMETIME*1f, 1);
			max_speed = real_max_speed*alpha;
		} else {
			// recover starts at 0 and only grows after the fade-in ends: it gains 0.02 per update
			// and reaches 1 after 50 updates. The chase strengths in MaybeMove are multiplied by
			// it, so a fresh enemy drifts in gently.
			recover = Mathf.Min(1, recover + 0.02f);
		}

		MaybeMove();

		// Maps the sine into 0..1; PulseScale and the bomb's colour blend read the result.
		pulse_out = 0.5f + 0.5f*Mathf.Sin(game.pulse*3 + pulse_offset);

	}

	// move according to type in a default way
	public void MaybeMove () {
		// Each case only queues motion through AddMotion; UpdateMotionComplex below then runs once
		// for every type.
		switch (type) {
			case EnemyType.SWARM:
				// Swarms are always pulled toward the player at no less than 0.4 of full strength,
				// even beyond range2.
				MoveTowardsPlayerCloseScale2(0.14f*game.d_swarm_move*recover, 500f, game.arena_width*0.8f, 0.4f);
				AddRotation(0.02f + speed*0.01f);				
			break;
			case EnemyType.SHELL:
				MoveTowardsPlayerCloseScale(0.07f*game.d_shell_move*recover, 600f, game.arena_width*1f);
				AddRotation(0.02f + speed*0.01f);
				// ApplyDamage sets ignite on a shell, so a hit shell dies here on its next update
				// with kill credit, which makes it split into swarms.
				if (ignite > 0)
					Destroy(true, true);
			break;
			case EnemyType.HUNTER:
				MoveCircular(0.03f, -0.01f);
				MoveTowardsPlayerCloseScale(0.04f*game.d_hunter_move*recover, 300f, 800f);
				AddRotation(0.02f);
			break;
			case EnemyType.BOMB:
				color = Color.Lerp(game.C_red2, game.C_orange2, pulse_out*0.8f);
				color2 = Color.Lerp(game.C_red4, game.C_orange4, pulse_out*0.8f);
				MoveCircular(0.06f, 0.02f);
				MoveAwayPlayer(0.02f, 500);
				AddRotation(-0.01f);
				if (ignite > 0) {
					// Fuse timing: the trigger sets ignite=1 with a 0.5 s timer, so ignite reaches
					// 2 at 0.5 s, 3 at 1.0 s and 4 at 1.5 s, when the bomb explodes. Each step
					// before that plays a tick.
					detonate = Mathf.Max(0, detonate-RGame.FRAMETIME*2f);
					timer -= RGame.FRAMETIME;
					if (timer <= 0) {
						ignite++;
						if (ignite >= 4) {
							Destroy(true, true);
						} else {
							game.audio.PlayCuePos((int)SoundEffect.bomb_tick, position);
							timer = 0.5f;
							game.particle_manager[(int)ParticleType.SPARKLE].CreateSimpleExplosion(position, 1, color2, color, 0.9f, 0.006f, 0.012f, 1.2f, 1.3f, 0.55f);
						}
					}
				}
			break;
		}
		UpdateMotionComplex();
	}

	// gets called when any enemy runs into the player
	public void CollideReaction () {
		// Nudging randomizer turns the circular drift angle used by MoveCircular, so bombs and
		// hunters change course after contact.
		switch (type) {
			case EnemyType.BOMB:
			case EnemyType.HUNTER:
				randomizer += 0.1f;
			break;
		}
	}

	/// <summary>
	/// Pushes the enemy away from the closest player when that player is within dist, and for bombs
	/// also handles ignition and the glow. target_dir and target_dist_sq persist, so on frames that
	/// skip the refresh the last direction keeps being applied.
	/// </summary>
	public void MoveAwayPlayer (float strength, float dist) {
		if (enemy_num % 2 == game.frame_counter_2) {
			target_dir = game.ClosestPlayerPosition(position) - position;
			target_dist_sq = target_dir.sqrMagnitude;
			if (target_dist_sq < player_collide_size_sq) {
				CollideWithPlayer(target_dir);
			} else if (target_dist_sq < dist*dist) {
				if (game.player_manager.player[0].alive) {
					// The first approach inside the ignite radius lights the fuse; once it is lit,
					// later refreshes only update bomb_glow.
					if (ignite == 0) {
						if (target_dist_sq < IGNITE_DIST_SQ) {
							game.audio.PlayCuePos((int)SoundEffect.bomb_trigger, position);
							ignite = 1;
							timer = 0.5f;
							game.particle_manager[(int)ParticleType.SPARKLE].CreateSimpleExplosion(position, 1, color2, color, 0.45f, 0.003f, 0.006f, 1f, 1.2f, 0.6f);
						}
					} else {
						if (target_dist_sq < (GLOW_DIST*GLOW_DIST)) {
							// The glow is linear in distance: 45 units gives 1, 150 gives 0, and
							// 100 gives 1-55/105, about 0.48.
							bomb_glow = 1-((Mathf.Sqrt(target_dist_sq)-45f)/105f);
						} else {
							bomb_glow = 0;
						}
					}
				}
				target_dir.Normalize();
			}
		}
		if (target_dist_sq < dist*dist)
			AddMotion(target_dir*-strength);
	}

	/// <summary>
	/// Chase strength is 1 within range, falls linearly to 0 at range2, and is 0 beyond. For a
	/// hunter (300, 800) at 550 units: (800-550)/500 = 0.5. Contact destroys the enemy, and it
	/// damages the player only if the enemy has fully faded in.
	/// </summary>
	public void MoveTowardsPlayerCloseScale (float strength, float range, float range2) {
		if (enemy_num % 2 == game.frame_counter_2) {
			target_dir = game.ClosestPlayerPosition(position) - position;
			target_dist_sq = target_dir.sqrMagnitude;
			if (target_dist_sq < player_collide_size_sq) {
				if (game.player_manager.player[0].alive) {
					CollideWithPlayer(target_dir);
					if (alpha > 0.99f) {
						game.player_manager.player[0].ApplyDamage(position, direction, false);
					}
				}
			} else if (target_dist_sq < range2*range2) {
				if (target_dist_sq < range*range) {
					target_dir.Normalize();
					target_mod = 1;
				} else {
					var r = Mathf.Sqrt(target_dist_sq);
					target_mod = (range2 - r)/(range2-range);
					// Dividing by r, already computed for the falloff, normalizes target_dir
					// without a second square root.
					target_dir /= r;
				}
			} else {
				target_mod = 0;
			}
		}
		AddMotion(target_dir*strength*target_mod);
	}

	/// <summary>
	/// Like MoveTowardsPlayerCloseScale but with no outer cutoff: past range2 the falloff turns
	/// negative and min_mod floors it, so the pull never drops below min_mod.
	/// </summary>
	public void MoveTowardsPlayerCloseScale2 (float strength, float range, float range2, float min_mod) {
		if (enemy_num % 2 == game.frame_counter_2) {
			target_dir = game.ClosestPlayerPosition(position) - position;
			target_dist_sq = target_dir.sqrMagnitude;
			if (target_dist_sq < player_collide_size_sq) {
				if (game.player_manager.player[0].alive) {
					CollideWithPlayer(target_dir);
					if (alpha > 0.99f) {
						game.player_manager.player[0].ApplyDamage(position, direction, false);
					}
				}
			} else if (target_dist_sq < range*range) {
				target_dir.Normalize();
				target_mod = 1;
			} else {
				var r = Mathf.Sqrt(target_dist_sq);
				target_mod = Mathf.Max(min_mod, (range2 - r)/(range2-range));
				target_dir /= r;
			}
		}
		AddMotion(target_dir*strength*target_mod);
	}


	/// <summary>
	/// Moves the enemy 5% of the way toward the closest player, then by a random 100 to 300 units
	/// times modifier. If that shift is under sqrt(min_range_sq), it instead places the enemy 150
	/// to 600 units (times modifier) from the player.
	/// </summary>
	public void WarpToNewLocation (float min_range_sq, float modifier) {
		var v = game.ClosestPlayerPosition(position);
		var pos = position*0.95f+v*0.05f;
		// find a point near the player, but not too close
		pos += game.RandomUnitVector()*(modifier*Random.Range(100f, 300f));
		var d = pos - position;
		if (d.sqrMagnitude < min_range_sq) {
			// if it's too close to our current position, randomly put it near the player position
			position = v + (game.RandomUnitVector()*(modifier*Random.Range(GLOW_DIST, 600f)));
		} else {
			position = pos;
		}
		CollideWithBorders();
		// If the border clamp left the enemy still too close to the player, it retries with half
		// the squared minimum and 0.9 of the modifier, so each retry accepts a closer spot.
		if ((position - v).sqrMagnitude < min_range_sq)
			WarpToNewLocation(min_range_sq*0.5f, modifier*0.9f);
	}

	public void PulseScale (float sz1, float sz2) {
		// Lerps between sz1 and sz2 by pulse_out (0..1), and keeps the scale uniform.
		scale.x = sz1 + (sz2-sz1)*pulse_out;
		scale.y = scale.x;
	}

	public void SlightCircularMovement (float strength) {
		AddMotion(strength*game.AngleToVector(rotation));
	}

	public void AddRotation (float rot) {
		// C# % keeps the sign of the dividend, so a rotation driven by negative steps, as with
		// bombs, stays in (-2π, 0] instead of wrapping to positive.
		rotation = (rotation + rot*RGame.FRAMETIME_RATIO)%(2*Mathf.PI);
	}

	public void MoveCircular (float speed, float rot) {
		// randomizer acts as a drifting heading: it turns by rot each frame, and the enemy is
		// pushed along it.
		randomizer = (randomizer + rot*RGame.FRAMETIME_RATIO)%(2*Mathf.PI);
		var v = game.AngleToVector(randomizer);
		AddMotion(v*speed);
	}

	/// <summary>
	/// Aims at a point ahead of the closest player along its facing, at least range away, and
	/// pushes away from it if the enemy is within range of that point. This steers the enemy off
	/// the line the player faces.
	/// </summary>
	public void AvoidPlayerFiring (float strength, float range) {
		var p = game.ClosestPlayer(position);
		var pos = p.position;
		var d = (pos-position).magnitude;
		d = Mathf.Max(range, d);
		pos += d*game.AngleToVector(p.rotation);
		MoveAwayPosition(pos, strength, range);
	}

	public void SmoothTurnTowardsRotation (float cap, float accel, float rot) {
		// A proportional turn: the angle gap is scaled by accel and clamped to ±cap per frame-time
		// unit, so large gaps turn at a fixed rate and small ones ease in.
		var r = game.AngleDiff(rot, rotation);
		r = accel*r;
		if (r < -cap)
			r = -cap;
		else if (r > cap)
			r = cap;
		rotation = (rotation - r*RGame.FRAMETIME_RATIO)%(2*Mathf.PI);
	}

	public void SmoothTurnTowardsPlayer (float cap, float accel) {
		if (enemy_num % 2 == game.frame_counter_2) {
			// The target angle is offset by π from the direction toward the player and refreshed
			// only on this enemy's parity frames.
			target_rot = game.VectorToAngle(game.ClosestPlayerPosition(position)-position) + Mathf.PI;
		}
		var r = game.AngleDiff(target_rot, rotation);
		r = accel*r;
		if (r < -cap)
			r = -cap;
		else if (r > cap)
			r = cap;
		rotation = (rotation - r*RGame.FRAMETIME_RATIO)%(2*Mathf.PI);
	}

	public void SmoothTurnTowardsDirection (float cap, float accel, Vector2 dir) {
		var r = game.VectorToAngle(dir) + Mathf.PI;
		var r2 = game.AngleDiff(r, rotation);
		r2 = accel*r2;
		if (r2 < -cap)
			r2 = -cap;
		else if (r2 > cap)
			r2 = cap;
		rotation = (rotation - r2*RGame.FRAMETIME_RATIO)%(2*Mathf.PI);
	}

	public void MoveAwayPosition (Vector2 v, float strength, float range) {
		var dir = v - position;
		if (dir.sqrMagnitude < range*range) {
			dir.Normalize();
			AddMotion(dir*-strength);
		}
	}
	
	/// <summary>
	/// Chases the closest player and also sidesteps a point on that player's facing line.
	/// target_player stays null until the first refresh frame, which the null check covers.
	/// </summary>
	public void MoveTowardsPlayerAvoid (float t_strength, float a_strength, float range) {
		if (enemy_num % 2 == game.frame_counter_2) {
			target_player = game.ClosestPlayer(position);
			target_dir = target_player.position - position;
			target_dist = target_dir.magnitude;
			target_dir_normal = target_dir / Mathf.Max(1f, target_dist);
		}
		AddMotion(target_dir_normal*t_strength);
		if (target_player != null) {
			var r = Mathf.Max(range, target_dist);
			var pos = target_player.position + r*game.AngleToVector(target_player.rotation);
			MoveAwayPosition(pos, a_strength, range);
		}
	}
	
	public void MoveTowardsPlayer (float strength) {
		var d = game.ClosestPlayerPosition(position) - position;
		d.Normalize();
		AddMotion(d*strength);
	}

	/// <summary>
	/// Keeps the enemy in a distance band: it backs off inside close_range, closes in beyond
	/// far_range, and adds nothing in between.
	/// </summary>
	public void MovePlayerRange (float close_s, float far_s, float close_range, float far_range) {
		if (enemy_num % 2 == game.frame_counter_2) {
			target_dir = game.ClosestPlayerPosition(position) - position;
			target_dist = target_dir.magnitude;
			target_dir_normal = target_dir / Mathf.Max(1f, target_dist);
		}
		if (target_dist < close_range) {
			AddMotion(target_dir_normal*-close_s);
		} else if (target_dist > far_range) {
			AddMotion(target_dir_normal*far_s);
		}
	}

	/// <summary>
	/// Does no refresh of its own; it uses the target fields left by the last helper that refreshed
	/// them, so that helper must run earlier.
	/// </summary>
	public void MovePlayerRangeSimple (float close_s, float far_s, float close_range, float far_range) {
		if (target_dist < close_range) {
			AddMotion(target_dir_normal*-close_s);
		} else if (target_dist > far_range) {
			AddMotion(target_dir_normal*far_s);
		}
	}

	// like MoveTowardsPlayerFar, but keeps target_dist for later use
	public bool MoveTowardsPlayerFarSimple (float strength, float far_range) {
		if (enemy_num % 2 == game.frame_counter_2) {
			target_dir = game.ClosestPlayerPosition(position) - position;
			target_dist = target_dir.magnitude;
			target_dir_normal = target_dir / Mathf.Max(1f, target_dist);
		}
		// Returns whether it moved, so the caller can switch to other behaviour once the enemy is
		// inside far_range.
		if (target_dist > far_range) {
			AddMotion(target_dir_normal*strength);
			return true;
		}
		return false;
	}

	public bool MoveTowardsPlayerNearSimple (float strength, float range) {
		if (enemy_num % 2 == game.frame_counter_2) {
			target_dir = game.ClosestPlayerPosition(position) - position;
			target_dist = target_dir.magnitude;
			target_dir_normal = target_dir / Mathf.Max(1f, target_dist);
		}
		if (target_dist < range) {
			AddMotion(target_dir_normal*strength);
			return true;
		}
		return false;
	}

	public void MoveTowardsPlayerNear (float strength, float range) {
		var d = game.ClosestPlayerPosition(position) - position;
		if (d.sqrMagnitude < range*range) {
			d.Normalize();
			AddMotion(d*strength);
		}
	}

	public bool MoveTowardsPlayerFar (float strength, float range) {
		var d = game.ClosestPlayerPosition(position) - position;
		if (d.sqrMagnitude > range*range) {
			d.Normalize();
			AddMotion(d*strength);
			return true;
		}
		return false;
	}

	public void MoveTowardsPlayerClose (float strength, float range) {
		var d = game.ClosestPlayerPosition(position) - position;
		if (d.sqrMagnitude < range*range) {
			d.Normalize();
			AddMotion(d*strength);
		}
	}

	public void MoveTowardsPos (float strength, Vector2 pos) {
		var d = pos - position;
		var dmg = d.magnitude;
		// Skips positions within 0.01 units, where dividing by the tiny distance would give an
		// unstable direction.
		if (dmg > 0.01f) {
			d/=dmg;
			AddMotion(d*strength);
		}
	}
	
	/// <summary>
	/// Always returns true. Swarms and hunters die at once, shells are only flagged and die on
	/// their next MaybeMove, and bombs skip to the last fuse stage.
	/// </summary>
	public bool ApplyDamage (float dmg, bool gradient) {
		switch (type) {
			case EnemyType.HUNTER:
				Destroy(true, gradient);
			break;
			case EnemyType.SWARM:
				Destroy(true, gradient);
			break;
			case EnemyType.BOMB:
				if (ignite < 4)
					game.particle_manager[(int)ParticleType.SPARKLE].CreateSimpleExplosion(position, 1, color2, color, 0.35f, 0.003f, 0.006f, 1, 1.2f, 0.4f);
				// A hit forces a bomb to ignite stage 3 with at most 0.25 s left, so its next tick
				// reaches 4 and explodes; repeated hits can only shorten that timer.
				if (ignite == 3) {
					timer = Mathf.Min(0.25f, timer);
				} else {
					timer = 0.25f;
					ignite = 3;
				}
			break;
			case EnemyType.SHELL:
				ignite = 1;
			break;
		}
		return true;
	}

	/// <summary>
	/// Separates overlapping enemies in this cell and the eight around it. Only pairs with j &gt;
	/// enemy_num are handled, so each pair is pushed once per pass, in opposite directions, each
	/// side scaled by its own avoidance.
	/// </summary>
	public void PushEnemies () {
		int i; // cell
		int j; // entity to check
		for (int k=0; k<9; k++) {
			// cell_offset holds nine offsets that turn the enemy's own cell index into the indices
			// of the 3x3 block around it.
			i = cell + game.cell_manager.cell_offset[k];
			var num_objs = game.cell_manager.cells[i].num_objs;
			for (int t=0; t<num_objs; t++) {
				if (game.cell_manager.cells[i].object_types[t] == EntityType.ENEMY) {
					j = game.cell_manager.cells[i].object_nums[t];
					if (j > enemy_num) {
						Vector2 d = game.enemy_manager.enemy[j].position - position;
						var sqdist = d.sqrMagnitude;
						var mindist_squared = (size + game.enemy_manager.enemy[j].size)*(size + game.enemy_manager.enemy[j].size);
						if (sqdist < mindist_squared) {
							// Overlap strength runs from 0.1 at touching distance up to 1.1 at
							// full overlap. For two swarms of size 25: 50² = 2500, and at 30
							// units, 0.1+(2500-900)/2500 = 0.74.
							var strength = 0.1f+(mindist_squared-sqdist)/mindist_squared;
							d.Normalize();
							AddMotion(d*(-avoidance*strength));
							game.enemy_manager.enemy[j].AddMotion(d*(game.enemy_manager.enemy[j].avoidance*strength));
						}
					}
				}
			}
		}
	}

	public void CollideWithPlayer (Vector2 v) {
		// Contact removes the enemy without kill credit; it still drops sparks or blasts if
		// sub_state is 4.
		Destroy(false, true);
	}
}

}
