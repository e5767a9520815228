/*
 * Computes, once per Update, the camera position and scale that are passed to the scene camera
 * script and the audio listener. Shakes live in ten parallel slots that are reused as a ring. Each
 * frame CalculateShakes samples every active slot's strength curve from camera_shake, turns it
 * into an offset, and sums the offsets into shake before the center is worked out. During gameplay
 * the center is player_manager.GetCenter() remapped through game.MapRange against the world bounds
 * and edge_buffer. Outside gameplay the camera goes to the origin at scale 1. ScaledCenter gives
 * the same remapped center as a screen offset for a caller-supplied morph factor.
 */
using System;
using UnityEngine;

namespace Ralvelia
{
	public class Camera
	{
		public const int MAX_ACTIVE_SHAKES = 10;
		
		/// <summary>
		/// Slot that the next non-replacing PlayShake writes. It wraps after MAX_ACTIVE_SHAKES, so
		/// the eleventh shake overwrites slot 0.
		/// </summary>
		public int next_shake;
		
		public CameraShakeType[] shake_type;
		
		public float[] shake_time;
		
		public float[] shake_strength;
		
		public bool[] shake_active;
		
		public bool zoom_level;
		
		public Vector2 focus;
		
		public Vector2 edge_buffer;
		
		public Vector2 edge_buffer_scaled;
		
		public Vector2 world_topleft;
		
		public Vector2 world_bottomright;
		
		public Vector2 shake;
		
		public Vector2 screen_center;
		
		public Vector2 center;
		
		public float scale;
		
		public float default_scale;
		
		public float zoom_scale;
		
		public Vector2 zoom_center;
		
		public float scale_out;
		
		public Vector2 center_out;
		
		public RGame game;
		
		public float zoom_in;
		
		/// <summary>
		/// One row per CameraShakeType value, read as (time, strength) pairs with times rising. A
		/// negative time ends the curve, and every row needs one, because GetCameraShakeStrength
		/// loops until it finds it.
		/// </summary>
		public float[,] camera_shake = new float[,]
		{
			{
				0f,
				0.5f,
				0.3f,
				0f,
				-1f,
				0f,
				-1f,
				0f,
				-1f
			},
			{
				0f,
				1f,
				0.2f,
				0.25f,
				0.6f,
				0f,
				-1f,
				0f,
				-1f
			},
			{
				0f,
				0.8f,
				0.2f,
				0.3f,
				0.5f,
				0f,
				-1f,
				0f,
				-1f
			},
			{
				0f,
				1f,
				0.4f,
				0.3f,
				1f,
				0f,
				-1f,
				0f,
				-1f
			},
			{
				0f,
				1f,
				0.6f,
				0f,
				-1f,
				0f,
				-1f,
				0f,
				-1f
			}
		};
		
		public float boss_scale = 1f;
		
		public Camera(RGame g)
		{
			game = g;
			shake_type = new CameraShakeType[MAX_ACTIVE_SHAKES];
			shake_strength = new float[MAX_ACTIVE_SHAKES];
			shake_time = new float[MAX_ACTIVE_SHAKES];
			shake_active = new bool[MAX_ACTIVE_SHAKES];
			next_shake = 0;
		}
		
		public void ZoomLevel(bool z)
		{
			zoom_level = z;
		}
		
		public void InitializeCamera(Vector2 f, Vector2 eb, Vector2 w1, Vector2 w2, Vector2 sc, float s)
		{
			focus = f;
			edge_buffer = eb;
			world_topleft = w1;
			world_bottomright = w2;
			screen_center = sc;
			scale = s;
			default_scale = s;
			// edge_buffer_scaled is fixed against the initial scale, so ScaledCenter gets the
			// original buffer back when scale * morph equals s. For example, eb (100,50) with s 2
			// gives (50,25), and a scaled factor of 2 restores (100,50).
			edge_buffer_scaled = eb / s;
		}
		
		public void ResetScale()
		{
			scale = default_scale;
			boss_scale = 1f;
		}
		
		public void Update()
		{
			// Shakes are summed first so that CalculateCenter and UpdateCamera use this frame's
			// offset.
			CalculateShakes();
			if (game.game_state != GameState.GS_GAMEPLAY)
			{
				// Multiplying by zero yields the origin.
				center = RGame.SCREEN_CENTER * 0f;
				scale = 1f;
			}
			else
			{
				CalculateScale();
				CalculateCenter();
			}
			UpdateCamera();
			// scale_out and center_out hold this frame's final values for readers outside the
			// camera.
			scale_out = scale;
			center_out = center;
		}
		
