/*
 * Reads touch, tilt and mouse-button input once per frame and writes the results into the shared
 * RGame. Touch points are projected through the overlay camera onto a box collider to give
 * mouse_position. In locked mode, those points or the accelerometer drive game.aim_pos. Select and
 * turbo are tracked as held-frame counters that PushedSelect and PushingTurbo read afterwards, so
 * those queries reflect the most recent Update call. Cheat mode adds a key that grants four
 * achievements.
 */
using UnityEngine;

namespace Ralvelia {
	public class InputManager {
		public int count_turbo;				// Counter for how long turbo has been held
		public int count_select;			// Counter for how long select has been held
		public bool select_up;				// Did we just activate select?
		
		RGame game;

        public KeyCode kc_ms_select = KeyCode.Mouse0;

		public KeyCode kc_ms_turbo = KeyCode.Mouse1;

		public KeyCode kc_ms_back = KeyCode.Mouse2;

        /// <summary>
        /// Per touch slot, the number of consecutive frames that touch has been present in locked
        /// mode; 1 marks the frame a touch began and 0 means no touch.
        /// </summary>
        public int[] mouse_frames = new int[4];

		public Vector2 raw_touch_pos;
		public Vector2 old_touch_pos;
		public float tilt_x;
		public float tilt_y;
		public bool flipped = false;
		/// <summary>
		/// Aim multipliers indexed by game.tilt_sensitivity, so that setting must stay between 0
		/// and 4; their negative sign reverses the accelerometer axes, and the second table is used
		/// when UnityManager.tablet is set.
		/// </summary>
		public float[] tilt_mod = new float[5] {-2.5f,-2.8f,-3.3f,-4f,-5f};
		public float[] tilt_mod_ipad = new float[5] { -3.5f, -4.5f, -5.6f, -7f, -9f };
		
		public InputManager (RGame g) {
			game = g;
		}

