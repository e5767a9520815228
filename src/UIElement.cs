/*
 * Runs one animated, fading widget of the game's screens and HUD, with its look, timing and
 * drawing all chosen by its type. A caller calls Create, which stores the fields and runs
 * Initialize. For combo meters it then sets total and tex_index and calls PostInitialize. After
 * that it calls Update and Draw on each step: Update moves alpha and the anim_state slots per
 * type, and Draw renders from them through RGame's drawing calls. Menu items drawn here also
 * hit-test the mouse by writing game.mouse_menu_selection, and they highlight by reading
 * game.menu_selection. An element dies by fading out after FadeAndDie, and its death lowers its
 * owner manager's element count.
 */
using UnityEngine;

namespace Ralvelia
{
	//
	// User Interface Element
	//
	// Constants
	// Constructors/Initialization
	// Update
	// Drawing
	//
	public class UIElement
	{
		//
		// Constants
		//
		public const float LARGE_STRING = 22.0f;
		/// <summary>
		/// LARGE_STRING (22) and SMALL_STRING (14) are the base text sizes that every string helper
		/// multiplies its scale by, so a small string at scale 0.8 is drawn at size 14 × 0.8 =
		/// 11.2.
		/// </summary>
		public const float SMALL_STRING = 14.0f;
		/// <summary>
		/// Turns the 0–255 alpha_mod taken by the string and box helpers into a 0–1 factor. With
		/// alpha 1, alpha_mod 255 gives full opacity and alpha_mod 64 gives about 0.25.
		/// </summary>
		public const float CONVERT = (1.0f / 255.0f);
		/// <summary>
		/// Vertical nudge added to text, multiplied by the text scale and doubled for large
		/// strings. At scale 1.5 a small string moves 1.5 and a large one moves 3.
		/// </summary>
		public const float STRING_OFFSET = 1.0f;
		/// <summary>
		/// Converts the half-extents used by the DrawBox helpers into the scale DrawSprite takes,
		/// so a half-width of 64 becomes 1.0.
		/// </summary>
		public const float BOX_SCALE = (1.0f/64.0f);
		
		//
		// Constructors/Initialization
		//
		RGame game;
	
		public int element_num;
		/// <summary>
		/// Selects the per-type branch in Initialize, PostInitialize, Update and Draw. A type that
		/// has no Draw case renders nothing.
		/// </summary>
		public UIElementType type;
		public int sort;
		/// <summary>
		/// Set by Initialize and cleared once, when a fade_die element's alpha reaches 0. The
		/// constructor leaves it false, so an element that has not been created yet counts as dead.
		/// </summary>
		public bool alive;
		public bool menu;
		public Vector2 position;
		public float rotation;
		/// <summary>
		/// Master opacity, kept in 0..1. Update steps it toward 1 while fade_in is set and toward 0
		/// otherwise. Every draw helper multiplies its colours by it, so at alpha 0 the element is
		/// invisible even though Draw still runs.
		/// </summary>
		public float alpha;
		/// <summary>
		/// Index into game.ui_manager. Update lowers that manager's num_elements when this element
		/// dies, so the index must name the manager that counted the element.
		/// </summary>
		public int owner;
	
		/// <summary>
		/// fade_in picks the fade direction in Update, and fade_die means that reaching alpha 0
		/// ends the element. FadeAndDie sets both, and after that the Select helpers stop
		/// hit-testing.
		/// </summary>
		public bool fade_in;
		public bool fade_die;
		public bool done_fading;
		/// <summary>
		/// Amount alpha changes per unit of RGame.FRAMETIME. A full fade takes 1 / (fade_speed ×
		/// FRAMETIME) updates, so LEVEL_UP's 1.0 fades four times slower than the default 4.0.
		/// </summary>
		public float fade_speed;
		/// <summary>
		/// Per-type animation slots. anim_state is usually a phase angle wrapped at
		/// RGame.DEGREES_360. anim_state2 is the pulse 0.5 + 0.5·sin(phase), which stays in 0..1.
		/// anim_state3 and anim_state4 hold type-specific fills, flashes, delays or scales,
		/// explained at each Update case.
		/// </summary>
		public float anim_state;
		public float anim_state2;
		public float anim_state3;
		public float anim_state4;
		public float anim_state5;
	
		/// <summary>
		/// Text for LEVEL_UP, JUST_TEXT, the credits and the achievement pop-up. The text-taking
		/// Create overloads fill these after the base Create resets all three to string.Empty.
		/// </summary>
		public string display_string;
		public string display_string2;
		public string display_string3;
	
		public bool unlocked;
		/// <summary>
		/// Countdown to FadeAndDie. Initialize sets -1, which the JUST_TEXT and CREDIT cases treat
		/// as off; ACHIEVEMENT_ADD counts down only positive values. Combo meters start at 0.8 and
		/// get a final value in PostInitialize.
		/// </summary>
		public float death_timer;
		/// <summary>
		/// For ACHIEVEMENT_ADD, a one-shot request to play the complete_wave cue once alpha passes
		/// 0.5. Update clears it when the cue plays.
		/// </summary>
		public bool flash;
		public bool paused;
	
		/// <summary>
		/// Counter whose meaning depends on type. Combo meters show it as the combo size and derive
		/// their text scale and lifetime from total/5. SCORE_TOTAL stores the last game.score_total
		/// here so it can detect increases.
		/// </summary>
		public long total;
		/// <summary>
		/// Used by the combo meters as a chain count. Above 1 it adds an "Nx Chain!" line to the
		/// drawing and 0.3 to the lifetime in PostInitialize.
		/// </summary>
		public int tex_index;
	
		/// <summary>
		/// Binds the element to the game whose state and draw calls it uses. The element stays dead
		/// until Create runs Initialize.
		/// </summary>
		public UIElement(RGame g)
		{
			game = g;
			alive = false;
		}
	
		/// <summary>
		/// Geometry of the tick ring in DrawLevelProgress: INCREMENTS ticks, ANGLE_INC apart, at
		/// radius SEGMENT_DIST from position. These fields are static but not readonly, and
		/// ANGLE_INC is computed once when the type initializes, so a later change to INCREMENTS
		/// does not change ANGLE_INC.
		/// </summary>
		public static int INCREMENTS = 48;
		public static float ANGLE_INC = RGame.DEGREES_360 / INCREMENTS;
		public static float SEGMENT_DIST = 477.5f;
	
		/// <summary>
		/// Each text-taking overload calls the base Create first, because it resets all three
		/// display strings; assigning the text afterwards keeps it.
		/// </summary>
		public void Create(Vector2 pos, int e_num, int s, UIElementType ut, int o, string s1)
		{
			Create(pos,e_num,s,ut,o);
			display_string = s1;
		}
		public void Create(Vector2 pos, int e_num, int s, UIElementType ut, int o, string s1, string s2)
		{
			Create(pos,e_num,s,ut,o);
			display_string = s1;
			display_string2 = s2;
		}
		public void Create(Vector2 pos, int e_num, int s, UIElementType ut, int o, string s1, string s2, string s3)
		{
			Create(pos,e_num,s,ut,o);
			display_string = s1;
			display_string2 = s2;
			display_string3 = s3;
		}
		/// <summary>
		/// Stores placement and identity, clears the text, then calls Initialize. type must be
		/// assigned before Initialize because Initialize's switch reads it. Calling Create again
		/// reuses this object and resets all animation state.
		/// </summary>
		public void Create(Vector2 pos, int e_num, int s, UIElementType ut, int o)
		{
			position = pos;
			type = ut;
			element_num = e_num;
			sort = s;
			display_string = string.Empty;
			display_string2 = string.Empty;
			display_string3 = string.Empty;
			owner = o;
			Initialize();
		}
		
		/// <summary>
		/// Resets the shared state to a fresh fade-in from alpha 0, then applies per-type defaults.
		/// It leaves total, tex_index, position and the strings alone, so a caller reusing an
		/// element must set those itself.
		/// </summary>
		public void Initialize()
		{
			alive = true;
	        menu = false;
	        unlocked = true;
			alpha = 0.0f;
			fade_in = true;
			fade_die = false;
			done_fading = false;
			flash = false;
			paused = true;
	        fade_speed = 4.0f;
	        anim_state = 0.0f;
			anim_state2 = 0.0f;
			anim_state3 = 0.0f;
	        anim_state4 = 0.0f;
			
			rotation = 0.0f;
			// -1 switches off the death countdown for the types that test death_timer > -1.
			death_timer = -1.0f;
			switch (type)
			{
			case UIElementType.LEVEL_UP:
				fade_speed = 1.0f;
				break;
			case UIElementType.COMBO_METER:
			case UIElementType.COMBO_METER2:
				// Starting lifetime for combo meters; PostInitialize replaces it once total and
				// tex_index are known.
				death_timer = 0.8f;
				break;
			case UIElementType.HOW_TO_PLAY:
			case UIElementType.HOW_TO_PLAY2:
			case UIElementType.HOW_TO_PLAY3:
				// Starts the how-to-play yellow overlay at full strength. Update fades anim_state3
				// by 2×FRAMETIME per update, and the DrawHowToPlay routines draw the overlay while
				// it stays above 0.
				anim_state3 = 1.0f;
				break;
			}
		}
		
		/// <summary>
		/// Recomputes the combo meters' lifetime from their final contents, so it must run after
		/// the caller assigns total and tex_index. total/5 is integer division on a long. Total 12
		/// with tex_index 3 gives 0.8 + 2 × 0.1 + 0.3 = 1.3, and total 4 with tex_index 1 gives
		/// 0.8. Other types are left unchanged.
		/// </summary>
		public void PostInitialize()
		{
			switch (type)
			{
			case UIElementType.COMBO_METER:
				death_timer = 0.8f + ((total/5) * 0.1f) + (tex_index <= 1 ? 0.0f : 0.3f);
				break;
			case UIElementType.COMBO_METER2:
				death_timer = 0.8f + ((total/5) * 0.1f) + (tex_index <= 1 ? 0.0f : 0.3f);
				break;
			}
		}
		
