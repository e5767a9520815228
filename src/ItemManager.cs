/*
 * Pools pickups and hazards in a fixed array of 400 Item objects that are created once and reused.
 * CreateItem reinitialises the slot named by next_item and then searches for the next free one,
 * while Item.Destroy marks a slot dead and lowers num_items. ItemManager.Update advances each live
 * item, runs border collision for moving ones and player collision for all but black holes. Each
 * Item follows a timer-driven life: it fades in, counts down, fades out with alpha following the
 * timer, then removes itself. Sparks give boost and score, novas start the player's fire, and a
 * black hole pulls things in, destroys enemies and damages players near its centre.
 */
using UnityEngine;

namespace Ralvelia {
	public class ItemManager {

		/// <summary>
		/// Live item count, kept in step by CreateItem, Item.Destroy and FindNextItem.
		/// </summary>
		public int num_items;
        /// <summary>
        /// Index of the slot the next CreateItem will fill.
        /// </summary>
        public int next_item;
		public static int MAX_ITEMS = 400;

		public Item[] item;

		public RGame game;

		public ItemManager (RGame g) {
			game = g;
			item = new Item[MAX_ITEMS];
			for (int i = 0; i < MAX_ITEMS; i++) {
				item[i] = new Item(game);
			}
		}

		/// <summary>
		/// Destroy(-1) removes each item without effects or sound; num_items is then set to zero
		/// regardless.
		/// </summary>
		public void DestroyAll () {
			for (int i = 0; i < MAX_ITEMS; i++) {
				if (item[i].alive) {
					item[i].Destroy(-1);
				}
			}
			num_items = 0;
		}

		/// <summary>
		/// Clears only the alive flags, skipping Destroy entirely, so no per-item bookkeeping runs.
		/// </summary>
		public void DestroyAllClear () {
			for (int i = 0; i < MAX_ITEMS; i++) {
				item[i].alive = false;
			}
			num_items = 0;
		}
		
		/// <summary>
		/// A p above -1 reaches Destroy as a collecting player index, which plays the type's burst
		/// and sound.
		/// </summary>
		public void DestroyType (ItemType it, int p) {
			for (int i = 0; i < MAX_ITEMS; i++) {
				if (item[i].alive) {
					if (item[i].type == it) {
						item[i].Destroy(p);
					}
				}
			}
		}

		/// <summary>
		/// Returns the slot index used, which Create also stores as item_num.
		/// </summary>
		public int CreateItem (Vector2 pos, ItemType pt) {
			item[next_item].Create(pos, next_item, pt);
			num_items++;
			
			int index = next_item;
			FindNextItem();
			
			return index;
		}

		/// <summary>
		/// While the pool has room, scans circularly from next_item for a dead slot; the slot just
		/// filled is alive, so the scan moves past it. Example: with slots 5 and 6 live and
		/// next_item at 5, it settles on 7.
		/// </summary>
		public void FindNextItem () {
			if (num_items < MAX_ITEMS) {
				for (int i = 0; i < MAX_ITEMS; i++) {
					if (!item[(next_item+i)%MAX_ITEMS].alive) {
						next_item = (next_item+i)%MAX_ITEMS;
						break;
					}
				}
			}
			else {
				// When the pool is full, next_item moves on to the next spark slot, and num_items
				// is lowered so the following CreateItem reuses that live spark in place without
				// raising the count past the limit.
				next_item = (next_item+1)%MAX_ITEMS;
				while (item[next_item].type != ItemType.SPARK) {
					next_item = (next_item+1)%MAX_ITEMS;
				}
				num_items--;
			}
		}
		
		public void Update () {
			for (int i = 0; i < MAX_ITEMS; i++) {
				if (item[i].alive) {
					item[i].Update();
					// Border collision runs only for items still moving faster than this
					// threshold.
					if (item[i].speed > 0.001f) {
						item[i].CollideWithBorders();
					}
					// Black holes skip pickup collision; PullEverything handles their effect on
					// players.
					if (item[i].type != ItemType.BLACKHOLE) {
						item[i].CollideWithPlayers();
					}
				}
			}
		}