		public void Update () {

            if (game.mouse_locked)
            {
                for (int i = 0; i < 4; i++)
                {
                    if (Input.touchCount > i)
                    {
                        mouse_frames[i]++;

                        Touch t = Input.GetTouch(i);

                        raw_touch_pos = t.position;

                        // The ray from the overlay camera through the touch is tested against the
                        // box; the hit point's y is negated to give mouse_position, and on a miss
                        // the previous position is kept.
                        if (game.game_manager.box.Raycast(game.game_manager.overlay_camera.ScreenPointToRay(raw_touch_pos), out game.raycast_hit, Mathf.Infinity))
                        {
                            game.mouse_position[i].x = game.raycast_hit.point.x;
                            game.mouse_position[i].y = -game.raycast_hit.point.y;
                        }
                    }
                    else
                    {
                        mouse_frames[i] = 0;
                        game.mouse_position[i] = Vector2.zero;
                    }
                }

                // Tilt control: accelerometer y, scaled by 1.2, becomes horizontal aim and
                // accelerometer x becomes vertical aim. flipped keeps its last value while the
                // device is in any other orientation, so only a landscape change switches it.
                if (game.control_type == 2) {
                    tilt_x = Input.acceleration.y*(1.2f);
                    tilt_y = Input.acceleration.x;
                    if (Input.deviceOrientation == DeviceOrientation.LandscapeRight) {
                        flipped = true;
                    }
                    else if (Input.deviceOrientation == DeviceOrientation.LandscapeLeft) {
                        flipped = false;
                    }
                    if (flipped) {
                        tilt_x *= -1;
                        tilt_y *= -1;
                    }
                    // tilt_angle shifts the neutral holding angle. With angle 1, a raw tilt_y of
                    // -0.5 becomes -0.2 and then -0.25, because negative results are further
                    // scaled by 1.25.
                    switch (game.tilt_angle) {
                    case 0:
                        break;
                    case 1:
                        tilt_y += 0.3f;
                        if (tilt_y < 0) {
                            tilt_y *= 1.25f;
                        }
                        break;
                    case 2:
                        tilt_y += 0.6f;
                        if (tilt_y < 0) {
                            tilt_y *= 2f;
                        }
                        break;
                    }
                    if (UnityManager.tablet)
                    {
                        game.aim_pos.x = this.tilt_x * this.tilt_mod_ipad[game.tilt_sensitivity] * game.aim_full;
                        game.aim_pos.y = this.tilt_y * this.tilt_mod_ipad[game.tilt_sensitivity] * game.aim_full;
                    }
                    else
                    {
                        game.aim_pos.x = this.tilt_x * this.tilt_mod[game.tilt_sensitivity] * game.aim_full;
                        game.aim_pos.y = this.tilt_y * this.tilt_mod[game.tilt_sensitivity] * game.aim_full;
                    }
                }
				else if((Input.touchCount > 0) && game.menu_selection < 0)
				{
					// On the first frame of a touch the reference point is reset: to the fixed
					// STICK_CENTER for control type 0, or to the touch point itself for type 1,
					// which also places the floating stick there.
					if (mouse_frames[0] == 1) {
						if (game.control_type == 0) {
							old_touch_pos = game.STICK_CENTER;
						}
						else if (game.control_type == 1) {
							old_touch_pos = game.mouse_position[0];
							game.FLOATING_STICK = old_touch_pos;
						}
					}
					// Aim moves by the finger's motion since the last frame times aim_sensitivity,
					// so aiming is relative rather than absolute.
					Vector2 t = game.mouse_position[0] - old_touch_pos;
					game.aim_pos.x += t.x*game.aim_sensitivity*(1.0f);
					game.aim_pos.y += t.y*game.aim_sensitivity*(1.0f);
					old_touch_pos = game.mouse_position[0];
					
					if (game.control_type == 1) {
						// For the floating stick, aim is clamped to aim_max*aim_full and the stick
						// centre is moved so the finger stays exactly that clamped distance away,
						// letting the stick follow a finger that keeps dragging.
						if (game.aim_pos.magnitude > game.aim_max * game.aim_full) {
                            game.aim_pos.Normalize();
							game.aim_pos = game.aim_pos * (game.aim_max * game.aim_full);
							game.FLOATING_STICK = old_touch_pos - (game.aim_pos/game.aim_sensitivity);
						}
					}
					game.FLOATING_DOWN = true;

				}
				else {
					// With no touch, or while a menu item is selected, aim returns to zero and the
					// reference point is reset so the next touch starts without a jump.
					game.aim_pos = Vector2.zero;
					if (game.control_type == 0) {
						old_touch_pos = game.STICK_CENTER;
					}
					else {
                        old_touch_pos = game.mouse_position[0];
					}
					game.FLOATING_DOWN = false;
				}
			}
			else {
				// Unlocked mode tracks only the first touch and does no aiming.
				if (Input.touchCount > 0) {
					raw_touch_pos = Input.GetTouch(0).position;
					if (game.game_manager.box.Raycast(game.game_manager.overlay_camera.ScreenPointToRay(raw_touch_pos), out game.raycast_hit, Mathf.Infinity)) {
						game.mouse_position[0].x = game.raycast_hit.point.x;
                        game.mouse_position[0].y = -game.raycast_hit.point.y;
					}
				}
				else {
					game.mouse_position[0] = Vector2.zero;
				}
				game.FLOATING_DOWN = false;
			}

			
			// select_up is true for exactly one Update: the one in which the select button is
			// released after being held for at least one frame.
			select_up = false;
            if (Input.GetKey(kc_ms_select))
            {
                count_select++;
			}
			else {
				if (count_select > 0) {
					select_up = true;
				}
				count_select = 0;
			}


			if (Input.GetKey(kc_ms_turbo)) 
			{
				count_turbo++;
			}
			else 
			{
				count_turbo = 0;
			}

			// In cheat mode, pressing A grants the four listed achievements directly.
			if (game.cheats)
			{
				if (Input.GetKeyDown(KeyCode.A)) 
				{
					int achieve_num = (int)AchieveType.WAVES_FINISH;
					game.NewAchievement(game.achievements.achieve_names[achieve_num], achieve_num);
					achieve_num = (int)AchieveType.WAVES_HIGHEST_SCORE;
					game.NewAchievement(game.achievements.achieve_names[achieve_num], achieve_num);
					achieve_num = (int)AchieveType.COUNT_PLAYTIME;
					game.NewAchievement(game.achievements.achieve_names[achieve_num], achieve_num);
					achieve_num = (int)AchieveType.COUNT_TOTAL_SCORE;
					game.NewAchievement(game.achievements.achieve_names[achieve_num], achieve_num);
				}
			}
		}

		/// <summary>
		/// Returns true on a select release. If back_selection is given, Escape also counts and
		/// first sets game.menu_selection to that value.
		/// </summary>
		public bool PushedSelect (int back_selection = -1) {
			if (select_up)
            {
				return true;
			}
			if (back_selection > -1) {
				if (Input.GetKeyDown (KeyCode.Escape)) {
					game.menu_selection = back_selection;
					return true;
				}
			}
			return false;
		}
		public bool PushingTurbo () {
			if (count_turbo > 0) {
				return true;
			}
			return false;
		}
	}
}