		//
		// Update
		//
		public void Update()
		{
			// Fade step shared by every type. alpha moves by fade_speed × FRAMETIME and is clamped
			// to 0..1. Only a fade_die element sitting at alpha 0 dies, and the alive test makes
			// the owner's num_elements drop once even if Update keeps being called.
			if (fade_in)
			{
				if (alpha < 1.0f)
				{
					alpha = Mathf.Min(1.0f,alpha+fade_speed*RGame.FRAMETIME);
				}
			}
			else
			{
				if (alpha > 0.0f)
				{
					alpha = Mathf.Max(0.0f,alpha-fade_speed*RGame.FRAMETIME);
				}
				else
				{
					if (fade_die && alive)
					{
						alive = false;
						game.ui_manager[owner].num_elements--;
					}
				}
			}
			
			// Per-type animation. Most cases advance a phase by a fixed step × FRAMETIME_RATIO,
			// wrap it at DEGREES_360 and derive the anim_state2 pulse from it. The decays use
			// FRAMETIME and clamp at 0.
			switch (type)
			{
			// anim_state3 is the ring fill that DrawLevelProgress reads. In challenge mode it is
			// game.c_speed; otherwise it is kills over the wave goal, so 12 kills of a 48 goal
			// give 0.25, which draws 12 of the 48 ticks.
			case UIElementType.LEVEL_PROGRESS:
				if (game.challenge > -1)
				{
					anim_state3 = game.c_speed;
				}
				else
				{
					anim_state3 = (float)game.enemies_killed/game.d_kill_goal;
				}
				
				// In sub_state 5, anim_state4 is pinned to 1 before the decay below, so it sits at
				// 1 - FRAMETIME while that state lasts. Once the state ends it falls to 0 over
				// about 1/FRAMETIME updates. The phase also runs three times faster in that state.
				if (game.sub_state == 5)
				{
					anim_state4 = 1.0f;
					anim_state = (anim_state + 0.15f*RGame.FRAMETIME_RATIO) % RGame.DEGREES_360;
				}
				else
				{
					anim_state = (anim_state + 0.05f*RGame.FRAMETIME_RATIO) % RGame.DEGREES_360;
				}
				anim_state4 = Mathf.Max(0.0f, anim_state4 - RGame.FRAMETIME*1.0f);
				
				anim_state2 = 0.5f + Mathf.Sin(anim_state)*0.5f;
				break;
			case UIElementType.BOOST_METER:
				// While game.slowdown holds, anim_state4 rises by 0.1 and then falls by FRAMETIME
				// in the same update. It therefore climbs toward 1 as long as FRAMETIME is below
				// 0.1, and DrawBoostMeter uses it to tint the meter yellow.
				if (game.slowdown)
				{
					anim_state4 = Mathf.Min(1.0f, anim_state4 + 0.1f);
					anim_state = (anim_state + 0.1f*RGame.FRAMETIME_RATIO) % RGame.DEGREES_360;
				}
				else
				{
					anim_state = (anim_state + 0.05f*RGame.FRAMETIME_RATIO) % RGame.DEGREES_360;
				}
				// Copies player 0's boost_meter into anim_state3, the fill fraction that sets the
				// meter bar's width and offset in DrawBoostMeter.
				anim_state3 = game.player_manager.player[0].boost_meter;
				anim_state4 = Mathf.Max(0.0f, anim_state4 - RGame.FRAMETIME*1.0f);
				
				// Decays the shared game.boost_up by FRAMETIME, clamped at 0. DrawBoostMeter tints
				// the fill toward C_orange6 while the value is positive.
				game.boost_up = Mathf.Max(0.0f, game.boost_up - RGame.FRAMETIME*1.0f);
				
				anim_state2 = 0.5f + Mathf.Sin(anim_state)*0.5f;
				break;
			case UIElementType.SCORE_TOTAL:
				anim_state = (anim_state + 0.05f*RGame.FRAMETIME_RATIO) % RGame.DEGREES_360;
				anim_state2 = 0.5f + Mathf.Sin(anim_state)*0.5f;
				// A rise in game.score_total restarts the yellow flash at 1, which then decays by
				// 3×FRAMETIME per update. total keeps the score so the flash fires only when it
				// changes.
				if (game.score_total > total)
				{
					anim_state3 = 1.0f;
				}
				total = game.score_total;
				anim_state3 = Mathf.Max(0.0f, anim_state3 - RGame.FRAMETIME*3.0f);
				break;
			case UIElementType.COMBO_METER:
			case UIElementType.COMBO_METER2:
				// The lifetime from PostInitialize runs down by FRAMETIME, and the Max clamp
				// guarantees it reaches exactly 0, where the fade starts. anim_state is not
				// wrapped here: it grows by 0.004 × FRAMETIME_RATIO each update and is added
				// straight into the draw scale, so the number slowly swells while it lives.
				death_timer = Mathf.Max(0.0f, death_timer - RGame.FRAMETIME*1.0f);
				if (death_timer == 0.0f)
				{
					FadeAndDie();
				}
				anim_state += 0.004f * RGame.FRAMETIME_RATIO;
				break;
			case UIElementType.PAUSE_MENU:
				anim_state = (anim_state + 0.025f*RGame.FRAMETIME_RATIO) % RGame.DEGREES_360;
				anim_state2 = 0.5f + Mathf.Sin(anim_state)*0.5f;
				anim_state3 = Mathf.Max(0.0f, anim_state3 - RGame.FRAMETIME*3.0f);
				anim_state4 = Mathf.Max(0.0f, anim_state4 - RGame.FRAMETIME*3.0f);
				break;
			// anim_state3 starts at 1 from Initialize and, like anim_state4, falls by 2×FRAMETIME
			// per update and clamps at 0.
			case UIElementType.HOW_TO_PLAY:
			case UIElementType.HOW_TO_PLAY2:
			case UIElementType.HOW_TO_PLAY3:
				anim_state = (anim_state + 0.05f*RGame.FRAMETIME_RATIO) % RGame.DEGREES_360;
				anim_state2 = 0.5f + Mathf.Sin(anim_state)*0.5f;
				anim_state3 = Mathf.Max(0.0f, anim_state3 - RGame.FRAMETIME*2.0f);
				anim_state4 = Mathf.Max(0.0f, anim_state4 - RGame.FRAMETIME*2.0f);
				break;
			case UIElementType.LEVEL_UP:
				// Two phases on anim_state3, which DrawLevelUp adds to the text scale. First it
				// grows by 0.0008 × FRAMETIME_RATIO up to 0.07, about 88 updates at ratio 1;
				// crossing 0.07 sets a full flash and doubles fade_speed from 1 to 2. In the
				// second phase the flash decays by FRAMETIME while the scale keeps growing, and
				// FadeAndDie starts once the flash reaches 0.
				if (anim_state3 < 0.07f)
				{
					anim_state3 += 0.0008f*RGame.FRAMETIME_RATIO;
					if (anim_state3 >= 0.07f)
					{
						anim_state4 = 1.0f;
						fade_speed = 2.0f;
					}
				}
				else
				{
					anim_state4 = Mathf.Max(0.0f, anim_state4 - RGame.FRAMETIME*1.0f);
					anim_state3 += 0.0008f*RGame.FRAMETIME_RATIO;
					if (anim_state4 == 0.0f)
					{
						FadeAndDie();
					}
				}
				break;
			case UIElementType.FIREBALL:
				anim_state = (anim_state + 0.05f*RGame.FRAMETIME_RATIO) % RGame.DEGREES_360;
				anim_state2 = 0.5f + Mathf.Sin(anim_state)*0.5f;
				break;
			case UIElementType.RALVELIA:
				anim_state = (anim_state + 0.05f*RGame.FRAMETIME_RATIO) % RGame.DEGREES_360;
				anim_state2 = 0.5f + Mathf.Sin(anim_state)*0.5f;
				break;
			case UIElementType.MAIN_MENU:
			case UIElementType.DIFFICULTY_SELECT:
				anim_state = (anim_state + 0.05f*RGame.FRAMETIME_RATIO) % RGame.DEGREES_360;
				anim_state2 = 0.5f + Mathf.Sin(anim_state)*0.5f;
				anim_state3 = Mathf.Max(0.0f, anim_state3 - RGame.FRAMETIME*3.0f);
                anim_state4 = Mathf.Max(0.0f, anim_state4 - RGame.FRAMETIME * 3.0f);
				break;
				
			case UIElementType.JUST_TEXT:
			case UIElementType.JUST_TEXT_MINOR:
				anim_state = (anim_state + 0.05f*RGame.FRAMETIME_RATIO) % RGame.DEGREES_360;
				anim_state2 = 0.5f + Mathf.Sin(anim_state)*0.5f;
				anim_state3 = Mathf.Max(0.0f, anim_state3 - RGame.FRAMETIME*3.0f);
				anim_state4 = Mathf.Max(0.0f, anim_state4 - RGame.FRAMETIME*3.0f);
				
				// The death countdown runs only when a caller has set death_timer above -1. With
				// the Initialize default of -1, the text never fades out on its own.
				if (death_timer > -1.0f)
				{
					death_timer = Mathf.Max(0.0f, death_timer - RGame.FRAMETIME);
					if (death_timer == 0.0f)
					{
						FadeAndDie();
					}
				}
				break;
			case UIElementType.CREDIT:
			case UIElementType.CREDIT_TITLE:
				anim_state = (anim_state + 0.05f*RGame.FRAMETIME_RATIO) % RGame.DEGREES_360;
				anim_state2 = 0.5f + Mathf.Sin(anim_state)*0.5f;
				anim_state4 = Mathf.Max(0.0f, anim_state4 - RGame.FRAMETIME);
				
				// While anim_state4 is still above 0 it works as a start delay: alpha is forced to
				// 0 after the fade step and the credit does not move. After the delay the credit
				// scrolls by 0.75 × FRAMETIME_RATIO per update while the normal fade raises alpha.
				if (anim_state4 <= 0.0f)
				{
					position.y -= 0.75f*RGame.FRAMETIME_RATIO;
				}
				else
				{
					alpha = 0.0f;
				}
				
				if (death_timer > -1.0f)
				{
					death_timer = Mathf.Max(0.0f, death_timer - RGame.FRAMETIME);
					if (death_timer == 0.0f)
					{
						FadeAndDie();
					}
				}
				break;
				
			case UIElementType.WAVE_SELECT:
			case UIElementType.CHALLENGE_SELECT:
				anim_state = (anim_state + 0.05f*RGame.FRAMETIME_RATIO) % RGame.DEGREES_360;
				anim_state2 = 0.5f + Mathf.Sin(anim_state)*0.5f;
				
				// anim_state3 eases toward 1 while game.show_challenge_info is set and back toward
				// 0 otherwise, at 3×FRAMETIME per update and clamped to 0..1.
				if (game.show_challenge_info)
				{
					anim_state3 = Mathf.Min(1.0f, anim_state3 + RGame.FRAMETIME * 3.0f);
				}
				else
				{
					anim_state3 = Mathf.Max(0.0f, anim_state3 - RGame.FRAMETIME * 3.0f);
				}
				anim_state4 = Mathf.Max(0.0f, anim_state4 - RGame.FRAMETIME * 2.0f);
				break;
			case UIElementType.ACHIEVEMENT_ADD:
				// anim_state4 is a start delay. While it is positive, alpha is held at 0, so
				// DrawAchievementAdd draws nothing and the normal fade-in cannot begin.
				if (anim_state4 > 0.0f)
				{
					alpha = 0.0f;
					anim_state4 = Mathf.Max(0.0f, anim_state4 - RGame.FRAMETIME);
				}
				else
				{
					// When flash is set, the complete_wave cue plays on the first update after the
					// delay in which alpha exceeds 0.5. Clearing flash stops it from playing
					// again.
					if (flash && alpha > 0.5f)
					{
						flash = false;
						game.audio.PlayCue((int)SoundEffect.complete_wave);
					}
					anim_state = (anim_state + 0.08f*RGame.FRAMETIME_RATIO) % RGame.DEGREES_360;
					anim_state2 = 0.5f + 0.5f*Mathf.Sin(anim_state);
					
					// Only a positive death_timer counts down here, so the Initialize value of -1
					// leaves the pop-up with no timed fade-out.
					if (death_timer > 0.0f)
					{
						death_timer = Mathf.Max(0.0f, death_timer - RGame.FRAMETIME);
						if (death_timer <= 0.0f)
						{
							FadeAndDie();
						}
					}
				}
				break;
			case UIElementType.READY_GO:
				anim_state = (anim_state + 0.05f*RGame.FRAMETIME_RATIO) % RGame.DEGREES_360;
				anim_state2 = 0.5f + Mathf.Sin(anim_state)*0.5f;
				// anim_state3 adds up FRAMETIME as a clock. When it reaches 1, the element sets a
				// full flash and starts fading, and the !fade_die test keeps this from repeating
				// on later updates. DrawReadyGo switches from READY to GO! at the same moment,
				// because it branches on fade_die.
				anim_state3 += RGame.FRAMETIME;
				if (anim_state3 >= 1.0f && !fade_die)
				{
					anim_state4 = 1.0f;
					FadeAndDie();
				}
				// Runs after the trigger in the same update, so the GO! flash already starts at 1
				// - 2×FRAMETIME.
				anim_state4 = Mathf.Max(0.0f, anim_state4 - RGame.FRAMETIME * 2.0f);
				break;
			// Types with no case of their own, such as SURVIVAL_SELECT and the options, graphics,
			// more-games and achievement menus, get a slow pulse plus decays of anim_state3 and
			// anim_state4.
			default:
				anim_state = (anim_state + 0.025f*RGame.FRAMETIME_RATIO) % RGame.DEGREES_360;
				anim_state2 = 0.5f + Mathf.Sin(anim_state)*0.5f;
				anim_state3 = Mathf.Max(0.0f, anim_state3 - RGame.FRAMETIME*3.0f);
                anim_state4 = Mathf.Max(0.0f, anim_state4 - RGame.FRAMETIME * 3.0f);
				break;
			}
		}
		
		/// <summary>
		/// Switches the element to fading out, with death when alpha arrives at 0; Update does the
		/// rest. Calling it again only sets the same flags. The element keeps drawing while it
		/// fades.
		/// </summary>
		public void FadeAndDie()
		{
			fade_die = true;
			fade_in = false;
		}
	
		//
		// Drawing
		//
		public void Draw()
		{
			// Calls the one draw routine for type. CHALLENGE_SELECT and SURVIVAL_SELECT share
			// DrawSurvivalNew. Menu routines also hit-test the mouse, so calling Draw changes
			// game.mouse_menu_selection as well as drawing.
			switch (type)
			{
			case UIElementType.LEVEL_PROGRESS:
				DrawLevelProgress();
				break;
			case UIElementType.BOOST_METER:
				DrawBoostMeter();
				break;
			case UIElementType.SCORE_TOTAL:
				DrawScoreTotal();
				break;
			case UIElementType.COMBO_METER:
				DrawComboMeter();
				break;
			case UIElementType.COMBO_METER2:
				DrawComboMeter2();
				break;
			case UIElementType.LEVEL_UP:
				DrawLevelUp();
				break;
			case UIElementType.READY_GO:
				DrawReadyGo();
				break;
			case UIElementType.PAUSE_MENU:
				DrawPauseMenu();
				break;
			case UIElementType.FIREBALL:
				DrawFireball();
				break;
			case UIElementType.RALVELIA:
				DrawRalvelia();
				break;
			case UIElementType.DIFFICULTY_SELECT:
				DrawDifficultySelect();
				break;
			case UIElementType.MAIN_MENU:
				DrawMainMenu();
				break;
			case UIElementType.JUST_TEXT:
				DrawJustText();
				break;
			case UIElementType.JUST_TEXT_MINOR:
				DrawJustTextMinor();
				break;
			case UIElementType.CREDIT:
				DrawCredit();
				break;
			case UIElementType.CREDIT_TITLE:
				DrawCreditTitle();
				break;
			case UIElementType.WAVE_SELECT:
				DrawWavesNew();
				break;
			case UIElementType.CHALLENGE_SELECT:
				DrawSurvivalNew();
				break;
			case UIElementType.HOW_TO_PLAY:
				DrawHowToPlay();
				break;
			case UIElementType.HOW_TO_PLAY2:
				DrawHowToPlay2();
				break;
			case UIElementType.HOW_TO_PLAY3:
				DrawHowToPlay3();
				break;
			case UIElementType.SURVIVAL_SELECT:
				DrawSurvivalNew();
				break;
			case UIElementType.OPTIONS_MENU:
				DrawOptionsMenu();
				break;
			case UIElementType.GRAPHICS_MENU:
				DrawGraphicsMenu();
				break;
			case UIElementType.MORE_GAMES:
				DrawMoreGames();
				break;
			case UIElementType.ACHIEVEMENT_MENU:
				DrawAchievementMenu();
				break;
			case UIElementType.ACHIEVEMENT_ADD:
				DrawAchievementAdd();
				break;
			}
		}
	
		/// <summary>
		/// First how-to-play page. It draws two panels 270 either side of position, chosen by
		/// game.how_to_play_stage (0 gives one pair, any other value the other pair), a pulsing
		/// prompt 275 below screen centre, and the yellow overlay while anim_state3 is above 0.
		/// </summary>
		public void DrawHowToPlay()
		{
			Vector2 c = position;
			DrawUIBG(c, 250);
			
			if (game.how_to_play_stage == 0)
			{
				DrawTutorialPanel(c - Vector2.right*270.0f, "Movement", "MOVE THE FIREBALL", "DODGE BLUE ENEMIES", (int)AtlasIndex.TUT_CONTROLS1, true);
				DrawTutorialPanel(c + Vector2.right*270.0f, "Meltdown Mode", "SLOW DOWN THE ACTION", "MULTI-TOUCH TO ACTIVATE", (int)AtlasIndex.TUT_CONTROLS2, true);
			}
			else
			{
				DrawTutorialPanel(c - Vector2.right*270.0f, "Destroy Enemies", "RED BOMBS KILL ENEMIES", "HIT BOMB OR IGNITE TIMER", (int)AtlasIndex.TUT_BOMB, false);
				DrawTutorialPanel(c + Vector2.right*270.0f, "Collect Sparks", "DROPPED BY ENEMIES", "FILL MELTDOWN METER", (int)AtlasIndex.TUT_SPARKS, false);
			}
			
			Color temp = Color.Lerp(game.C_blue5, game.C_blue6, anim_state2*0.5f);
			Color temp2 = game.C_blue1;
			c.y = RGame.SCREEN_CENTER.y + 275.0f;
	        
			DrawStringSmallShadow("TAP TO CONTINUE", c, 0.9f, StringOffset.CENTER, temp, temp2, 255.0f);
			
			if (anim_state3 > 0.0f)
			{
				game.DrawQuadUI(position, 800.0f, 250.0f, game.C_yellow5, anim_state3, (int)AtlasIndex.UI_BOXGRADIENT2);
			}
		}
		
		/// <summary>
		/// Single centred panel. Stage 2 shows the combo panel and any other stage the reminder
		/// panel. The combo threshold in the text is 50, or 25 when game.practice is set, the same
		/// numbers DrawDifficultySelect shows.
		/// </summary>
		public void DrawHowToPlay2()
		{
			Vector2 c = position;
			DrawUIBG(c, 250);
			
			if (game.how_to_play_stage == 2)
			{
				DrawTutorialPanel(c, "Novas", "CREATED BY LARGE COMBOS (" + (!game.practice ? 50 : 25).ToString() + " OR MORE)", "HIT TO ACTIVATE", (int)AtlasIndex.TUT_NOVA, false);
			}
			else
			{
				DrawTutorialPanel(c, "Meltdown Reminder", "MELTDOWN METER IS LIMITED", "COLLECT SPARKS TO FILL", (int)AtlasIndex.TUT_MELTDOWN, false);
			}
			
			Color temp = Color.Lerp(game.C_blue5, game.C_blue6, anim_state2*0.5f);
			Color temp2 = game.C_blue1;
			c.y = RGame.SCREEN_CENTER.y + 275.0f;
	        
			DrawStringSmallShadow("TAP TO CONTINUE", c, 0.9f, StringOffset.CENTER, temp, temp2, 255.0f);
			
			if (anim_state3 > 0.0f)
			{
				game.DrawQuadUI(position, 800.0f, 250.0f, game.C_yellow5, anim_state3, (int)AtlasIndex.UI_BOXGRADIENT2);
			}
		}
		