		public void UpdateCamera()
		{
			// With option_xcam the computed center is used. Otherwise the camera tracks player 0
			// directly plus shake and ignores center, and audio gets the player position without
			// shake.
			if (game.option_xcam)
			{
				game.game_manager.camera_script.UpdateCamera(center, scale);
				game.audio.UpdateCamera(center);
				return;
			}
			game.game_manager.camera_script.UpdateCamera(game.player_manager.player[0].position + shake, scale);
			game.audio.UpdateCamera(game.player_manager.player[0].position);
		}
		
		public void CalculateScale()
		{
			scale = scale;
		}
		
		public void CalculateCenter()
		{
			focus = game.player_manager.GetCenter();
			Vector2 target = focus;
			target.x = game.MapRange(world_bottomright.x, world_topleft.x, target.x, world_bottomright.x - edge_buffer.x, world_topleft.x + edge_buffer.x);
			target.y = game.MapRange(world_bottomright.y, world_topleft.y, target.y, world_bottomright.y - edge_buffer.y, world_topleft.y + edge_buffer.y);
			// Shake is added after the remap, in units multiplied by scale.
			target += shake * scale;
			center = target;
		}
		
		public Vector2 ScaledCenter(float morph)
		{
			float scaled = scale * morph;
			Vector2 target = focus * scaled;
			target.x = game.MapRange(world_bottomright.x * scaled, world_topleft.x * scaled, target.x, (world_bottomright.x - edge_buffer_scaled.x) * scaled, (world_topleft.x + edge_buffer_scaled.x) * scaled);
			target.y = game.MapRange(world_bottomright.y * scaled, world_topleft.y * scaled, target.y, (world_bottomright.y - edge_buffer_scaled.y) * scaled, (world_topleft.y + edge_buffer_scaled.y) * scaled);
			// The result becomes an offset from screen_center, and shake is multiplied by the same
			// factor.
			target = screen_center - target;
			target += shake * scaled;
			return target;
		}
		
		public void PlayShake(CameraShakeType cst, float s, bool replace)
		{
			// With replace set, the first active slot of the same type is restarted with the new
			// strength, and no new slot is used.
			if (replace)
			{
				for (int i = 0; i < MAX_ACTIVE_SHAKES; i++)
				{
					if (cst == shake_type[i] && shake_active[i])
					{
						shake_time[i] = 0f;
						shake_strength[i] = s;
						return;
					}
				}
			}
			shake_type[next_shake] = cst;
			shake_time[next_shake] = 0f;
			shake_strength[next_shake] = s;
			shake_active[next_shake] = true;
			next_shake = (next_shake + 1) % MAX_ACTIVE_SHAKES;
		}
		
		public void CalculateShakes()
		{
			shake = Vector2.zero;
			for (int i = 0; i < MAX_ACTIVE_SHAKES; i++)
			{
				if (shake_active[i])
				{
					float time = shake_time[i];
					float strength = GetCameraShakeStrength((int)shake_type[i], time) * shake_strength[i];
					shake += ProcessShake(shake_type[i], time, strength);
					// Time advances after sampling, so a new shake is first sampled at t = 0.
					shake_time[i] += RGame.FRAMETIME;
				}
			}
		}
		
		public float GetCameraShakeStrength(int st, float t)
		{
			// Walks the row two entries at a time. An exact time match returns its strength, the
			// first larger time passes the bracketing pair to game.MapRange, and a negative time
			// returns 0. For example, row 1 at t 0.4 passes times 0.2 and 0.6 with strengths 0.25
			// and 0. Past 0.6 it reaches -1 and returns 0.
			int key = 0;
			while (true)
			{
				if (t == camera_shake[st, key])
				{
					return camera_shake[st, key + 1];
				}
				if (t < camera_shake[st, key])
				{
					return game.MapRange(camera_shake[st, key - 2], camera_shake[st, key], t, camera_shake[st, key - 1], camera_shake[st, key + 1]);
				}
				if (camera_shake[st, key] < 0f)
				{
					return 0f;
				}
				key += 2;
			}
		}
		
		public Vector2 ProcessShake(CameraShakeType st, float time, float current_strength)
		{
			switch (st)
			{
			case CameraShakeType.PLAYER_HIT:
				return game.RandomUnitVector() * current_strength * 5f;
			case CameraShakeType.BIG_EXPLOSION:
				return game.RandomUnitVector() * current_strength * 12f;
			case CameraShakeType.ENEMY_DIE:
				return game.RandomUnitVector() * current_strength * 6f;
			case CameraShakeType.BOSS_DIE:
				return game.RandomUnitVector() * current_strength * 10f;
			case CameraShakeType.TRAP:
				// TRAP shake moves along positive x only, with a magnitude drawn between 5 and 10
				// times the current strength each frame.
				return Vector2.right * UnityEngine.Random.Range(current_strength * 5f, current_strength * 10f);
			default:
				return Vector2.zero;
			}
		}
	}
}