		/// <summary>
		/// Returns 1 if any live item of the given type exists and 0 otherwise; it is not a count.
		/// </summary>
		public int CurrentPowerups (ItemType it) {
			for (int i = 0; i < MAX_ITEMS; i++) {
				if (item[i].alive) {
					if ((item[i].type == it)) {
						return 1;
					}
				}
			}
			return 0;
		}
		
	}


	public class Item : EntityBase {

		public int item_num;			// Item number in item manager
		public ItemType type;			// Type of item
		public float alpha;				// alpha value
		public int texture_index;		// Item texture index
		public int texture_index2;		// Item texture index
		public int texture_index3;		// Item texture index
		public float timer;				// Timer for the item
		public Color color;				// Main color
		public Color color2;			// Inner color
		public Color color3;			// Outer color
		public Color color4;			// Extra color
        public Vector2 scale;			// Scale of item
		public Vector2 scale2;			// Scale of secondary graphic
		public float pulse;				// Pulse value, for size or something
		public float pulse_out;			// Generated pulse value between [0,1]
		public float fade_speed;		// Fade speed
		public bool fade_die;			// Does it fade before dying?
		public bool alternate;			// Toggle a boolean value
		public bool flicker;			// Toggle a boolean value
		public int attract_player = -1;	// Player who I'm attracted to
		public int button_id = -1;
		/// <summary>
		/// Speed a spark gains while homing toward a nearby player; CollideWithPlayers resets it to
		/// 0 outside homing range.
		/// </summary>
		public float accel;

		public Item (RGame g) {
			game = g;
		}

		/// <summary>
		/// p is the collecting player's index, or -1 for a silent removal with no effects. Either
		/// way the manager's count drops only once, because the alive check ignores a second call.
		/// </summary>
		public void Destroy (int p) {
			if (alive) {
				if (p > -1) {
					switch (type) {
						case ItemType.SUPERSPARK:
						{
							game.particle_manager[(int)ParticleType.BG_CIRCLE].CreateBGExplosion(position, game.C_orange5, game.C_yellow5, 0.5f, 0.6f, 0.8f, 1.0f, 0.8f);
							game.audio.PlayCuePos((int)SoundEffect.nova_explode, position);
							break;
						}
						case ItemType.SPARK:
						{
							game.particle_manager[(int)ParticleType.BG_CIRCLE].CreateBGExplosion(position, game.C_red4, game.C_orange4, 0.3f, 0.4f, 0.6f, 1.0f, 0.3f);
							game.particle_manager[(int)ParticleType.HOT_SPARK].CreateSimpleExplosion(position, 1, game.C_orange5, game.C_yellow5, Random.Range(0.06f, 0.08f), 0.003f, 0.004f, 3f, 4f, 2f);
							// The spark pickup sound plays only while game.sound_shield is below
							// 1, and each play raises it, so of several sparks collected together
							// only the first is heard.
							if (game.sound_shield < 1) {
								game.audio.PlayCuePos((int)SoundEffect.pickup_spark, position);
								game.sound_shield++;
							}
							break;
						}
						case ItemType.BLACKHOLE:
						{
							break;
						}
					}
				}
				game.item_manager.num_items--;
				alive = false;
			}
		}