		/// <summary>
		/// Single panel drawn in mono style (shadowed, tinted texture), with the same prompt and
		/// overlay as the other pages.
		/// </summary>
		public void DrawHowToPlay3()
		{
			Vector2 c = position;
			DrawUIBG(c, 250);
			
			DrawTutorialPanel(c, "Meltdown Reminder",
			                  "MULTI-TOUCH TO ACTIVATE",
			                  "SLOW DOWN THE ACTION", 63, true);
			
			Color temp = Color.Lerp(game.C_blue5, game.C_blue6, anim_state2*0.5f);
			Color temp2 = game.C_blue1;
			c.y = RGame.SCREEN_CENTER.y + 275.0f;
	        
			DrawStringSmallShadow("TAP TO CONTINUE", c, 0.9f, StringOffset.CENTER, temp, temp2, 255.0f);
			
			if (anim_state3 > 0.0f)
			{
				game.DrawQuadUI(position, 800.0f, 250.0f, game.C_yellow5, anim_state3, (int)AtlasIndex.UI_BOXGRADIENT2);
			}
		}
	
		/// <summary>
		/// Lays out a panel column around pos: the title bar at y offset −215, the image at −20
		/// (−215 + 195), then two text lines at +170 and +215. In mono style the texture is drawn
		/// twice, a dark copy offset by 2 as a shadow and a pulsing tint on top. Otherwise a tinted
		/// 203×153 box frames a white 200×150 image.
		/// </summary>
		public void DrawTutorialPanel(Vector2 pos, string title, string s1, string s2, int tex, bool mono)
		{
			Color temp;
			Color temp2;
			Vector2 c = pos - Vector2.up*215.0f;
			
			DrawTitleBar2(c, title);
			
			c.y += 195.0f;
			
			temp = Color.Lerp(game.C_orange5, game.C_orange6, anim_state2*0.5f);
			temp2 = game.C_orange2;
			
			if (mono)
			{
				game.DrawQuadUI(c + Vector2.one*2.0f, 200.0f, 150.0f, temp2, alpha, tex);
				game.DrawQuadUI(c, 200.0f, 150.0f, temp, alpha, tex);
			}
			else
			{
				game.DrawQuadUI(c, 203.0f, 153.0f, temp, alpha, (int)AtlasIndex.UI_BOX128);
				game.DrawQuadUI(c, 200.0f, 150.0f, game.C_white7, alpha, tex);
			}
			
			c.y += 190.0f;
	        
			DrawStringSmallShadow(s1, c, 1.0f, StringOffset.CENTER, temp, temp2, 255.0f);
			
			c.y += 45.0f;
	        
			DrawStringSmallShadow(s2, c, 1.0f, StringOffset.CENTER, temp, temp2, 255.0f);
		}
	
		
		/// <summary>
		/// Rules page that DrawSurvivalNew shows in sub_state 3; game.survival picks which of the
		/// two rule sets appears. The backdrop centres on the screen, text starts 215 above
		/// position, the four help items are 110 apart, and DONE sits at screen centre +300 with
		/// selection 0.
		/// </summary>
		public void DrawSurvivalRules()
		{
			Vector2 pos = RGame.SCREEN_CENTER;
			DrawUIBG(pos, 250);
			
			pos = position - Vector2.up*215.0f;
			
			if (game.survival)
			{
				DrawTitleBar2(pos, "SURVIVAL RULES");
				
				pos.y += 65.0f;
				
				DrawHelpItem(pos, "OBJECTIVE", "Survive as long as possible", "Speed and difficulty increase over time", string.Empty);
				pos.y += 110.0f;
				DrawHelpItem(pos, "SCORING", "10,000 points per second you survive", "500 points per Spark collected and Enemy destroyed", string.Empty);
				pos.y += 110.0f;
				DrawHelpItem(pos, "STRATEGY", "Focus on survival above all else", "Large combos have no scoring benefit", string.Empty);
				pos.y += 110.0f;
				DrawHelpItem(pos, "ENEMY LIFETIME", "Enemies self-destruct after 30 seconds", string.Empty, string.Empty);
			}
			else
			{
				DrawTitleBar2(pos, "COUNTDOWN RULES");
				
				pos.y += 65.0f;
				
				DrawHelpItem(pos, "OBJECTIVE", "Score as high as possible in 3 minutes", "Speed and difficulty increase over time", string.Empty);
				pos.y += 110.0f;
				DrawHelpItem(pos, "SCORING", "Exponential scoring for large combos", "Spark score increases for every 5 you collect", string.Empty);
				pos.y += 110.0f;
				DrawHelpItem(pos, "STRATEGY", "Large combos are the key to high scores", "Wait to destroy Enemies until in large groups", string.Empty);
				pos.y += 110.0f;
				DrawHelpItem(pos, "SURVIVAL BONUS", "20 percent score bonus for surviving all 3 minutes", string.Empty, string.Empty);
			}
			pos.y = RGame.SCREEN_CENTER.y + 300.0f;
			
			SelectAndDrawSmallItem("DONE", pos, 0, false);
		}
	
		/// <summary>
		/// Waves counterpart of DrawSurvivalRules, with the same layout and DONE at selection 0.
		/// </summary>
		public void DrawWavesRules()
		{
			Vector2 pos = RGame.SCREEN_CENTER;
			DrawUIBG(pos, 250);
			
			pos = position - Vector2.up*215.0f;
			
			DrawTitleBar2(pos, "WAVES RULES");
			
			pos.y += 65.0f;
			
			DrawHelpItem(pos, "OBJECTIVE", "Progress through 8 waves by reaching kill goals", "Each wave has increasingly difficult settings", string.Empty);
			pos.y += 110.0f;
			DrawHelpItem(pos, "SCORING", "Exponential scoring for large combos", "Spark score increases for every 5 you collect", string.Empty);
			pos.y += 110.0f;
			DrawHelpItem(pos, "STRATEGY", "Balance survival and high-scoring combos", "When close to the end of a wave, try for a large combo", string.Empty);
			pos.y += 110.0f;
			DrawHelpItem(pos, "WAVE COMPLETION BONUS", "Wave Number times 100,000 points", string.Empty, string.Empty);
			
			pos.y = RGame.SCREEN_CENTER.y + 300.0f;
			SelectAndDrawSmallItem("DONE", pos, 0, false);
		}
	
		/// <summary>
		/// Backdrop made of two translucent boxes, 800 and 600 wide and sz high at 60% of alpha,
		/// edged by two 3-high lines placed sz + 2 from the centre and coloured by the anim_state2
		/// pulse.
		/// </summary>
		public void DrawUIBG(Vector2 pos, float sz)
		{
			game.DrawQuadUI(pos, 800.0f, sz, game.C_blue2, 0.6f*alpha, (int)AtlasIndex.UI_BOX128);
			game.DrawQuadUI(pos, 600.0f, sz, game.C_blue1, 0.6f*alpha, (int)AtlasIndex.UI_BOXGRADIENT2);
			Color temp2 = Color.Lerp(game.C_orange5, game.C_yellow4, anim_state2);
			
			game.DrawQuadUI(pos - Vector2.up*(sz+2.0f), 800.0f, 3.0f, temp2, alpha, (int)AtlasIndex.UI_BOXGRADIENT3);
			game.DrawQuadUI(pos + Vector2.up*(sz+2.0f), 800.0f, 3.0f, temp2, alpha, (int)AtlasIndex.UI_BOXGRADIENT3);
		}
		
		
		/// <summary>
		/// Draws a heading at scale 1.2 and up to three body lines at 0.9, each 30 below the last.
		/// s3 and s4 equal to string.Empty are skipped and take no space, so an item has one to
		/// three body lines.
		/// </summary>
		public void DrawHelpItem(Vector2 pos, string s1, string s2, string s3, string s4)
		{
			Color temp = Color.Lerp(game.C_blue5, game.C_blue6, anim_state2*0.5f);
			Color temp2 = game.C_blue1;
			Color temp3 = Color.Lerp(game.C_orange5, game.C_orange6, anim_state2*0.5f);
			Color temp4 = game.C_orange3;
			DrawStringSmallShadow(s1, pos, 1.2f, StringOffset.CENTER, temp3, temp4, 255.0f);
			pos.y += 30.0f; 
			DrawStringSmallShadow(s2, pos, 0.9f, StringOffset.CENTER, temp, temp2, 255.0f);
			
			if (s3 != string.Empty)
			{
				pos.y += 30.0f;
				DrawStringSmallShadow(s3, pos, 0.9f, StringOffset.CENTER, temp, temp2, 255.0f);
			}
			if (s4 != string.Empty)
			{
				pos.y += 30.0f;
				DrawStringSmallShadow(s4, pos, 0.9f, StringOffset.CENTER, temp, temp2, 255.0f);
			}
		}
		
		/// <summary>
		/// Two horizontal bars of the same width, the inner one 0.05 smaller in both scales, so c1
		/// shows as a rim around c2. Each colour's own alpha is replaced by the element's alpha.
		/// </summary>
		public void DrawBar(Vector2 pos, float sz, float w, Color c1, Color c2)
		{
			Color temp = c1;
			temp.a = alpha;
			game.DrawSpriteBarHorizontal(pos, sz, sz, w, temp, (int)AtlasIndex.UI_CIRCLE128);
			
			temp = c2;
			temp.a = alpha;
			game.DrawSpriteBarHorizontal(pos, sz-0.05f, sz-0.05f, w, temp, (int)AtlasIndex.UI_CIRCLE128);
		}
		
		/// <summary>
		/// Section title on an orange bar. DrawTitleBar2 differs only in drawing the text at scale
		/// 0.8 instead of 1.0.
		/// </summary>
		public void DrawTitleBar(Vector2 pos, string s)
		{
			DrawBar(pos, 0.4f, 3.5f, game.C_orange3, game.C_orange4);
			Color temp = Color.Lerp(game.C_red2, game.C_red3, anim_state2);
			DrawStringLarge(s, pos + Vector2.up*1.0f, 1.0f, StringOffset.CENTER, temp, 255.0f);
		}

		public void DrawTitleBar2(Vector2 pos, string s)
		{
			DrawBar(pos, 0.4f, 3.5f, game.C_orange3, game.C_orange4);
			Color temp = Color.Lerp(game.C_red2, game.C_red3, anim_state2);
			DrawStringLarge(s, pos + Vector2.up*1.0f, 0.8f, StringOffset.CENTER, temp, 255.0f);
		}
		
		/// <summary>
		/// Red bar showing a score formatted by game.ConvertToScore, with text at scale 0.8.
		/// </summary>
		public void DrawScoreBar(Vector2 pos, long score, int selection)
		{
			DrawBar(pos, 0.4f, 3.5f, game.C_red2, game.C_red3);
	        
			Color temp = Color.Lerp(game.C_orange5, game.C_yellow6, anim_state2*0.5f);
			
			DrawStringLarge(game.ConvertToScore(score), pos + Vector2.up*1.0f, 0.8f, StringOffset.CENTER, temp, 255.0f);
		}
		
		/// <summary>
		/// Stage-select screen for the two challenge modes, or the rules page in sub_state 3.
		/// game.survival switches the title, the composite best score, the stage names and whether
		/// the extras column shows a time or a number. Selections 0..SURVIVALS-1 are stages, 8 is
		/// START, 9 RULES and 10 BACK, and they must stay distinct for the hit tests.
		/// </summary>
		public void DrawSurvivalNew()
		{
			if (game.sub_state == 3)
			{
				DrawSurvivalRules();
				return;
			}
			Vector2 pos = position - Vector2.up*300.0f;
			DrawTitleBar(pos - Vector2.right*270.0f, (!game.survival ? "COUNTDOWN" :  "SURVIVAL"));
			DrawScoreBar(pos + Vector2.right*270.0f, (!game.survival ? game.stats.composite_countdown : game.stats.composite_survival), 11);
			
			pos.x -= 270.0f;
			pos.y += 50.0f;
			DrawStringSmallShadow("STAGE SELECT", pos, 1.0f, StringOffset.CENTER, game.C_orange4, game.C_orange2, 255.0f);
	        
			pos.y += 60.0f;
			int sc;
			for (sc = 0; sc < RGame.SURVIVALS; sc++)
			{
				// Stage names come from one shared list. Countdown uses indices from 0, and
				// survival shifts them by RGame.CHALLENGES, so the first survival stage is
				// GetChallengeName(CHALLENGES).
				SelectAndDrawToggleItem(game.GetChallengeName(sc + (!game.survival ? 0 : RGame.CHALLENGES)), pos, sc, false);
				pos.y += 75.0f;
			}
				
			pos.y = position.y - 250.0f;
			pos.x = position.x + 270.0f;
			DrawStringSmallShadow("BEST STAGE SCORES", pos, 1.0f, StringOffset.CENTER, game.C_orange4, game.C_orange2, 255.0f);
			
			Color temp5 = Color.Lerp(game.C_blue5, game.C_blue6, anim_state2*0.5f);
			Color temp6 = game.C_blue1;
			Color temp7 = Color.Lerp(game.C_blue4, game.C_blue5, anim_state2*0.5f);
			
			pos.y += 40.0f;
			
			// Ten rows read from game.sb_scores and game.sb_extras, 36 apart, with a stripe behind
			// every odd row. Both arrays need at least ten entries.
			for (int i = 0; i < 10; i++)
			{
				if (i%2 == 1)
				{
					game.DrawQuadUI(pos, 300.0f, 18.0f, game.C_blue2, alpha, (int)AtlasIndex.UI_BOXGRADIENT2);
				}
				DrawStringSmallShadow(game.ConvertToScore(game.sb_scores[i]), pos - Vector2.right*0.0f, 0.8f, StringOffset.RIGHT, temp5, temp6, 255.0f);
				DrawStringSmallShadow(!game.survival ? game.sb_extras[i].ToString() : game.FloatToStringTime(game.sb_extras[i]), pos + Vector2.right*50.0f, 0.8f, StringOffset.LEFT, temp7, temp6, 255.0f);
				pos.y += 36.0f;
			}
			
			pos.x = position.x;
			pos.y = position.y + 165.0f;
			DrawStringSmallShadow("STAGE INFO: " + game.GetStageDescription(), pos, 0.8f, StringOffset.CENTER, temp5, temp6, 255.0f);
			
			pos.x = position.x;
			pos.y = position.y + 225.0f;
			SelectAndDrawLargeItem("START", pos, 8, false);
			
			pos.x = position.x;
			pos.y += 75.0f;
			SelectAndDrawSmallItem("RULES", pos + Vector2.right*270.0f, 9, false);
			SelectAndDrawSmallItem("BACK", pos - Vector2.right*270.0f, 10, false);
		}
		
		/// <summary>
		/// Wave-select counterpart. It shows the title WAVES, the best score from sb_scores[0] and
		/// a grid of eight start buttons, with the same START, RULES and BACK selections 8, 9 and
		/// 10.
		/// </summary>
		public void DrawWavesNew()
		{
			if (game.sub_state == 3)
			{
				DrawWavesRules();
				return;
			}

			Vector2 pos = position - Vector2.up*300.0f;
			DrawTitleBar(pos - Vector2.right*270.0f, "WAVES");
			DrawScoreBar(pos + Vector2.right*270.0f, game.sb_scores[0], 11);
			
			pos.x -= 270.0f;
			pos.y += 50.0f;
			DrawStringSmallShadow("WAVE START SELECT", pos, 1.0f, StringOffset.CENTER, game.C_orange4, game.C_orange2, 255.0f);
	        
			pos.y += 70.0f;
			
			int sc;
			// Two columns of four, 90 apart: waves 1–4 are selections 0–3 on the left and waves
			// 5–8 are 4–7 on the right. A button is faded and skips hit-testing when its selection
			// index is above game.stats.high_wave_unlocked, so with a value of 2 only waves 1–3
			// are live.
			for (sc = 0; sc < 4; sc++)
			{
				SelectAndDrawToggleItem2((sc + 1).ToString(), pos - Vector2.right*100.0f, sc, (game.stats.high_wave_unlocked < sc));
				SelectAndDrawToggleItem2((sc + 5).ToString(), pos + Vector2.right*100.0f, sc+4, (game.stats.high_wave_unlocked < sc+4));
				pos.y += 90.0f;
			}
				
			pos.y = position.y - 250.0f;
			pos.x = position.x + 270.0f;
			DrawStringSmallShadow("BEST TOTAL SCORES", pos, 1.0f, StringOffset.CENTER, game.C_orange4, game.C_orange2, 255.0f);
			
			Color temp5 = Color.Lerp(game.C_blue5, game.C_blue6, anim_state2*0.5f);
			Color temp6 = game.C_blue1;
			Color temp7 = Color.Lerp(game.C_blue4, game.C_blue5, anim_state2*0.5f);
			
			pos.y += 40.0f;
			
			for (int i = 0; i < 10; i++)
			{
				if (i%2 == 1)
				{
					game.DrawQuadUI(pos, 300.0f, 18.0f, game.C_blue2, alpha, (int)AtlasIndex.UI_BOXGRADIENT2);
				}
				DrawStringSmallShadow(game.ConvertToScore(game.sb_scores[i]), pos - Vector2.right*0.0f, 0.8f, StringOffset.RIGHT, temp5, temp6, 255.0f);
				DrawStringSmallShadow(game.sb_extras[i].ToString(), pos + Vector2.right*50.0f, 0.8f, StringOffset.LEFT, temp7, temp6, 255.0f);
				pos.y += 36.0f;
			}
			
			pos.x = position.x;
			pos.y = position.y + 165.0f;
			DrawStringSmallShadow("WAVE INFO: " + game.GetStageDescription(), pos, 0.8f, StringOffset.CENTER, temp5, temp6, 255.0f);
			
			pos.x = position.x;
			pos.y = position.y + 225.0f;
			SelectAndDrawLargeItem("START", pos, 8, false);
			
			pos.x = position.x;
			pos.y += 75.0f;
			SelectAndDrawSmallItem("RULES", pos + Vector2.right*270.0f, 9, false);
			SelectAndDrawSmallItem("BACK", pos - Vector2.right*270.0f, 10, false);
		}

		/// <summary>
		/// The scale is 1.15 plus the growing anim_state3 from Update, and the anim_state4 flash
		/// blends the colour from blue toward yellow.
		/// </summary>
		public void DrawLevelUp()
		{

			Color temp = game.C_blue4;
			temp = Color.Lerp(temp, game.C_yellow6, anim_state4);
			Color temp2 = game.C_orange3;
			DrawStringLargeShadow(display_string, position + Vector2.up*4.0f, 1.15f + anim_state3, StringOffset.CENTER, temp, temp2, 255.0f);
		}
		
		/// <summary>
		/// Before FadeAndDie it shows READY, with colours blended by the anim_state3 clock and a
		/// text alpha_mod of 255 × min(1, 2 − 2·anim_state3): full up to 0.5, 127.5 at 0.75 and 0
		/// at 1. After fade_die it shows GO!, shrinking from scale 1.2 by a tenth of the
		/// anim_state4 flash.
		/// </summary>
		public void DrawReadyGo()
		{
			Color temp = game.C_orange3;
			Color temp2 = game.C_orange2;
			if (fade_die)
			{
				temp = Color.Lerp(temp, game.C_yellow6, anim_state4);
				game.DrawQuadUI(position, 600.0f, 30.0f, game.C_orange5, alpha, (int)AtlasIndex.UI_BOXGRADIENT2);
				game.DrawQuadUI(position + Vector2.up*31.0f, 800.0f, 1.0f, game.C_yellow7, alpha, (int)AtlasIndex.UI_BOXGRADIENT2);
				game.DrawQuadUI(position - Vector2.up*31.0f, 800.0f, 1.0f, game.C_yellow7, alpha, (int)AtlasIndex.UI_BOXGRADIENT2);
				DrawStringLargeShadow("GO!", position, 1.2f-anim_state4*0.1f, StringOffset.CENTER, temp, temp2, 255.0f);
			}
			else
			{
				temp = Color.Lerp(game.C_red1, game.C_red5, anim_state3);
				game.DrawQuadUI(position, 600.0f, 30.0f, temp, alpha, (int)AtlasIndex.UI_BOXGRADIENT2);
				temp = Color.Lerp(temp, game.C_orange6, anim_state3);
				game.DrawQuadUI(position + Vector2.up*31.0f, 800.0f, 1.0f, temp, alpha, (int)AtlasIndex.UI_BOXGRADIENT2);
				game.DrawQuadUI(position - Vector2.up*31.0f, 800.0f, 1.0f, temp, alpha, (int)AtlasIndex.UI_BOXGRADIENT2);
				DrawStringLargeShadow("READY", position, 1.1f+anim_state3*0.1f, StringOffset.CENTER, temp, temp2, 255.0f*Mathf.Min(1.0f, 2.0f-anim_state3*2.0f));
			}
		}
		
		
		/// <summary>
		/// HUD frame around position. It draws a ring of progress ticks (skipped in survival), a
		/// top bar with the timer or kill count, the stage or wave name above that bar, a bottom
		/// bar with the score, and Best Combo and Sparks columns 650 to either side.
		/// </summary>
		public void DrawLevelProgress()
		{
			// Number of ticks to draw: INCREMENTS × anim_state3, truncated, so 48 × 0.5 gives 24.
			// Tick k sits at angle ANGLE_INC × (k + 0.5), the middle of its slot.
			int adjusted_segments = (int)(INCREMENTS*anim_state3);
			
			float temp_angle;
			
			Vector2 temp_pos = Vector2.zero;
			Vector2 temp_pos2 = Vector2.zero;
			
			temp_pos2.x = 0.96f;
			temp_pos2.y = 0.76f;
			
			Color temp;
			Color temp2;
			int k;
			if (!game.survival)
			{
				// While the anim_state4 flash is active, the whole ring is drawn and faded by the
				// flash. This writes anim_state3 (1 when the flash is above 0.95, else the flash
				// value), and the next LEVEL_PROGRESS Update overwrites it.
				if (anim_state4 > 0.0f)
				{
					adjusted_segments = INCREMENTS;
					anim_state3 = anim_state4 > 0.95f ? 1.0f : anim_state4;
					temp = Color.Lerp(game.C_blue4, game.C_blue2h, anim_state2);
					temp.a = alpha*0.75f*anim_state4;
				}
				else
				{
					temp = Color.Lerp(game.C_blue4, game.C_blue2h, anim_state2);
					temp.a = alpha*0.5f;
				}
				for (k=0; k<adjusted_segments; k++)
				{
					temp_angle = ANGLE_INC*(k+0.5f);
					
					temp_pos = game.AngleToVector(temp_angle)*SEGMENT_DIST;
					game.DrawSpriteRotated(position + temp_pos, temp_pos2, temp_angle, temp, (int)AtlasIndex.TICK_ANGLE);
				}
			}
			temp = game.C_blue2h;
	        temp2 = game.C_blue1;
			temp_pos = Vector2.up*(-570.0f);
			Vector2 second = Vector2.up*(-20.0f);
			string s5;
			if (game.challenge > -1)
			{
				game.DrawSpriteBarHorizontal(position + temp_pos, 0.45f, 0.5f, 2.0f, temp, (int)AtlasIndex.UI_CIRCLE128);
				game.DrawSpriteBarHorizontal(position + temp_pos, 0.4f, 0.45f, 2.0f, temp2, (int)AtlasIndex.UI_CIRCLE128);
				s5 = game.FloatToStringTime(game.c_timer);
				// In countdown mode (not survival), the timer pulses orange once c_timer drops
				// below 30.
				if (game.c_timer < 30.0f && !game.survival)
				{
					temp = Color.Lerp(game.C_orange4, game.C_blue2h, anim_state2);
				}
				else
				{
					temp = game.C_blue3;
				}
				temp_pos.y += 3.0f;
				DrawStringSmall(s5, position + temp_pos, 1.5f, StringOffset.CENTER, temp, 255.0f);
			}
			else
			{
				game.DrawSpriteBarHorizontal(position + temp_pos, 0.45f, 0.45f, 3.0f, temp, (int)AtlasIndex.UI_CIRCLE128);
				game.DrawSpriteBarHorizontal(position + temp_pos, 0.4f, 0.4f, 3.0f, temp2, (int)AtlasIndex.UI_CIRCLE128);
				// The kill count tints toward orange by game.score_recent_fade plus the flash;
				// Color.Lerp clamps that sum to 1.
				temp = Color.Lerp(game.C_blue2h, game.C_orange4, game.score_recent_fade + anim_state4);
				temp_pos.y += 3.0f;
				s5 = game.enemies_killed.ToString() + "/" + game.d_kill_goal.ToString();
				DrawStringSmall(s5, position + temp_pos, 1.5f, StringOffset.CENTER, temp, 255.0f);
			}
			
			if (game.challenge > -1)
			{
				s5 = game.GetChallengeName(game.challenge);
				temp = game.C_blue2h;
	        	temp2 = game.C_blue1;
			}
			else
			{
				s5 = "Wave " + game.temp_wave.ToString();
				temp = game.C_blue2h;
	        	temp2 = game.C_blue1;
			}
			temp_pos.y -= 60.0f;
			DrawStringSmall(s5, position + temp_pos, 1.65f, StringOffset.CENTER, temp, 255.0f);
			
			temp_pos.y = 590.0f;
			temp = game.C_blue2h;
	        temp2 = game.C_blue1;
			game.DrawSpriteBarHorizontal(position + temp_pos, 0.45f, 0.45f, 3.0f, temp, (int)AtlasIndex.UI_CIRCLE128);
			game.DrawSpriteBarHorizontal(position + temp_pos, 0.4f, 0.4f, 3.0f, temp2, (int)AtlasIndex.UI_CIRCLE128);
			temp = game.C_blue2h;
			// Practice mode shows the fixed word "Chilled" where the score would be.
			if (!game.practice)
			{
				temp_pos.y += 2.0f;
				s5 = game.ConvertToScore(game.player_score);
				DrawStringSmall(s5, position + temp_pos, 1.5f, StringOffset.CENTER, temp, 255.0f);
			}
			else
			{
				temp_pos.y += 2.0f;
				s5 = "Chilled";
				DrawStringSmall(s5, position + temp_pos, 1.5f, StringOffset.CENTER, temp, 255.0f);
			}
			
			temp = game.C_blue2h;
	        temp2 = game.C_blue1;
			temp_pos.x = 650.0f;
			temp_pos.y = 26.0f;
			DrawStringSmall("Best Combo", position + temp_pos, 1.2f, StringOffset.CENTER, temp, 255.0f);
			temp_pos.y += 42.0f;
			DrawStringSmall(game.combo_biggest.ToString(), position + temp_pos, 1.5f, StringOffset.CENTER, temp, 255.0f);
			
			temp_pos.y += 4.0f;
			temp_pos.x = -650.0f;
			temp_pos.y = 26.0f;
			DrawStringSmall("Sparks", position + temp_pos, 1.2f, StringOffset.CENTER, temp, 255.0f);
			temp_pos.y += 42.0f;
			DrawStringSmall(game.sparks.ToString(), position + temp_pos, 1.5f, StringOffset.CENTER, temp, 255.0f);
		}
	
		/// <summary>
		/// Draws a track, then a fill 5 × anim_state3 wide whose centre moves left by (2.5 −
		/// 2.5·anim_state3) × 128; at 0.5 that is width 2.5 and a shift of 160, at 1 full width
		/// with no shift. It also draws the label, the timer or kill count on the left and a PAUSE
		/// button on the right.
		/// </summary>
		public void DrawBoostMeter()
		{
			Color temp = Color.Lerp(game.C_blue3, game.C_orange4, anim_state4);
			temp.a = alpha*0.9f;
			game.DrawSpriteBarHorizontal(position, 0.2f, 0.2f, 5.0f, temp, (int)AtlasIndex.UI_RING_GRADIENT);
			temp = Color.Lerp(game.C_orange4, game.C_orange5, anim_state2);
			
			
			// The shared boost_up value, and then the slowdown flash in anim_state4, each pull the
			// fill colour toward a brighter shade.
			if (game.boost_up > 0.0f)
			{
				temp = Color.Lerp(temp, game.C_orange6, game.boost_up);
			}
			
			
			Color temp2;
			if (anim_state4 > 0.0f)
			{
				temp2 = Color.Lerp(game.C_yellow5, game.C_yellow6, anim_state2);
				temp = Color.Lerp(temp, temp2, anim_state4);
			}
			
			temp.a = alpha;
			game.DrawSpriteBarHorizontal(position - Vector2.right*((2.5f-2.5f*anim_state3)*(128.0f)), 0.19f, 0.19f, 5.0f*anim_state3, temp, (int)AtlasIndex.CIRCLE_GLOW2);
	        
			temp = Color.Lerp(game.C_yellow6, game.C_red3, anim_state4);
			temp2 = game.C_orange2;
			
			DrawStringSmall("MELTDOWN", position + Vector2.up*1.2f, 0.8f, StringOffset.CENTER, temp, 255.0f);
			
			temp = Color.Lerp(game.C_blue5, game.C_blue6, game.pulse_out*0.5f);
			temp2 = game.C_blue1;
			string s;
			if (game.challenge > -1)
			{
				s = game.FloatToStringTime(game.c_timer);
			}
			else
			{
				s = game.enemies_killed.ToString() + "/" + game.d_kill_goal.ToString();
			}
			DrawStringSmallShadow(s, position + Vector2.up*2.0f - Vector2.right*455.0f, 0.85f, StringOffset.CENTER, temp, temp2, 255.0f);
	        
			// PAUSE uses selection 0. It is faded, and so not hit-tested, while the game is paused
			// or sub_state is neither 4 nor 5.
			SelectAndDrawMicroButton("PAUSE", position + Vector2.right*455.0f, 0, (game.paused || (game.sub_state != 4 && game.sub_state != 5)));
		}
		