		/// <summary>
		/// Every field is reset because the slot may still hold a previous item's state.
		/// </summary>
		public void Create (Vector2 pos, int i_num, ItemType it) {
			position = pos;
			item_num = i_num;
			entity_num = item_num;
			size = 10;
			scale.x = 0.3f;
			scale.y = 0.3f;
			scale2.x = 0.3f;
			scale2.y = 0.3f;
			alpha = 0;
			timer = 0;
			type = it;
			rotation = 0f;
			alive = true;
			fade_die = false;
			flicker = false;
			alternate = false;
			fade_speed = 2f;
			pulse_out = 0;
			attract_player = -1;
			speed = 0;
			accel = 0;
			movement = direction = Vector2.zero;
			switch (type) {
				case ItemType.SUPERSPARK:
				{
					texture_index = (int)AtlasIndex.GRADIENT_CIRCLE_MID;
					texture_index2 = (int)AtlasIndex.FX_RING4;
					scale.x = scale.y = 0.050f * game.atlas_sprite_size_b[texture_index].x;
					scale2.x = scale2.y = 0.16f * game.atlas_sprite_size_b[texture_index2].x;
					size = 60f;
					color = game.C_yellow5;
					color2 = game.C_orange5;
					color3 = game.C_orange6;
					color4 = game.C_yellow6;
					// Random phase that also lengthens the lifetime, since timer starts at 65 plus
					// this phase.
					pulse = Random.Range(0, Mathf.PI*2f);
					
					timer = 65f + pulse;

					game.audio.PlayCuePos((int)SoundEffect.nova_spawn, position);
					fade_speed = 2f;
					break;
				}
				case ItemType.SPARK:
				{
					texture_index = (int)AtlasIndex.GRADIENT_CIRCLE_MID;
					texture_index2 = (int)AtlasIndex.HOT_STREAK1;
					scale.x = 0.12f * game.atlas_sprite_size_b[texture_index].x;
					scale2.x = 0.055f * game.atlas_sprite_size_b[texture_index2].x;
					scale.y = scale.x;
					scale2.y = scale2.x;
					size = 15;
					color = game.C_yellow6;
					color2 = game.C_orange4;
					color3 = game.C_red4;
					color4 = game.C_orange5;
					// The phase comes from the slot number, so neighbouring sparks differ. For
					// item_num 7 the phase is 7 mod 2π ≈ 0.72, giving timer ≈ 15.36 and a launch
					// speed of about 2.36.
					pulse = (item_num%(2f*Mathf.PI));
					
					timer = 15 + (pulse*0.5f);
					AddMotionUpdate(game.RandomUnitVector()*(2.0f + (pulse*0.5f)));
					break;
				}
				case ItemType.BLACKHOLE:
				{
					texture_index = (int)AtlasIndex.ITEM_BLACKHOLE1;
					texture_index2 = (int)AtlasIndex.ITEM_BLACKHOLE1H;
					texture_index3 = (int)AtlasIndexN.ITEM_BLACKHOLE1N;
					scale.x =     1.18f * game.atlas_sprite_size_b[texture_index].x;
					scale2.x =    1.1f * game.atlas_sprite_size_b[texture_index2].x;
					scale.y = scale.x;
					scale2.y = scale2.x;
					size = 0f;
					color = game.C_red1;
					color2 = game.C_pink1;
					color3 = game.C_pink2;
					color4 = game.C_pink5;
					timer = 10;
					// Records this slot as the game's current black hole.
					game.blackhole_num = item_num;
					game.audio.PlayCuePos((int)SoundEffect.blackhole_spawn, position);
					game.particle_manager[(int)ParticleType.BG_CIRCLE].CreateSimpleExplosion(position, 1, game.C_red4, game.C_pink5, 0.1f, 0.040f, 0.045f, 0.8f, 0.9f, 1.1f);
					game.particle_manager[(int)ParticleType.HOT_SPARK].CreateSimpleExplosion(position, 1, game.C_pink4, game.C_red4, 0.1f, 0.040f, 0.050f, 0.40f, 0.50f, 0.60f);
					game.particle_manager[(int)ParticleType.HOT_STREAK].CreateSimpleExplosionOffset(position, 50, game.C_red4, game.C_pink5, 3f, 4f, 0.080f, 0.090f, -0.0012f, -0.0010f, 0.40f, 0.6f, 0.9f, 15f);
					game.particle_manager[(int)ParticleType.HOT_STREAK].CreateSimpleExplosionOffset(position, 30, game.C_red4, game.C_pink5, 5f, 8f, 0.080f, 0.090f, -0.0012f, -0.0010f, 0.40f, 0.6f, 0.9f, 20f);
					break;
				}
			}
		}