		/// <summary>
		/// Draws nothing in practice mode. The score flashes yellow through anim_state3. The latest
		/// gain shows above it while game.score_recent_fade is positive, at alpha_mod 255 × min(1,
		/// 2·fade), so a fade of 0.25 gives half opacity.
		/// </summary>
		public void DrawScoreTotal()
		{
			if (!game.practice)
			{
				Color temp = Color.Lerp(game.C_orange4, game.C_orange5, anim_state2*0.5f);
				temp = Color.Lerp(temp, game.C_yellow5, anim_state3);
				
				Color temp2 = game.C_orange2;
				string s = game.ConvertToScore(game.score_total);
				DrawStringLargeShadow(s, position + Vector2.up*2.0f, 0.75f, StringOffset.CENTER, temp, temp2, 255.0f);
				
				temp = Color.Lerp(game.C_blue5, game.C_blue6, anim_state2*0.5f);
				temp2 = game.C_blue1;
				
				if (!game.practice && game.score_recent_fade > 0.0f)
				{
					s = game.ConvertToScore(game.score_recent);
					
					float scr = Mathf.Min(1.0f, game.score_recent_fade*2.0f);
					DrawStringSmallShadow(s, position - Vector2.up*40.0f, 1.0f + game.score_recent_fade*0.1f, StringOffset.CENTER, temp, temp2, 255.0f*scr);
				}
			}
		}

		/// <summary>
		/// The scale is 1 + 0.08 × (total/5) plus the growing anim_state, with integer division, so
		/// total 23 gives 1.32 plus growth. A positive total shows the number, a SuperCombo or
		/// Combo label chosen against game.SuperComboSize and an optional chain line. A zero total
		/// with a chain above 1 shows only the chain line.
		/// </summary>
		public void DrawComboMeter ()
		{
			Color temp = game.C_orange3;
			Color temp2 = game.C_red4;
			float scl = 1.0f + (0.08f * (total/5)) + anim_state;
			if (total > 0)
			{
				DrawLargeNumber((int)total, position, scl, temp2, temp, 1*alpha);
				
				if (total >= game.SuperComboSize())
				{
					temp = game.C_red4;
					DrawStringSmall("SuperCombo!", position - Vector2.up*(42.0f*scl), scl*0.7f, StringOffset.CENTER, temp, 255.0f);
				}
				else
				{
					temp = game.C_red3;
					DrawStringSmall("Combo", position - Vector2.up*(42.0f*scl), scl*0.7f, StringOffset.CENTER, temp, 255.0f);
				}
				
				if (tex_index > 1)
				{
					temp = game.C_red4;
					DrawStringSmall(tex_index.ToString() + "x Chain!", position + Vector2.up*(50.0f*scl), scl*0.8f, StringOffset.CENTER, temp, 255.0f);
				}
			}
			else if (tex_index > 1)
			{
				temp = game.C_red4;
				DrawStringSmall(tex_index.ToString() + "x Chain!", position, scl*0.9f, StringOffset.CENTER, temp, 255.0f);
			}
		}
		
		/// <summary>
		/// Nova counterpart of DrawComboMeter. It always draws the number, even 0, using the same
		/// scale rule.
		/// </summary>
		public void DrawComboMeter2 ()
		{
			Color temp = game.C_orange4;
			Color temp2 = game.C_yellow4;
			float scl = 1.0f + (0.08f * (total/5)) + anim_state;
			DrawLargeNumber((int)total, position, scl, temp, temp2, 1*alpha);
			temp = game.C_orange3;
			DrawStringSmall("Nova", position - Vector2.up*(42.0f*scl), scl*0.7f, StringOffset.CENTER, temp, 255.0f);
		}
		
		/// <summary>
		/// Draws num with digit sprites starting at AtlasIndex.GIANT0, each with a copy in c2
		/// offset by 3 behind it. For 237 the digits are 2, 3 and 7. The start moves left by (3 −
		/// 1) × scl × ratio[0] and each step is 2 × scl × ratio[0], which centres the group on pos.
		/// Each digit's width comes from game.large_num_ratio, indexed by that digit.
		/// </summary>
		public void DrawLargeNumber(int num, Vector2 pos, float scl, Color c, Color c2, float a)
		{
			scl *= LARGE_STRING;
			int nums = 0;
			int[] n = new int[3];
			if (num >= 100)
			{
				nums = 3;
				n[0] = num / 100;
				n[1] = (num % 100) / 10;
				n[2] = num % 10;
			}
			else if (num >= 10)
			{
				nums = 2;
				n[0] = num / 10;
				n[1] = num % 10;
			}
			else
			{
				nums = 1;
				n[0] = num;
			}
			
			pos.x -= (nums-1)*scl*1.0f*game.large_num_ratio[0];
			float incr = 2*scl*game.large_num_ratio[0];
			for (int i=0; i<nums; i++)
			{
				game.DrawQuadUI(pos + Vector2.one*3.0f, scl*game.large_num_ratio[n[i]], scl, c2, a, (int)AtlasIndex.GIANT0 + n[i]);
				game.DrawQuadUI(pos, scl*game.large_num_ratio[n[i]], scl, c, a, (int)AtlasIndex.GIANT0 + n[i]);
				
				pos.x += incr;
			}
		}
		
		
		public void DrawSmallMessageHighlight(string s, Vector2 pos)
		{
			Color temp = game.C_blue2h;
			temp.a = alpha*0.9f;
			game.DrawSpriteBarHorizontal(pos, 0.3f, 0.3f, 2.4f, temp, (int)AtlasIndex.UI_CIRCLE128);
			temp = Color.Lerp(game.C_yellow5, game.C_yellow7, anim_state2*0.5f);
	        
			Color temp2 = game.C_orange3;
			DrawStringSmallShadow(s, pos + Vector2.up*1.0f, 1.0f, StringOffset.CENTER, temp, temp2, 255.0f);
		}
	
		public void DrawSmallMessage(string s, Vector2 pos)
		{
			Color temp = Color.Lerp(game.C_orange4, game.C_orange5, anim_state2*0.5f);
			Color temp2 = game.C_orange2;
			DrawStringSmallShadow(s, pos + Vector2.up*1.0f, 1.0f, StringOffset.CENTER, temp, temp2, 255.0f);
		}
		
		/// <summary>
		/// Difficulty screen. Normal is selection 0, Chilled 1, the tips button 9 and BACK 10. The
		/// title follows the mode: WAVES when game.challenge is negative, otherwise COUNTDOWN or
		/// SURVIVAL by game.survival.
		/// </summary>
		public void DrawDifficultySelect()
		{
			Color temp = Color.Lerp(game.C_blue5, game.C_blue6, anim_state2*0.5f);
			Color temp2 = game.C_blue1;
			
			DrawTitleBar(position - Vector2.up*300.0f, (game.challenge >= 0 ?
			                                            (!game.survival ? "COUNTDOWN" : "SURVIVAL")
			                                            : "WAVES"));
			Color temp3 = Color.Lerp(game.C_orange4, game.C_orange5, anim_state2*0.5f);
			Color temp4 = game.C_orange2;
			DrawStringSmallShadow("DIFFICULTY SELECT", position - Vector2.up*240.0f, 1.4f, StringOffset.CENTER, temp3, temp4, 255.0f);
			
			SelectAndDrawLargeItem("Normal", position - Vector2.up*140.0f, 0, false);
			Vector2 temp_pos = Vector2.up*(-80.0f);
			DrawStringSmallShadow("Full Gameplay Speed", position + temp_pos, 0.8f, StringOffset.CENTER, temp, temp2, 255.0f);
			temp_pos.y += 32.0f;
			DrawStringSmallShadow("Full Scoring System", position + temp_pos, 0.8f, StringOffset.CENTER, temp, temp2, 255.0f);
			temp_pos.y += 32.0f;
			DrawStringSmallShadow("Combo of 50 or more for Nova", position + temp_pos, 0.8f, StringOffset.CENTER, temp, temp2, 255.0f);
			
			
			
			SelectAndDrawLargeItem("Chilled", position + Vector2.up*90.0f, 1, false);
			temp_pos = Vector2.up*(150.0f);
			DrawStringSmallShadow("Reduced Gameplay Speed", position + temp_pos, 0.8f, StringOffset.CENTER, temp, temp2, 255.0f);
			temp_pos.y += 32.0f;
			DrawStringSmallShadow("No Scoring Pressure", position + temp_pos, 0.8f, StringOffset.CENTER, temp, temp2, 255.0f);
			temp_pos.y += 32.0f;
			DrawStringSmallShadow("Combo of 25 or more for Nova", position + temp_pos, 0.8f, StringOffset.CENTER, temp, temp2, 255.0f);
			
			temp_pos = position;
			temp_pos.y += 300.0f;
			temp_pos.x = position.x + 270.0f;
			// The tips button passes game.tutorial_how_to_play as its fade flag. Once tips are on,
			// it is drawn dimmed with " - ON" added and is no longer hit-tested here.
			SelectAndDrawSmallItem("SHOW TIPS" + (!game.tutorial_how_to_play ? string.Empty : " - ON"), temp_pos, 9, game.tutorial_how_to_play);
	        
			temp_pos = position;
			temp_pos.y += 300.0f;
			temp_pos.x = position.x - 270.0f;
			SelectAndDrawSmallItem("BACK", temp_pos, 10, false);
		}

		/// <summary>
		/// Four entries 125 apart, using selections 4, 6, 5 and 3. The last two are drawn faded
		/// with a COMING SOON line and are not hit-tested. BACK is selection 10.
		/// </summary>
		public void DrawMoreGames()
		{
			Vector2 temp_pos = position - Vector2.up*300.0f;
			
			DrawTitleBar(temp_pos, "MORE GAMES");
			temp_pos.y += 40.0f;
			DrawStringSmall("TRY MORE GREAT GAMES FROM RALVELIA", temp_pos, 0.8f, StringOffset.CENTER, game.C_blue5, 255.0f);
			
			temp_pos.y = position.y - 180.0f;
			
			DrawGameOption(temp_pos, 4, "Slydris", "Elegant and unique puzzler with 3 modes", "Finest mobile puzzle game ever (Modojo.com)", false);
			temp_pos.y += 125.0f;
			DrawGameOption(temp_pos, 6, "Crush", "Intense minimalistic puzzle game", "4-way UI system, 3 modes, and 6 powers to unlock", false);
			temp_pos.y += 125.0f;
			DrawGameOption(temp_pos, 5, "Bombcats", "Help Fuzzball and friends rescue", "kittens across 190 exciting levels", true);
			DrawStringSmall("COMING SOON", temp_pos - Vector2.up*30.0f, 0.8f, StringOffset.CENTER, game.C_blue6, 255.0f);
			temp_pos.y += 125.0f;
			DrawGameOption(temp_pos, 3, "Inferno+", "Stylish twin-stick action-RPG", "40 atmospheric levels and 10 upgrade types", true);
			DrawStringSmall("COMING SOON", temp_pos - Vector2.up*30.0f, 0.8f, StringOffset.CENTER, game.C_blue6, 255.0f);
			
			
			temp_pos.y = position.y + 300.0f;
			SelectAndDrawSmallItem("BACK", temp_pos, 10, false);
		}
		
		public void DrawGameOption(Vector2 pos, int selection, string name, string s1, string s2, bool fade)
		{
			SelectAndDrawSmallItem(name, pos - Vector2.up*30.0f, selection, fade);
			DrawStringSmallShadow(s1, pos + Vector2.up*10.0f, 0.8f, StringOffset.CENTER, game.C_blue5, game.C_blue1, 255.0f);
			DrawStringSmallShadow(s2, pos + Vector2.up*40.0f, 0.8f, StringOffset.CENTER, game.C_blue5, game.C_blue1, 255.0f);
		}
		
		/// <summary>
		/// Options list, with the backdrop drawn only during gameplay. The rows use selections 0
		/// for SFX, 1 music, 2 camera, 7 colour and 3 control, with 4 and 5 for the
		/// control-specific rows. BACK is 6, and GRAPHICS is 8, faded unless game_state is
		/// GS_OPTIONS.
		/// </summary>
		public void DrawOptionsMenu()
		{
			Vector2 pos = position;
			if (game.game_state == GameState.GS_GAMEPLAY)
			{
				DrawUIBG(pos, 330.0f);
			}
			
			pos = position - Vector2.up*300.0f;
			
			// The stick-position editor replaces the list outside gameplay in sub_state 2, and
			// during gameplay when pause_state is 7. It draws a pulsing ring of size game.aim_full
			// at game.STICK_CENTER and a DONE button at selection 0.
			if ((game.game_state != GameState.GS_GAMEPLAY && game.sub_state != 2) || (game.game_state == GameState.GS_GAMEPLAY && game.pause_state != 7))
			{
				DrawTitleBar(pos, "OPTIONS");
				pos.y += 80.0f;
				DrawOption(pos, "SOUND EFFECTS", game.GetSFXVolume(), 0, false);
				pos.y += 70.0f;
				DrawOption(pos, "MUSIC", game.GetMusicVolume(), 1, false);
				pos.y += 70.0f;
				DrawOption(pos, "CAMERA TYPE", !game.option_xcam ? "FIXED" : "DYNAMIC", 2, false);
				pos.y += 70.0f;
				DrawOption(pos, "BG COLOR", game.GetColorSchemeName(), 7, false);
				pos.y += 90.0f;
				DrawOption(pos, "CONTROL TYPE", game.GetControlTypeName(), 3, false);
				
				// control_type 2 shows the tilt settings. Type 0 shows the stick-position row, and
				// any other type shows the buffer row.
				if (game.control_type == 2)
				{
					pos.y += 70.0f;
					DrawOption(pos, "SENSITIVITY", game.GetTiltSensitivityName(), 4, false);
					pos.y += 70.0f;
					DrawOption(pos, "DEFAULT ANGLE", game.GetTiltAngleName(), 5, false);
				}
				else
				{
					pos.y += 70.0f;
					DrawOption(pos, "SENSITIVITY", game.GetMouseSensitivityName(), 4, false);
					pos.y += 70.0f;
					if (game.control_type == 0)
					{
						DrawOption(pos, "STICK POSITION", "ADJUST", 5, false);
					}
					else
					{
						DrawOption(pos, "BUFFER", game.GetAimBufferName(), 5, false);
					}
				}
				
				pos.y = position.y + 300.0f;
				pos.x = position.x - 270.0f;
				SelectAndDrawSmallItem("BACK", pos, 6, false);
				pos.x = position.x + 270.0f;
				SelectAndDrawSmallItem("GRAPHICS", pos, 8, game.game_state != GameState.GS_OPTIONS);
			}
			else
			{
				DrawTitleBar(pos, "STICK POSITION");
				pos.y += 300.0f;
				SelectAndDrawLargeItem("DONE", pos, 0, false);
				game.DrawQuadUI(game.STICK_CENTER, game.aim_full, game.aim_full, game.C_blue5, 0.2f + game.pulse_out*0.2f, (int)AtlasIndex.UI_RING_GRADIENT2);
			}
		}
		
		/// <summary>
		/// Two option rows at selections 0 and 1, placed 80 either side of position, and BACK at
		/// selection 10.
		/// </summary>
		public void DrawGraphicsMenu()
		{
			Vector2 pos = position - Vector2.up*300.0f;
			
			DrawTitleBar(pos, "GRAPHICS");
			pos.y += 40.0f;
			DrawStringSmall("AVAILABLE OPTIONS BASED ON ESTIMATED DEVICE POWER", pos, 0.8f, StringOffset.CENTER, game.C_blue5, 255.0f);
			
			pos.y = position.y - 80.0f;
			DrawOption(pos, "UI TEXTURES", game.GetUITextures(), 0, false);
			pos.y = position.y + 80.0f;
			DrawOption(pos, "GAME TEXTURES", game.GetGameTextures(), 1, false);
			
			pos.y = position.y + 300.0f;
			SelectAndDrawSmallItem("BACK", pos, 10, false);
		}
		
		/// <summary>
		/// Draws the label 380 left of pos, orange when game.menu_selection equals index, and the
		/// value as a button 200 to the right with the same index. Because they share the index,
		/// the row highlights and hit-tests as one.
		/// </summary>
		public void DrawOption(Vector2 pos, string s1, string s2, int index, bool fade)
		{
			if (fade)
			{
			    DrawStringSmall(s1, pos - Vector2.right*380.0f, 1.0f, StringOffset.LEFT, game.C_blue5, 64.0f);
			}
			else
			{
			    if (game.menu_selection == index)
				{
			        DrawStringSmallShadow(s1, pos - Vector2.right*380.0f, 1.0f, StringOffset.LEFT, game.C_orange5, game.C_orange2, 255.0f);
				}
				else
				{
			        DrawStringSmallShadow(s1, pos - Vector2.right*380.0f, 1.0f, StringOffset.LEFT, game.C_blue5, game.C_blue1, 255.0f);
				}
			}
			SelectAndDrawSmallItem(s2, pos + Vector2.right*200.0f, index, fade);
	        
		}
		
		/// <summary>
		/// Lists every AchieveType entry below NUM_ACHIEVEMENTS, 28 apart with a gradient stripe on
		/// even rows, under a completed/total count. BACK follows the last row at selection 0.
		/// </summary>
		public void DrawAchievementMenu()
		{
			
			DrawTitleBar(position - Vector2.up*300.0f, "ACHIEVEMENTS");
			
			Vector2 pos = position - Vector2.up*260.0f;
			int cnt = game.achievements.GetAchievementCount();
			string s2 = game.ConvertToScore(cnt) + "/" + game.achievements.achieve_complete.Length.ToString();
			
			DrawStringSmall("ACHIEVEMENTS COMPLETE: " + s2, pos, 0.8f, StringOffset.CENTER, game.C_blue4, 255.0f);
			
			pos.y += 30.0f;
			Color temp2 = game.C_blue2;
			for (int i = 0; i < (int)AchieveType.NUM_ACHIEVEMENTS; i++)
			{
				if (i%2 == 0)
				{
				    DrawBoxGradientUpDown(temp2, pos, 550.0f, SMALL_STRING, 255.0f);
				}
				DrawAchievementStat(pos, i);
				pos.y += 28.0f;
			}
			
			pos.y += 20.0f;
			SelectAndDrawSmallItem("BACK", pos, 0, false);
		}
		
		/// <summary>
		/// Shows the name on the left and the value on the right. Completed entries are orange, a
		/// stored value below 0 shows as a dash, and COUNT_PLAYTIME is formatted as hours instead
		/// of as a score.
		/// </summary>
		public void DrawAchievementStat(Vector2 pos, int ach_id)
		{
			Color temp;
			Color temp2;
			if (game.achievements.achieve_complete[ach_id])
			{
			    temp = Color.Lerp(game.C_orange4, game.C_orange5, anim_state2*0.5f);
			    temp2 = game.C_orange2;
			}
			else
			{
			    temp = game.C_blue5;
			    temp2 = game.C_blue1;
			}
			
			pos.y += 1.0f;
			DrawStringSmallShadow(game.achievements.achieve_names[ach_id], pos - Vector2.right*420.0f, 0.85f, StringOffset.LEFT, temp, temp2, 255.0f);
			if (game.achievements.achieve_value[ach_id] > -1)
			{
				if (ach_id == (int)AchieveType.COUNT_PLAYTIME)
				{
					DrawStringSmallShadow(game.FloatToStringTimeHours(game.achievements.achieve_value[ach_id]), pos + Vector2.right*420.0f, 0.85f, StringOffset.RIGHT, temp, temp2, 255.0f);
				}
				else
				{
					DrawStringSmallShadow(game.ConvertToScore(game.achievements.achieve_value[ach_id]), pos + Vector2.right*420.0f, 0.85f, StringOffset.RIGHT, temp, temp2, 255.0f);
				}
			}
			else
			{
				DrawStringSmallShadow("-", pos + Vector2.right*400.0f, 1.0f, StringOffset.RIGHT, temp, temp2, 255.0f);
			}
		}
		
		/// <summary>
		/// Draws only while alpha is positive, so nothing appears during Update's start delay,
		/// which holds alpha at 0.
		/// </summary>
		public void DrawAchievementAdd()
		{
			if (alpha > 0.0f)
			{
			    Color temp5 = game.C_red2;
			    Color temp6 = game.C_orange3;
			    temp5.a = alpha;
			    temp6.a = alpha;
			    game.DrawSpriteBarHorizontal(position, 0.6f, 0.6f, 5.5f, temp6, (int)AtlasIndex.UI_CIRCLE128);
			    game.DrawSpriteBarHorizontal(position, 0.55f, 0.55f, 5.5f, temp5, (int)AtlasIndex.UI_CIRCLE128);
			    temp5 = game.C_orange4;
			    temp6 = game.C_orange2;
			    DrawStringSmallShadow("ACHIEVEMENT COMPLETE!", position - Vector2.up*18.0f, 0.9f, StringOffset.CENTER, temp5, temp6, 255.0f);
			    temp5 = Color.Lerp(game.C_yellow5, game.C_yellow7, anim_state2*0.5f);
			    temp6 = game.C_orange3;
			    DrawStringSmallShadow(display_string, position + Vector2.up*18.0f, 1.1f, StringOffset.CENTER, temp5, temp6, 255.0f);
			}
		}
		/// <summary>
		/// sub_state 4 is an exit confirmation and 3 a rating prompt, each with selections 0 and 1.
		/// Any other sub_state shows the main menu with selections 0–5. The corner label is drawn
		/// in every sub_state.
		/// </summary>
		public void DrawMainMenu()
		{
			UnityEngine.Color temp = game.C_blue2h;
	        
	        Vector2 temp_pos = Vector2.up*(-25.0f);
	        if (game.sub_state == 4)
	        {
		        temp = Color.Lerp(game.C_blue5, game.C_blue6, anim_state2*0.5f);
		        DrawStringSmallShadow("Exit the Game?", position - Vector2.up*50.0f, 1.0f, StringOffset.CENTER, temp, game.C_blue1, 255.0f);
	            SelectAndDrawLargeItem("EXIT", position + Vector2.up*30.0f, 0, false);
	            SelectAndDrawLargeItem("CANCEL", position + Vector2.up*120.0f, 1, false);
	        }
	        else if (game.sub_state == 3)
	        {
		        temp = Color.Lerp(game.C_blue5, game.C_blue6, anim_state2*0.5f);
		        DrawStringSmallShadow("Rate Fireball SE and help keep new updates coming?", position - Vector2.up*50.0f, 1.0f, StringOffset.CENTER, temp, game.C_blue1, 255.0f);
	            SelectAndDrawLargeItem("RATE IT!", position + Vector2.up*30.0f, 0, false);
	            // The second button reads NO THANKS when game.rate_the_game_time equals 60*60, and
	            // NOT NOW otherwise.
	            SelectAndDrawLargeItem(game.rate_the_game_time != 60*60 ? "NOT NOW" : "NO THANKS", position + Vector2.up*120.0f, 1, false);
				
			}
	        else
	        {
		        temp = Color.Lerp(game.C_blue5, game.C_blue6, anim_state2*0.5f);
		        Color temp2 = game.C_blue1;
	            SelectAndDrawLargeItem("WAVES", position + temp_pos - Vector2.up*30.0f, 0, false);
	            SelectAndDrawLargeItem("COUNTDOWN", position + temp_pos + Vector2.up*60.0f, 1, false);
	            SelectAndDrawLargeItem("SURVIVAL", position + temp_pos + Vector2.up*60.0f*2.0f + Vector2.up*30.0f, 2, false);
	            SelectAndDrawSmallItem("ACHIEVEMENTS", position + temp_pos + Vector2.up*60.0f*3.0f + Vector2.up*60.0f, 3, false);
	            SelectAndDrawSmallItem("OPTIONS", position + Vector2.up*60.0f*5.0f + Vector2.right*270.0f, 4, false);
	            SelectAndDrawSmallItem("MORE GAMES", position + Vector2.up*60.0f*5.0f - Vector2.right*270.0f, 5, false);
				
				if (game.more_games_new)
				{
					Color temp3 = Color.Lerp(game.C_red5, game.C_orange4, anim_state2);
					DrawStringSmallShadow("NEW!", position + Vector2.up*60.0f*5.0f - Vector2.up*35.0f - Vector2.right*270.0f, 0.8f, StringOffset.CENTER, temp3, game.C_red2, 255.0f);
				}
			}
			
			temp = game.C_blue4;
			temp_pos.x = RGame.SCREEN_CENTER.x + 430.0f;
			temp_pos.y = RGame.SCREEN_CENTER.y - 310.0f;
	        DrawStringSmall("VERSION 1.0", temp_pos, 0.8f, StringOffset.CENTER, temp, 192.0f);
		}
		
		/// <summary>
		/// Hit-tests a 440×70 box unless the item is faded or the element is dying, then draws the
		/// item highlighted when game.menu_selection matches. The hit test writes
		/// game.mouse_menu_selection, while the highlight reads game.menu_selection.
		/// </summary>
		public void SelectAndDrawSmallItem(string s, Vector2 pos, int selection, bool fade)
		{
			if (!fade && !fade_die)
			{
				TestMouseInRect(pos, 220.0f, 35.0f, selection);
			}
			bool highlight = game.menu_selection == selection;
			
			DrawSmallMessageHighlightFade(s, pos, highlight, fade);
		}
		
		/// <summary>
		/// Large variant, with a 580×88 hit box.
		/// </summary>
		public void SelectAndDrawLargeItem(string s, Vector2 pos, int selection, bool fade)
		{
			if (!fade && !fade_die)
			{
				TestMouseInRect(pos, 290.0f, 44.0f, selection);
			}
			
			bool highlight = game.menu_selection == selection;
			
			DrawLargeMessageHighlightFade(s, pos, highlight, fade);
		}
		
		/// <summary>
		/// Builds a rect reaching x and y each way from pos, so 220 and 35 give 440×70, and writes
		/// selection when game.mouse_position[0] is inside. It never clears the value, so when
		/// boxes overlap, the last-drawn item that contains the pointer wins.
		/// </summary>
		public void TestMouseInRect(Vector2 pos, float x, float y, int selection)
		{
			Rect rect = new Rect(pos.x - x, pos.y - y, x*2.0f, y*2.0f);
	        if (rect.Contains(game.mouse_position[0]))
	        {
	            game.mouse_menu_selection = selection;
	        }
		}
	
		/// <summary>
		/// Two-layer bar plus caption. Highlighted items get a yellow rim on red; others get blue
		/// at 90% of alpha, or 25% when faded. Faded captions drop the shadow and use alpha_mod 64.
		/// </summary>
		public void DrawSmallMessageHighlightFade(string s, Vector2 pos, bool highlight, bool fade)
		{
			Color temp;
	        
			if (highlight)
			{
			    temp = Color.Lerp(game.C_yellow5, game.C_yellow7, anim_state2*0.5f);
			    temp.a = alpha;
			    game.DrawSpriteBarHorizontal(pos, 0.4f, 0.4f, 2.8f, temp, (int)AtlasIndex.UI_CIRCLE128);
			    temp = game.C_red2;
			    temp.a = alpha;
			    game.DrawSpriteBarHorizontal(pos, 0.35f, 0.35f, 2.8f, temp, (int)AtlasIndex.UI_CIRCLE128);
			}
			else
			{
			    temp = game.C_blue3;
			    temp.a = alpha*(!fade ? 0.9f : 0.25f);
			    game.DrawSpriteBarHorizontal(pos, 0.4f, 0.4f, 2.8f, temp, (int)AtlasIndex.UI_CIRCLE128);
			    temp = game.C_blue2;
			    temp.a = alpha*(!fade ? 0.9f : 0.25f);
			    game.DrawSpriteBarHorizontal(pos, 0.35f, 0.35f, 2.8f, temp, (int)AtlasIndex.UI_CIRCLE128);
			}
	        
			Color temp2;
	        
			if (highlight)
			{
			    temp = Color.Lerp(game.C_yellow5, game.C_yellow7, anim_state2*0.5f);
			    temp2 = game.C_orange4;
			}
			else
			{
			    temp = Color.Lerp(game.C_orange5, game.C_orange6, anim_state2*0.5f);
			    temp2 = game.C_orange2;
			}
	        
			if (fade)
			{
				DrawStringSmall(s, pos + Vector2.up*1.0f, 1.1f, StringOffset.CENTER, temp, 64.0f);
			}
			else
			{
				DrawStringSmallShadow(s, pos + Vector2.up*1.0f, 1.1f, StringOffset.CENTER, temp, temp2, 255.0f);
			}
		}
		
		/// <summary>
		/// Same as the small version, with larger bars (0.55 and 0.5 high, width 3.8) and text at
		/// scale 1.7.
		/// </summary>
		public void DrawLargeMessageHighlightFade(string s, Vector2 pos, bool highlight, bool fade)
		{
			Color temp;
	        
			if (highlight)
			{
			    temp = Color.Lerp(game.C_yellow5, game.C_yellow7, anim_state2*0.5f);
			    temp.a = alpha;
			    game.DrawSpriteBarHorizontal(pos, 0.55f, 0.55f, 3.8f, temp, (int)AtlasIndex.UI_CIRCLE128);
			    temp = game.C_red2;
			    temp.a = alpha;
	            game.DrawSpriteBarHorizontal(pos, 0.5f, 0.5f, 3.8f, temp, (int)AtlasIndex.UI_CIRCLE128);
			}
			else
			{
			    temp = game.C_blue3;
			    temp.a = alpha*(!fade ? 0.9f : 0.25f);
			    game.DrawSpriteBarHorizontal(pos, 0.55f, 0.55f, 3.8f, temp, (int)AtlasIndex.UI_CIRCLE128);
			    temp = game.C_blue2;
			    temp.a = alpha*(!fade ? 0.9f : 0.25f);
			    game.DrawSpriteBarHorizontal(pos, 0.5f, 0.5f, 3.8f, temp, (int)AtlasIndex.UI_CIRCLE128);
			}
	        
			Color temp2;
	        
			if (highlight)
			{
			    temp = Color.Lerp(game.C_yellow5, game.C_yellow7, anim_state2*0.5f);
			    temp2 = game.C_orange4;
			}
			else
			{
			    temp = Color.Lerp(game.C_orange5, game.C_orange6, anim_state2*0.5f);
			    temp2 = game.C_orange2;
			}
	        
			if (fade)
			{
				DrawStringSmall(s, pos + Vector2.up*2.0f, 1.7f, StringOffset.CENTER, temp, 64.0f);
			}
			else
			{
				DrawStringSmallShadow(s, pos + Vector2.up*2.0f, 1.7f, StringOffset.CENTER, temp, temp2, 255.0f);
			}
		}
		
		
		/// <summary>
		/// Narrow button for the wave grid, with a 180×88 hit box. selected compares against
		/// game.stage_select and highlight against game.menu_selection.
		/// </summary>
		public void SelectAndDrawToggleItem2(string s, Vector2 pos, int selection, bool fade)
		{
			if (!fade && !fade_die)
			{
				TestMouseInRect(pos, 90.0f, 44.0f, selection);
			}
			
			bool selected = game.stage_select == selection;
			bool highlight = game.menu_selection == selection;
			DrawSmallToggleFade2(s, pos, selected, highlight, fade);
		}
		