		public void Update () {

			// Fades in by FRAMETIME*fade_speed per frame up to 1, but stops once the fade-out
			// phase begins.
			if (!fade_die && alpha < 1) {
				alpha = Mathf.Min (1, alpha + RGame.FRAMETIME*fade_speed);
			}
			
			// Velocity decays by 2% each frame, so launched sparks slow to a stop.
			speed *= 0.98f;
			movement = direction*speed;
			UpdateMotionSimple();
			
			Vector2 temp = Vector2.zero;
			
			switch (type) {
				case ItemType.SUPERSPARK:
				{
					pulse = (pulse + 0.020f*RGame.FRAMETIME_RATIO)%(2*Mathf.PI);
					pulse_out = 0.5f + (0.5f*Mathf.Sin(pulse));
					
					rotation = pulse;
					
					// Comparing frame_counter_4 with the slot number mod 4 staggers each nova's
					// particle bursts across frames.
					if (game.frame_counter_4 == (item_num%4)) {
						game.particle_manager[(int)ParticleType.BG_CONE].CreateSimpleExplosion(position, 1, game.C_red4, game.C_orange5, 0.2f, 
							0.005f, 0.007f, 0.9f, 1.5f, 0.6f);
					}
					
					timer -= RGame.FRAMETIME*2;
					
					// All three types share this lifetime pattern. When timer first drops below 0,
					// fade_die is set and timer restarts at 1. Alpha then tracks the timer down,
					// and the next time the timer passes 0 the item is removed silently.
					if (fade_die) {
						alpha = timer;
					}
					// Below 10 the nova flickers, picking a new random size on every second frame.
					if (timer < 10) {
						flicker = !flicker;
						if (!flicker) {
							scale.x = scale.y = Random.Range(0.035f, 0.050f) * game.atlas_sprite_size_b[texture_index].x;
						}
					}
					if (timer < 0) {
						if (!fade_die) {
							fade_die = true;
							timer = 1;
						}
						else {
							Destroy(-1);
						}
					}
					break;
				}
				case ItemType.SPARK:
				{
					pulse = (pulse + 0.025f*RGame.FRAMETIME_RATIO)%(2*Mathf.PI);
					pulse_out = 0.5f + (0.5f*Mathf.Sin(pulse));

					rotation = pulse;
					
					timer -= RGame.FRAMETIME*2;
					
					if (fade_die) {
						alpha = timer;
					}
					
					if (timer < 0) {
						if (!fade_die) {
							fade_die = true;
							timer = 1;
						}
						else {
							Destroy(-1);
						}
					}
					break;
				}
				case ItemType.BLACKHOLE:
				{
					pulse = (pulse + 0.005f*RGame.FRAMETIME_RATIO)%(2*Mathf.PI);
					pulse_out = 0.5f + (0.5f*Mathf.Sin(game.pulse));
					
					rotation = pulse;
					// Counts down at half the rate used by sparks and novas.
					timer -= RGame.FRAMETIME;

					// Pull strength equals alpha, so the effect grows as the hole fades in and
					// weakens as it fades out. 8000 and 250000 are squared distances of about 89
					// and 500 units.
					PullEverything(alpha, 8000, 250000);
					temp.x = 0.018f;
					temp.y = 0.2f;
					
					// The two streak variants alternate from frame to frame.
					if (alternate) {
						game.particle_manager[(int)ParticleType.HOT_STREAK].CreateStreakWell(position, 1, 550, 4.0f*alpha, 7.0f*alpha, game.C_pink3, game.C_red3, -0.005f, -0.0040f, 
							temp, -0.9f, 0.0f);
					}
					else {
						game.particle_manager[(int)ParticleType.HOT_STREAK].CreateStreakWell(position, 1, 450, 5.0f*alpha, 8.0f*alpha, game.C_pink4, game.C_red4, -0.005f, -0.0040f, 
							temp, -1.0f, 0.0f);
					}

					alternate = !alternate;
					
					if (fade_die) {
						alpha = timer;
					}
					
					if (timer < 0) {
						if (!fade_die) {
							game.audio.PlayCuePos((int)SoundEffect.blackhole_die, position);
							fade_die = true;
							timer = 1;
						}
						else {
							Destroy(-1);
						}
					}														
					break;
				}
			}
		}