		/// <summary>
		/// Three looks, in priority order: a yellow rim when highlighted, an orange rim when
		/// selected, otherwise dim blue. Only the plain look applies fade to the bar.
		/// </summary>
		public void DrawSmallToggleFade2(string s, Vector2 pos, bool selected, bool highlight, bool fade)
		{
			Color temp;
	        
			if (highlight)
			{
			    temp = Color.Lerp(game.C_yellow5, game.C_yellow7, anim_state2*0.5f);
			    temp.a = alpha;
			    game.DrawSpriteBarHorizontal(pos, 0.55f, 0.55f, 0.7f, temp, (int)AtlasIndex.UI_CIRCLE128);
	            
			    temp = game.C_blue3;
			    temp.a = alpha;
			    game.DrawSpriteBarHorizontal(pos, 0.5f, 0.5f, 0.7f, temp, (int)AtlasIndex.UI_CIRCLE128);
			}
			else if (selected)
			{
			    temp = Color.Lerp(game.C_orange5, game.C_yellow6, anim_state2*0.5f);
			    temp.a = alpha;
			    game.DrawSpriteBarHorizontal(pos, 0.55f, 0.55f, 0.7f, temp, (int)AtlasIndex.UI_CIRCLE128);
			    temp = game.C_blue3;
			    temp.a = alpha;
			    game.DrawSpriteBarHorizontal(pos, 0.5f, 0.5f, 0.7f, temp, (int)AtlasIndex.UI_CIRCLE128);
			}
			else
			{
			    temp = game.C_blue1;
			    temp.a = alpha*(!fade ? 0.9f : 0.25f);
			    game.DrawSpriteBarHorizontal(pos, 0.55f, 0.55f, 0.7f, temp, (int)AtlasIndex.UI_CIRCLE128);
			    temp = game.C_blue2;
			    temp.a = alpha*(!fade ? 0.9f : 0.25f);
			    game.DrawSpriteBarHorizontal(pos, 0.5f, 0.5f, 0.7f, temp, (int)AtlasIndex.UI_CIRCLE128);
			}
			
			Color temp2;
	
			if (highlight)
			{
			    temp = Color.Lerp(game.C_yellow5, game.C_yellow7, anim_state2*0.5f);
			    temp2 = game.C_orange4;
			}
			else if (selected)
			{
			    temp = Color.Lerp(game.C_orange5, game.C_yellow6, anim_state2*0.5f);
			    temp2 = game.C_orange3;
			}
			else
			{
			    temp = Color.Lerp(game.C_blue4, game.C_blue5, anim_state2*0.5f);
			    temp2 = game.C_blue1;
			}
			
			if (fade)
			{
				DrawStringSmall(s, pos + Vector2.up*2.0f, 1.7f, StringOffset.CENTER, temp, 64.0f);
			}
			else
			{
				DrawStringSmallShadow(s, pos + Vector2.up*2.0f, 1.7f, StringOffset.CENTER, temp, temp2, 255.0f);
			}
		}
		
		/// <summary>
		/// Stage-list toggle with the same 440×70 hit box as the small item.
		/// </summary>
		public void SelectAndDrawToggleItem(string s, Vector2 pos, int selection, bool fade)
		{
			if (!fade && !fade_die)
			{
				TestMouseInRect(pos, 220.0f, 35.0f, selection);
			}
			
			bool selected = game.stage_select == selection;
			bool highlight = game.menu_selection == selection;
			DrawSmallToggleFade(s, pos, selected, highlight, fade);
		}
		
		/// <summary>
		/// Wider counterpart of DrawSmallToggleFade2, with the same priority order, bar width 2.8
		/// and text scale 1.1.
		/// </summary>
		public void DrawSmallToggleFade(string s, Vector2 pos, bool selected, bool highlight, bool fade)
		{
			Color temp;
	        
			if (highlight)
			{
			    temp = Color.Lerp(game.C_yellow5, game.C_yellow7, anim_state2*0.5f);
			    temp.a = alpha;
			    game.DrawSpriteBarHorizontal(pos, 0.4f, 0.4f, 2.8f, temp, (int)AtlasIndex.UI_CIRCLE128);
	            
			    temp = game.C_blue3;
			    temp.a = alpha;
			    game.DrawSpriteBarHorizontal(pos, 0.35f, 0.35f, 2.8f, temp, (int)AtlasIndex.UI_CIRCLE128);
			}
			else if (selected)
			{
			    temp = Color.Lerp(game.C_orange5, game.C_yellow6, anim_state2*0.5f);
			    temp.a = alpha;
			    game.DrawSpriteBarHorizontal(pos, 0.4f, 0.4f, 2.8f, temp, (int)AtlasIndex.UI_CIRCLE128);
			    temp = game.C_blue3;
			    temp.a = alpha;
			    game.DrawSpriteBarHorizontal(pos, 0.35f, 0.35f, 2.8f, temp, (int)AtlasIndex.UI_CIRCLE128);
			}
			else
			{
			    temp = game.C_blue1;
			    temp.a = alpha*(!fade ? 0.9f : 0.25f);
			    game.DrawSpriteBarHorizontal(pos, 0.4f, 0.4f, 2.8f, temp, (int)AtlasIndex.UI_CIRCLE128);
			    temp = game.C_blue2;
			    temp.a = alpha*(!fade ? 0.9f : 0.25f);
			    game.DrawSpriteBarHorizontal(pos, 0.35f, 0.35f, 2.8f, temp, (int)AtlasIndex.UI_CIRCLE128);
			}
			
			Color temp2;
	
			if (highlight)
			{
			    temp = Color.Lerp(game.C_yellow5, game.C_yellow7, anim_state2*0.5f);
			    temp2 = game.C_orange4;
			}
			else if (selected)
			{
			    temp = Color.Lerp(game.C_orange5, game.C_yellow6, anim_state2*0.5f);
			    temp2 = game.C_orange3;
			}
			else
			{
			    temp = Color.Lerp(game.C_blue4, game.C_blue5, anim_state2*0.5f);
			    temp2 = game.C_blue1;
			}
			
			if (fade)
			{
				DrawStringSmall(s, pos + Vector2.up*1.0f, 1.1f, StringOffset.CENTER, temp, 64.0f);
			}
			else
			{
				DrawStringSmallShadow(s, pos + Vector2.up*1.0f, 1.1f, StringOffset.CENTER, temp, temp2, 255.0f);
			}
		}
		
		/// <summary>
		/// Icon button with a 120×100 hit box.
		/// </summary>
		public void SelectAndDrawGCButton(Vector2 pos, int selection, bool fade)
		{
			if (!fade && !fade_die)
			{
				TestMouseInRect(pos, 60.0f, 50.0f, selection);
			}
			bool highlight = game.menu_selection == selection;
			
			DrawGCHighlightFade(pos, highlight, fade);
		}
		
		/// <summary>
		/// Highlight applies only when not faded. The faded icon is drawn once at a quarter of
		/// alpha; the normal icon gets a shadow offset by 2.
		/// </summary>
		public void DrawGCHighlightFade(Vector2 pos, bool highlight, bool fade)
		{
			Color temp;
			if (highlight && !fade)
			{
				temp = Color.Lerp(game.C_yellow5, game.C_yellow7, anim_state2*0.5f);
				temp.a = alpha;
				game.DrawSpriteBarHorizontal(pos, 0.55f, 0.55f, 0.25f, temp, (int)AtlasIndex.UI_CIRCLE128);
				temp = game.C_red2;
				temp.a = alpha;
				game.DrawSpriteBarHorizontal(pos, 0.5f, 0.5f, 0.25f, temp, (int)AtlasIndex.UI_CIRCLE128);
			}
			else
			{
				temp = game.C_blue3;
				temp.a = alpha*(!fade ? 0.9f : 0.25f);
				game.DrawSpriteBarHorizontal(pos, 0.55f, 0.55f, 0.25f, temp, (int)AtlasIndex.UI_CIRCLE128);
				temp = game.C_blue2;
				temp.a = alpha*(!fade ? 0.9f : 0.25f);
				game.DrawSpriteBarHorizontal(pos, 0.5f, 0.5f, 0.25f, temp, (int)AtlasIndex.UI_CIRCLE128);
			}
			
			Color temp2;
			if (highlight && !fade)
			{
				temp = Color.Lerp(game.C_yellow5, game.C_yellow7, anim_state2*0.5f);
				temp2 = game.C_orange4;
			}
	        else
			{
				temp = Color.Lerp(game.C_orange5, game.C_orange6, anim_state2*0.5f);
				temp2 = game.C_orange2;
			}
			
			if (fade)
			{
				game.DrawQuadUI(pos, 23.0f, 23.0f, temp, alpha*0.25f, (int)AtlasIndex.GC_ICON);
			}
			else
			{
				game.DrawQuadUI(pos + Vector2.one*2.0f, 23.0f, 23.0f, temp2, alpha, (int)AtlasIndex.GC_ICON);
				game.DrawQuadUI(pos, 23.0f, 23.0f, temp, alpha, (int)AtlasIndex.GC_ICON);
			}
		}
		
		/// <summary>
		/// Small button with a 220×140 hit box, used for PAUSE on the boost meter.
		/// </summary>
		public void SelectAndDrawMicroButton(string s, Vector2 pos, int selection, bool fade)
		{
			if (!fade && !fade_die)
			{
				TestMouseInRect(pos, 110.0f, 70.0f, selection);
			}
			bool highlight = game.menu_selection == selection;
			
			DrawMicroMessageHighlightFade(s, pos, highlight, fade);
		}

		/// <summary>
		/// The caption has no shadow. fade only lowers its alpha_mod from 255 to 64 and dims the
		/// bar.
		/// </summary>
		public void DrawMicroMessageHighlightFade(string s, Vector2 pos, bool highlight, bool fade)
		{
			Color temp;
	        
			if (highlight && !fade)
			{
				temp = Color.Lerp(game.C_yellow5, game.C_yellow7, anim_state2*0.5f);
				temp.a = alpha;
				game.DrawSpriteBarHorizontal(pos, 0.3f, 0.3f, 0.65f, temp, (int)AtlasIndex.UI_CIRCLE128);
				temp = game.C_red2;
				temp.a = alpha;
				game.DrawSpriteBarHorizontal(pos, 0.25f, 0.25f, 0.65f, temp, (int)AtlasIndex.UI_CIRCLE128);
			}
			else
			{
				temp = game.C_blue3;
				temp.a = alpha*(!fade ? 0.9f : 0.25f);
				game.DrawSpriteBarHorizontal(pos, 0.3f, 0.3f, 0.65f, temp, (int)AtlasIndex.UI_CIRCLE128);
				temp = game.C_blue2;
				temp.a = alpha*(!fade ? 0.9f : 0.25f);
				game.DrawSpriteBarHorizontal(pos, 0.25f, 0.25f, 0.65f, temp, (int)AtlasIndex.UI_CIRCLE128);
			}
			
			if (highlight && !fade)
			{
				temp = Color.Lerp(game.C_yellow5, game.C_yellow7, anim_state2*0.5f);
			}
			else
			{
				temp = Color.Lerp(game.C_blue5, game.C_blue6, anim_state2*0.5f);
			}
			
			if (fade)
			{
				DrawStringSmall(s, pos + Vector2.up*1.0f, 0.85f, StringOffset.CENTER, temp, 64.0f);
			}
			else
			{
				DrawStringSmall(s, pos + Vector2.up*1.0f, 0.85f, StringOffset.CENTER, temp, 255.0f);
			}
		}
		
		/// <summary>
		/// Pause and game-over panel. pause_state 3 or 4 shows the YES/NO end-game confirmation,
		/// with its title only when paused; other states show the title, stats and buttons. The
		/// first button reads RESUME when paused, otherwise RESTART, or CREDITS once game.finished
		/// is set; OPTIONS is faded once finished.
		/// </summary>
		public void DrawPauseMenu()
		{
			Color temp;
			bool pause_menu = game.pause_menu;
	            DrawUIBG(RGame.SCREEN_CENTER - Vector2.up*12.0f, 250);
				
				temp = Color.Lerp(game.C_blue5, game.C_blue6, anim_state2*0.5f);
				Color temp2 = game.C_blue1;
				if (game.pause_state != 3 && game.pause_state != 4)
				{
					if (pause_menu)
					{
						DrawStringSmall("PAUSED", position - Vector2.up*70.0f, 1.1f, StringOffset.CENTER, temp, 255.0f);
					}
					else
					{
						DrawStringSmall("GAME OVER", position - Vector2.up*70.0f, 1.1f, StringOffset.CENTER, temp, 255.0f);
					}
					DrawDeathStats(position - Vector2.up*90.0f, pause_menu);
					string s = pause_menu ? "RESUME" : !game.finished ? "RESTART" : "CREDITS";
	                SelectAndDrawSmallItem(s, position - Vector2.up*25.0f, 0, false);
					SelectAndDrawSmallItem("BACK TO MENU", position + Vector2.up*45.0f - Vector2.right*270.0f, 1, false);

					SelectAndDrawSmallItem("OPTIONS", position + Vector2.up*45.0f + Vector2.right*270.0f, 2, game.finished);
					
					// The fourth button, at selection 3, appears only while the UnityManager flag
					// tested here is set.
					if (UnityManager.kamcord_on)
					{
						SelectAndDrawSmallItem("SHARE REPLAY", position + Vector2.up*105.0f, 3, false);
					}
				}
				else
				{
					if (pause_menu)
					{
						DrawStringSmall("END GAME?", position - Vector2.up*70.0f, 1.1f, StringOffset.CENTER, temp, 255.0f);
					}
					DrawDeathStats(position - Vector2.up*90.0f, pause_menu);
					SelectAndDrawSmallItem("YES", position - Vector2.up*25.0f, 0, false);
					SelectAndDrawSmallItem("NO", position + Vector2.up*45.0f, 1, false);
				}
		}
		
		/// <summary>
		/// Draws the mode title 300 above pos, then a stats column and, outside practice, a
		/// recent-scores column, with rows JUMP = 41 apart. Outside practice the stats column
		/// centres 270 to the left, so labels start at -485 and values right-align at add_x = -55.
		/// In practice they start at -215 and end at 215.
		/// </summary>
		public void DrawDeathStats(Vector2 pos, bool paused)
		{
			DrawBar(pos - Vector2.up*300.0f, 0.4f, 3.5f, game.C_orange3, game.C_orange4);
			Color temp = Color.Lerp(game.C_red2, game.C_red3, anim_state2);
			string s = game.challenge >= 0 ? !game.survival ?
			                                                            "COUNTDOWN" : "SURVIVAL" : "WAVES";
			DrawStringLarge(s, pos - Vector2.up*298.0f, 1.0f, StringOffset.CENTER, temp, 255.0f);
			temp = Color.Lerp(game.C_blue5, game.C_blue6, anim_state2*0.5f);
			Color temp2 = game.C_blue1;
			
			Color temp3 = Color.Lerp(game.C_orange5, game.C_orange6, anim_state2*0.5f);
			Color temp4 = game.C_orange3;
			Vector2 temp_pos = Vector2.right*(!game.practice ? -270.0f : 0.0f);
			Vector2 draw_pos = Vector2.up*(-250.0f);
	        
			float JUMP = 41.0f;
			s = game.challenge >= 0 ? game.GetChallengeName(game.challenge) : "Wave " + game.temp_wave.ToString();
			DrawStringSmallShadow(s, pos + temp_pos + draw_pos, 1.3f, StringOffset.CENTER, temp3, temp4, 255.0f);
			draw_pos.y += JUMP;
			if (game.finished)
			{
				s = "Complete";
			}
			else if (game.challenge < 0)
			{
				s = game.enemies_killed.ToString() + "/" + game.d_kill_goal.ToString();
			}
			else
			{
				s = game.FloatToStringTime(game.c_timer) + (!game.survival ? " Remaining" : string.Empty);
			}
			DrawStringSmallShadow(s, pos + temp_pos + draw_pos, 1.0f, StringOffset.CENTER, temp3, temp4, 255.0f);
			draw_pos.y += JUMP;
			
			temp_pos.x -= 215.0f;
			Vector2 add_x = Vector2.right*(temp_pos.x + 430.0f);
			DrawStringSmall("Sparks Collected", pos + temp_pos + draw_pos, 1.0f, StringOffset.LEFT, temp, 255.0f);
			DrawStringSmall(game.ConvertToScore(game.sparks), pos + add_x + draw_pos, 1.0f, StringOffset.RIGHT, temp, 255.0f);
			draw_pos.y += JUMP;
			DrawStringSmall("Enemies Killed", pos + temp_pos + draw_pos, 1.0f, StringOffset.LEFT, temp, 255.0f);
			DrawStringSmall(game.ConvertToScore(game.enemies_killed_total), pos + add_x + draw_pos, 1.0f, StringOffset.RIGHT, temp, 255.0f);
			draw_pos.y += JUMP;
			DrawStringSmall("Big Combos", pos + temp_pos + draw_pos, 1.0f, StringOffset.LEFT, temp, 255.0f);
			DrawStringSmall(game.combos_50plus.ToString(), pos + add_x + draw_pos, 1.0f, StringOffset.RIGHT, temp, 255.0f);
			draw_pos.y += JUMP;
			DrawStringSmall("Best Combo", pos + temp_pos + draw_pos, 1.0f, StringOffset.LEFT, temp, 255.0f);
			DrawStringSmall(game.combo_biggest.ToString(), pos + add_x + draw_pos, 1.0f, StringOffset.RIGHT, temp, 255.0f);
			
			if (!game.practice)
			{
			    temp_pos.x = 270.0f;
			    draw_pos.y = -250.0f;
			    DrawStringSmallShadow("Recent Scores", pos + temp_pos + draw_pos, 1.3f, StringOffset.CENTER, temp3, temp4, 255.0f);
			    draw_pos.y += 4.0f;
			    // Recent scores are stored in blocks of five per mode: challenge -1 (waves) reads
			    // entries 0–4 and challenge 0 reads 5–9. Zero entries are skipped, and when not
			    // paused the first entry is highlighted in yellow.
			    int recent_pos = 5 * (game.challenge+1);
			    for (int i=0; i<5; i++)
			    {
			        draw_pos.y += JUMP;
			        if (game.recent_scores[recent_pos + i] > 0)
			        {
						
					    if (!paused && i == 0)
					    {
				            temp3 = Color.Lerp(game.C_yellow5, game.C_yellow7, anim_state2*0.5f);
						    DrawStringSmallShadow(game.ConvertToScore(game.recent_scores[recent_pos + i]), pos + temp_pos + draw_pos, 1.0f, StringOffset.CENTER, temp3, temp4, 255.0f);
					    }
					    else
					    {
						    DrawStringSmallShadow(game.ConvertToScore(game.recent_scores[recent_pos + i]), pos + temp_pos + draw_pos, 1.0f, StringOffset.CENTER, temp, temp2, 255.0f);
					    }
			        }
			    }
	        }
	        
		}
	
		/// <summary>
		/// Two atlas sprites at three-quarters of alpha, placed relative to a point offset (−330,
		/// −310) from position.
		/// </summary>
		public void DrawRalvelia()
		{
			Vector2 pos = position - Vector2.right*330.0f - Vector2.up*310.0f;
			Color temp = game.C_blue4;
	        
			game.DrawSpriteUI(pos + Vector2.right*120.0f, 0.40f, 0.40f, temp, alpha * 0.75f, (int)AtlasIndex.RADIAN_LOGO1);
			game.DrawSpriteUI(pos - Vector2.right*60.0f, 0.60f, 0.60f, temp, alpha * 0.75f, (int)AtlasIndex.RALVELIA_TITLE1);
		}
		
		/// <summary>
		/// Four FIREBALL_LOGO sprites layered at one point in draw order, the last at 60% alpha,
		/// plus a subtitle offset (165, 80) from that point.
		/// </summary>
		public void DrawFireball()
		{
			Vector2 pos = position - Vector2.up*35.0f;
			Color temp;
	        
			temp = Color.Lerp(game.C_yellow5, game.C_orange5, anim_state2*0.5f);
			game.DrawSpriteUI(pos, 1.00f, 1.00f, temp, alpha * 1.00f, (int)AtlasIndex.FIREBALL_LOGO3);
			temp = game.C_orange2;
			game.DrawSpriteUI(pos, 1.00f, 1.00f, temp, alpha * 1.00f, (int)AtlasIndex.FIREBALL_LOGO1);
			temp = game.C_red2;
			game.DrawSpriteUI(pos, 1.00f, 1.00f, temp, alpha * 1.00f, (int)AtlasIndex.FIREBALL_LOGO2);
			temp = Color.Lerp(game.C_orange4, game.C_yellow5, 0.1f+anim_state2*0.5f);
			game.DrawSpriteUI(pos, 1.00f, 1.00f, temp, alpha * 0.60f, (int)AtlasIndex.FIREBALL_LOGO4);
			
			temp = Color.Lerp(game.C_red3, game.C_yellow5, 0.3f+anim_state2*0.3f);
			DrawStringSmallShadow("SPECIAL EDITION", pos + Vector2.right*(165.0f)+Vector2.up*80.0f, 1.1f, StringOffset.CENTER, temp, game.C_orange2, 255.0f);
		}
		
		/// <summary>
		/// Large text whose colour flashes toward yellow with anim_state3.
		/// </summary>
		public void DrawJustText()
		{
			Color temp = game.C_orange2;
			Color temp2 = Color.Lerp(game.C_orange5, game.C_orange6, anim_state2*0.5f);
			temp2 = Color.Lerp(temp2, game.C_yellow6, anim_state3);
			DrawStringLargeShadow(display_string, position + Vector2.up*3.0f, 0.75f, StringOffset.CENTER, temp2, temp, 255.0f);
		}
		
		public void DrawJustTextMinor()
		{
			Color temp = Color.Lerp(game.C_blue4, game.C_blue5, anim_state2*0.5f);
			Color temp2 = game.C_blue1;
			DrawStringSmallShadow(display_string, position + Vector2.up*1.0f, 0.75f, StringOffset.CENTER, temp, temp2, 255.0f);
		}
		
		public void DrawCredit()
		{
			Color temp = Color.Lerp(game.C_blue5, game.C_blue6, anim_state2*0.5f);
			Color temp2 = game.C_blue1;
			DrawStringSmallShadow(display_string, position + Vector2.up*2.0f, 1.5f, StringOffset.CENTER, temp, temp2, 255.0f);
		}
		
		/// <summary>
		/// Reuses the large button look without highlight or fade, so credit titles look like
		/// unselected buttons.
		/// </summary>
		public void DrawCreditTitle()
		{
			DrawLargeMessageHighlightFade(display_string, position, false, false);
		}
		
		/// <summary>
		/// Moves the text by STRING_OFFSET × scale × 2 and sets both colours' alpha to alpha ×
		/// alpha_mod / 255. It then draws the c2 shadow offset by (2, 2) before the c1 text, so the
		/// text sits on top. A StringOffset with no case draws nothing.
		/// </summary>
		public void DrawStringLargeShadow(string s, Vector2 pos, float scale, StringOffset so, Color c1, Color c2, float alpha_mod)
		{
			pos.y += STRING_OFFSET*scale*2.0f;
			c1.a = alpha*alpha_mod*CONVERT;
			c2.a = alpha*alpha_mod*CONVERT;
			switch (so)
			{
			case StringOffset.CENTER:
				game.DrawStringAlignCenter(s, pos + Vector2.one*2.0f, LARGE_STRING*scale, c2);
				game.DrawStringAlignCenter(s, pos, LARGE_STRING*scale, c1);
				break;
			case StringOffset.RIGHT:
				game.DrawStringAlignRight(s, pos + Vector2.one*2.0f, LARGE_STRING*scale, c2);
				game.DrawStringAlignRight(s, pos, LARGE_STRING*scale, c1);
				break;
			case StringOffset.LEFT:
				game.DrawStringAlignLeft(s, pos + Vector2.one*2.0f, LARGE_STRING*scale, c2);
				game.DrawStringAlignLeft(s, pos, LARGE_STRING*scale, c1);
				break;
			}
		}
		
		/// <summary>
		/// Unshadowed large text, using the same offset and alpha rule.
		/// </summary>
		public void DrawStringLarge(string s, Vector2 pos, float scale, StringOffset so, Color c1, float alpha_mod)
		{
			pos.y += STRING_OFFSET*scale*2.0f;
			c1.a = alpha*alpha_mod*CONVERT;
			switch (so)
			{
			case StringOffset.CENTER:
				game.DrawStringAlignCenter(s, pos, LARGE_STRING*scale, c1);
				break;
			case StringOffset.RIGHT:
				game.DrawStringAlignRight(s, pos, LARGE_STRING*scale, c1);
				break;
			case StringOffset.LEFT:
				game.DrawStringAlignLeft(s, pos, LARGE_STRING*scale, c1);
				break;
			}
		}
		
		/// <summary>
		/// Small counterpart: the y nudge is STRING_OFFSET × scale, not doubled, and the size is
		/// SMALL_STRING × scale.
		/// </summary>
		public void DrawStringSmallShadow(string s, Vector2 pos, float scale, StringOffset so, Color c1, Color c2, float alpha_mod)
		{
			pos.y += STRING_OFFSET*scale*1.0f;
			c1.a = alpha*alpha_mod*CONVERT;
			c2.a = alpha*alpha_mod*CONVERT;
			switch (so)
			{
			case StringOffset.CENTER:
				game.DrawStringAlignCenter(s, pos + Vector2.one*2.0f, SMALL_STRING*scale, c2);
				game.DrawStringAlignCenter(s, pos, SMALL_STRING*scale, c1);
				break;
			case StringOffset.RIGHT:
				game.DrawStringAlignRight(s, pos + Vector2.one*2.0f, SMALL_STRING*scale, c2);
				game.DrawStringAlignRight(s, pos, SMALL_STRING*scale, c1);
				break;
			case StringOffset.LEFT:
				game.DrawStringAlignLeft(s, pos  + Vector2.one*2.0f, SMALL_STRING*scale, c2);
				game.DrawStringAlignLeft(s, pos, SMALL_STRING*scale, c1);
				break;
			}
		}
		
		public void DrawStringSmall(string s, Vector2 pos, float scale, StringOffset so, Color c1, float alpha_mod)
		{
			pos.y += STRING_OFFSET*scale*1.0f;
			c1.a = alpha*alpha_mod*CONVERT;
			switch (so)
			{
			case StringOffset.CENTER:
				game.DrawStringAlignCenter(s, pos, SMALL_STRING*scale, c1);
				break;
			case StringOffset.RIGHT:
				game.DrawStringAlignRight(s, pos, SMALL_STRING*scale, c1);
				break;
			case StringOffset.LEFT:
				game.DrawStringAlignLeft(s, pos, SMALL_STRING*scale, c1);
				break;
			}
		}

		/// <summary>
		/// Box from corner v1 to corner v2. The centre is v1 plus half the span, and the sprite
		/// scale is half the span × BOX_SCALE, so (0,0) to (128,64) gives centre (64,32) and scale
		/// (1, 0.5).
		/// </summary>
		public void DrawBox(Color c, Vector2 v1, Vector2 v2, float alpha_mod)
		{
			Vector2 scale = (v2 - v1)/2;
			Vector2 placement = v1 + scale;
			c.a = alpha*alpha_mod*CONVERT;
			game.DrawSprite(placement, scale*BOX_SCALE, c, (int)AtlasIndex.UI_BOX128);
		}
		
		/// <summary>
		/// Box centred on v1 with half-extents sx and sy, so 64 and 32 give scale (1, 0.5).
		/// </summary>
		public void DrawBox(Color c, Vector2 v1, float sx, float sy, float alpha_mod)
		{
			Vector2 scale = Vector2.right*sx + Vector2.up*sy;
			Vector2 placement = v1;
			c.a = alpha*alpha_mod*CONVERT;
			game.DrawSprite(placement, scale*BOX_SCALE, c, (int)AtlasIndex.UI_BOX128);
		}
		
		/// <summary>
		/// Same as DrawBox, but using the UI_BOXGRADIENT2 sprite.
		/// </summary>
		public void DrawBoxGradientUpDown(Color c, Vector2 v1, Vector2 v2, float alpha_mod)
		{
			Vector2 scale = (v2 - v1)/2;
			Vector2 placement = v1 + scale;
			c.a = alpha*alpha_mod*CONVERT;
			game.DrawSprite(placement, scale*BOX_SCALE, c, (int)AtlasIndex.UI_BOXGRADIENT2);
		}
		
		public void DrawBoxGradientUpDown(Color c, Vector2 v1, float sx, float sy, float alpha_mod)
		{
			Vector2 scale = Vector2.right*sx + Vector2.up*sy;
			Vector2 placement = v1;
			c.a = alpha*alpha_mod*CONVERT;
			game.DrawSprite(placement, scale*BOX_SCALE, c, (int)AtlasIndex.UI_BOXGRADIENT2);
		}

		/// <summary>
		/// Sideways gradient: swaps the x and y extents and rotates by RGame.DEGREES_90, which
		/// turns the same gradient sprite on its side.
		/// </summary>
		public void DrawBoxGradientLeftRight(Color c, Vector2 v1, Vector2 v2, float alpha_mod)
		{
			Vector2 scale = (v2 - v1)/2;
			Vector2 placement = v1 + scale;
			float temp = scale.x;
			scale.x = scale.y; scale.y = temp;
			c.a = alpha*alpha_mod*CONVERT;
			game.DrawSpriteRotated(placement, scale*BOX_SCALE, RGame.DEGREES_90, c, (int)AtlasIndex.UI_BOXGRADIENT2);
		}
		
		public void DrawBoxGradientLeftRight(Color c, Vector2 v1, float sx, float sy, float alpha_mod)
		{
			Vector2 scale = Vector2.right*sx + Vector2.up*sy;
			Vector2 placement = v1;
			float temp = scale.x;
			scale.x = scale.y; scale.y = temp;
			c.a = alpha*alpha_mod*CONVERT;
			game.DrawSpriteRotated(placement, scale*BOX_SCALE, RGame.DEGREES_90, c, (int)AtlasIndex.UI_BOXGRADIENT2);
		}
	}
}