		/// <summary>
		/// Ranges are squared so distances are compared without square roots. Enemies inside
		/// range_sq are destroyed and players there take damage. Between that and pull_range_sq,
		/// both are pushed toward the item, and the enemy pull is divided by enemy size, so larger
		/// enemies move less.
		/// </summary>
		public void PullEverything (float strength, float range_sq, float pull_range_sq) {
			Vector2 temp;
			float mag;
			for (int i = 0; i < EnemyManager.MAX_ENEMIES; i++) {
				if (game.enemy_manager.enemy[i].alive) {
					temp = position - game.enemy_manager.enemy[i].position;
					mag = temp.sqrMagnitude;
					if (mag < range_sq) {
						game.enemy_manager.enemy[i].Destroy (false, true);
					}
					else if (mag < pull_range_sq) {
						temp.Normalize();
						game.enemy_manager.enemy[i].AddMotion(temp*(4f*strength/game.enemy_manager.enemy[i].size));
					}
				}
			}
			for (int i = 0; i < PlayerManager.MAX_PLAYERS; i++) {
				if (game.player_manager.player[i].alive) {
					// This vector points from the hole to the player, hence the negative factor
					// below that pulls the player inward.
					temp = game.player_manager.player[i].position - position;
					mag = temp.sqrMagnitude;
					if (mag < range_sq) {
						
						game.player_manager.player[i].ApplyDamage(position, direction, false);
					}
					else if (mag < pull_range_sq) {
						temp.Normalize();
						game.player_manager.player[i].AddMotion(temp*-0.5f*strength);
					}
				}
			}
		}
		
		/// <summary>
		/// The pickup radius is the item size plus 1.5 times the player's size, compared squared.
		/// Example: a spark of size 15 and a player of size 10 touch within 30 units.
		/// </summary>
		public void CollideWithPlayers () {
			Vector2 temp = Vector2.zero;
			float mag, mag2;
			for (int i = 0; i < PlayerManager.MAX_PLAYERS; i++) {
				if (game.player_manager.player[i].alive) {
					temp = game.player_manager.player[i].position - position;
					mag = temp.sqrMagnitude;
					mag2 = game.player_manager.player[i].size*1.5f;
					if (mag < (size + mag2)*(size + mag2)) {
						switch (type) {
							case ItemType.SUPERSPARK:
							{
								// A nova can be collected only once it has fully faded in, or
								// while it is fading out.
								if (alpha >= 1 || fade_die) {
									game.player_manager.player[i].StartFire(position);
									Destroy(i);

									game.achievements.AchieveAdd((int)AchieveType.COUNT_NOVAS);
								}
								break;
							}
							case ItemType.SPARK:
							{
								// Boost per spark is 0.005, or 0.007 in practice mode, scaled by
								// d_boost.
								game.player_manager.player[i].AddBoost((!game.practice ? 0.005f : 0.007f)*game.d_boost);
								game.sparks++;
                                if (game.survival)
                                {
                                    // Score doubles when player 0's boost meter is exactly 1.
                                    game.AddScoreSilent(500 * (game.player_manager.player[0].boost_meter != 1f ? 1 : 2) );
                                }
                                else
                                {
                                    game.AddScoreSilent(game.SparkScore() * (game.player_manager.player[0].boost_meter != 1f ? 1 : 2) );
                                }
								Destroy(i);
			
								game.achievements.AchieveAdd((int)AchieveType.COUNT_SPARKS);
								break;
							}
						}
					}
					else if (mag < (size + mag2)*(size + mag2)*45f) {
						switch (type) {
							case ItemType.SPARK:
							{
								temp.Normalize();
								accel += (0.5f*RGame.FRAMETIME_RATIO);
								position += temp*(accel*RGame.FRAMETIME_RATIO);
								break;
							}
						}
					}
					else {
						accel = 0;
					}
				}
			}
		}
	}
}
