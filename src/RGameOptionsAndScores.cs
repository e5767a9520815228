/*
 * Part of the RGame class that handles settings, saving and scores, plus some shared math helpers.
 * Integer option fields are turned into menu labels, and the colour scheme index is turned into a
 * palette. Options, achievements and scores are saved to and loaded from PlayerPrefs under fixed
 * key names. Scores and combos are tracked per run and rolled into per-board stats when a run
 * ends. InitializeGlobals sets defaults first and then loads saved data, because each load call
 * falls back to the value already in the field.
 */
namespace Ralvelia {

using UnityEngine;
using PlayerPrefs = PreviewLabs.PlayerPrefs;

public partial class RGame : MonoBehaviour {


	////////////////////////////////////////////////////
	// Control Stuff
	////////////////////////////////////////////////////

	public string GetTiltAngleName ()
	{
		switch (tilt_angle)
		{
		case 0: return "FLAT";
		case 1: return "LOW";
		case 2: return "MEDIUM";
		default: return "UNKNOWN";
		}
	}
	
	public string GetTiltSensitivityName ()
	{
		switch (tilt_sensitivity)
		{
		case 0: return "LOW";
		case 1: return "MED-LOW";
		case 2: return "MED";
		case 3: return "MED-HI";
		case 4: return "HI";
		default: return "?";
		}
	}

	public string GetMouseSensitivityName ()
	{
		switch (aim_sensitivity)
		{
		case 1: return "LOW";
		case 2: return "MED";
		case 3: return "HI";
		default: return "?";
		}
	}

	public string GetUITextures ()
	{
		return GetTextureQualityName (UnityManager.itexture_ui);
	}

	public string GetGameTextures ()
	{
		return GetTextureQualityName (UnityManager.itexture);
	}

	public string GetTextureQualityName (int quality)
	{
		switch (quality)
		{
		case 0: return "LOW";
		case 1: return "MED";
		case 2: return "HI";
		default: return "?";
		}
	}
	
	public string GetColorSchemeName ()
	{
		switch (color_scheme)
		{
		case 0: return "BLUE";
		case 1: return "RED";
		case 2: return "BLACK";
		case 3: return "PURPLE";
		case 4: return "GREEN";
		case 5: return "BROWN";
		case 6: return "WHITE";
		default: return "UNKNOWN";
		}
	}

	/// <summary>
	/// Rewrites the shared C_blue0 to C_blue6 palette for the current scheme and then applies it.
	/// Case 0 shares its hard-coded colours with default, so an out-of-range color_scheme gets the
	/// blue palette even though GetColorSchemeName reports "UNKNOWN". The coloured schemes step
	/// brightness up from index 0 to 6 at a fixed hue. BLACK and WHITE use zero saturation, so
	/// their hue is irrelevant.
	/// </summary>
	public void UpdateColorScheme ()
	{
		float hue = 0;
		switch (color_scheme)
		{
		case 0: default:
			// BLUE
			C_blue0 = new Color (0.0f, 0.0f, 0.11764706f);
			C_blue1 = new Color (0f, 0f, 0.19607843f);
			C_blue2 = new Color (0.007843138f, 0.007843138f, 0.37254903f);
			C_blue2h = new Color (0.019607844f, 0.019607844f, 0.47058824f);
			C_blue3 = new Color (0.03137255f, 0.03137255f, 0.5686275f);
			C_blue4 = new Color (0.047058824f, 0.047058824f, 0.8627451f);
			C_blue4s = new Color (0.15686275f, 0.078431375f, 0.78431374f);
			C_blue5 = new Color (0.15686275f, 0.15686275f, 0.9411765f);
			C_blue5h = new Color (0.23529412f, 0.19607843f, 0.98039216f);
			C_blue6 = new Color (0.27450982f, 0.27450982f, 1.0f);
			break;
		case 1:
			// RED
			hue = 0.0f;
			C_blue0 = HSBColor.ConvertToColor(hue, 1f, 0.04f);
			C_blue1 = HSBColor.ConvertToColor(hue, 1f, 0.1f);
			C_blue2 = HSBColor.ConvertToColor(hue, 1f, 0.18f);
			C_blue2h = HSBColor.ConvertToColor(hue, 1f, 0.23f);
			C_blue3 = HSBColor.ConvertToColor(hue, 1f, 0.3f);
			C_blue4 = HSBColor.ConvertToColor(hue, 1f, 0.44f);
			C_blue4s = HSBColor.ConvertToColor(hue, 1f, 0.55f);
			C_blue5 = HSBColor.ConvertToColor(hue, 1f, 0.75f);
			C_blue5h = HSBColor.ConvertToColor(hue, 1f, 0.85f);
			C_blue6 = HSBColor.ConvertToColor(hue, 1f, 0.95f);
			break;
		case 2:
			// BLACK
			C_blue0 = HSBColor.ConvertToColor(0, 0, 0);
			C_blue1 = HSBColor.ConvertToColor(0, 0, 0.02f);
			C_blue2 = HSBColor.ConvertToColor(0, 0, 0.04f);
			C_blue2h = HSBColor.ConvertToColor (0, 0, 0.07f);
			C_blue3 = HSBColor.ConvertToColor(0, 0, 0.10f);
			C_blue4 = HSBColor.ConvertToColor(0, 0, 0.20f);
			C_blue4s = HSBColor.ConvertToColor(0, 0, 0.22f);
			C_blue5 = HSBColor.ConvertToColor(0, 0, 0.30f);
			C_blue5h = HSBColor.ConvertToColor(0, 0, 0.40f);
			C_blue6 = HSBColor.ConvertToColor(0, 0, 0.50f);
			break;
		case 3:
			// PURPLE
			hue = 0.76f;
			C_blue0 = HSBColor.ConvertToColor(hue, 1f, 0.04f);
			C_blue1 = HSBColor.ConvertToColor(hue, 1f, 0.1f);
			C_blue2 = HSBColor.ConvertToColor(hue, 1f, 0.18f);
			C_blue2h = HSBColor.ConvertToColor(hue, 1f, 0.23f);
			C_blue3 = HSBColor.ConvertToColor(hue, 1f, 0.3f);
			C_blue4 = HSBColor.ConvertToColor(hue, 1f, 0.44f);
			C_blue4s = HSBColor.ConvertToColor(hue, 1f, 0.55f);
			C_blue5 = HSBColor.ConvertToColor(hue, 1f, 0.75f);
			C_blue5h = HSBColor.ConvertToColor(hue, 1f, 0.85f);
			C_blue6 = HSBColor.ConvertToColor(hue, 1f, 0.95f);
			break;
		case 4:
			// GREEN
			hue = 0.33f;
			C_blue0 = HSBColor.ConvertToColor(hue, 1f, 0.03f);
			C_blue1 = HSBColor.ConvertToColor(hue, 1f, 0.08f);
			C_blue2 = HSBColor.ConvertToColor(hue, 1f, 0.15f);
			C_blue2h = HSBColor.ConvertToColor(hue, 1f, 0.20f);
			C_blue3 = HSBColor.ConvertToColor(hue, 1f, 0.25f);
			C_blue4 = HSBColor.ConvertToColor(hue, 1f, 0.40f);
			C_blue4s = HSBColor.ConvertToColor(hue, 1f, 0.55f);
			C_blue5 = HSBColor.ConvertToColor(hue, 1f, 0.70f);
			C_blue5h = HSBColor.ConvertToColor(hue, 1f, 0.80f);
			C_blue6 = HSBColor.ConvertToColor(hue, 1f, 0.90f);
			break;
		case 5:
			// BROWN
			hue = 0.115f;
			// Brown is the only coloured scheme with saturation below 1.
			float sat = 0.9f;
			C_blue0 = HSBColor.ConvertToColor(hue, sat, 0.03f);
			C_blue1 = HSBColor.ConvertToColor(hue, sat, 0.08f);
			C_blue2 = HSBColor.ConvertToColor(hue, sat, 0.15f);
			C_blue2h = HSBColor.ConvertToColor(hue, sat, 0.20f);
			C_blue3 = HSBColor.ConvertToColor(hue, sat, 0.25f);
			C_blue4 = HSBColor.ConvertToColor(hue, sat, 0.40f);
			C_blue4s = HSBColor.ConvertToColor(hue, sat, 0.55f);
			C_blue5 = HSBColor.ConvertToColor(hue, sat, 0.70f);
			C_blue5h = HSBColor.ConvertToColor(hue, sat, 0.80f);
			C_blue6 = HSBColor.ConvertToColor(hue, sat, 0.90f);
			break;
		case 6:
			// WHITE
			C_blue0 = HSBColor.ConvertToColor(0, 0, 1.00f);
			C_blue1 = HSBColor.ConvertToColor(0, 0, 0.90f);
			C_blue2 = HSBColor.ConvertToColor(0, 0, 0.80f);
			C_blue2h = HSBColor.ConvertToColor(0, 0, 0.75f);
			C_blue3 = HSBColor.ConvertToColor(0, 0, 0.70f);
			C_blue4 = HSBColor.ConvertToColor(0, 0, 0.50f);
			C_blue4s = HSBColor.ConvertToColor(0, 0, 0.40f);
			C_blue5 = HSBColor.ConvertToColor(0, 0, 0.30f);
			C_blue5h = HSBColor.ConvertToColor(0, 0, 0.15f);
			C_blue6 = HSBColor.ConvertToColor(0, 0, 0.00f);
			break;
		}
		// The camera background is set only after the switch, so it always takes the freshly built
		// C_blue1.
		game_manager.camera_script.camera.backgroundColor = C_blue1;
		// Additive mode is turned off only for WHITE (6); every other index, including
		// out-of-range ones, passes true.
		SetAdditive (color_scheme != 6);
	}


	public string GetAimBufferName ()
	{
		switch (aim_buffer)
		{
		case 0: return "TIGHT";
		case 1: return "NORMAL";
		case 2: return "WIDE";
		case 3: return "VERY WIDE";
		default: return "UNKNOWN";
		}
	}
	
	public string GetControlTypeName ()
	{
		switch (control_type)
		{
		case 0: return "STATIC";
		case 1: return "FLOATING";
		case 2: return "TILT";
		default: return "UNKNOWN";
		}
	}

	public void UpdateMusicVolume ()
	{
		// Each call raises the volume by FRAMETIME*2, capped at 1. Called every frame, it rises
		// from 0 to full in about 1/(2*FRAMETIME) calls.
		music_volume = Mathf.Min (1f, music_volume + FRAMETIME*2);
		audio.AdjustMusicVolume (music_volume);
		audio.ContinueMusic ();
	}

	public void PlayGameplayMusicTrack ()
	{
		// With music_cycle set, each start moves on through the gameplay tracks instead of
		// replaying the same one.
		if (audio.music_cycle)
			audio.PlayNextGameplayTrack ();
		else
			audio.PlayGameplayTrack ();
	}

	public void ResetSoundCounts ()
	{
		sound_spawn = 0;
		sound_hit = 0;
		sound_shield = 0;
		sound_small_die = 0;
		sound_large_die = 0;
		sound_bomb_die = 0;
		sound_drone_spawn = 0;
		sound_player_shield = 0;
	}

	
	////////////////////////////////////////////////////
	// Game Management
	////////////////////////////////////////////////////

	public void ForcePreviousAchievements ()
	{
	}
	
	public void NewAchievement (string s, int id)
	{
		Debug.Log ("ACHIEVEMENT: " + s + " ID: " + id);
		// A negative index means no element was created. In that case no flags are set and
		// achieve_timer is left as it is.
		int new_ach = ui_manager[2].CreateUIElement (SCREEN_CENTER + Vector2.up*330, 8100, UIElementType.ACHIEVEMENT_ADD, s);
		if (new_ach > -1)
		{
			ui_manager[2].ui_element[new_ach].flash = true;
			ui_manager[2].ui_element[new_ach].death_timer = 5.0f;
			// The element gets the current achieve_timer, and the timer then grows by 5.
			// Achievements raised close together therefore get offsets of 0, 5, 10 and so on.
			ui_manager[2].ui_element[new_ach].anim_state4 = achieve_timer;
			achieve_timer += 5.0f;
		}
	}
	
	/// <summary>
	/// Everything assigned before LoadFromDevice acts as the default for a first run, because each
	/// PlayerPrefs read falls back to the current field value. Stats and Achievements must exist
	/// before the load, since the load writes into them.
	/// </summary>
	public void InitializeGlobals ()
	{
		option_volume_music = 3;
		option_volume_sfx = 3;
		option_xcam = true;
		cheats = false;

		pulse_out = 0.0f;
		pulse = 0.0f;

		stats = new Stats();
		achievements = new Achievements (this);
		LoadFromDevice ();

		// This is true only when the stored more_games_version is negative.
		more_games_new = 0 > more_games_version;
		
		// ResetSound and aim_max run after the load so they use the saved volume levels and
		// aim_buffer. aim_buffer is used directly as an index into aim_buffer_max.
		ResetSound ();
		aim_max = aim_buffer_max[aim_buffer];

		score_total = 0;
		// Each scoreboard keeps 5 recent scores in one flat array, so board sb uses slots sb*5 to
		// sb*5+4.
		for (int i=0; i<SCOREBOARDS * 5; i++)
		{
			recent_scores[i] = 0;
		}
		ClearRecentCombos ();
		UpdateCompositeScores ();

		ForcePreviousAchievements ();
	}

	public void ResetSound ()
	{
		// Effects and music are switched off entirely at level 0. Any other level turns them on
		// with a linear modifier.
		audio.volume_fx = (option_volume_sfx<=0) ? 0: 1;
		audio.music_enabled = (option_volume_music > 0);

		// Example: sfx level 3 gives 0.33*3-0.10 = 0.89 and level 4 gives 1.22. Music level 3
		// gives 0.80 and level 4 gives 1.10.
		UnityAudioLayer.SOUND_VOLUME_MODIFIER = 0.33f * option_volume_sfx - 0.10f;
		UnityAudioLayer.MUSIC_VOLUME_MODIFIER = 0.30f * option_volume_music - 0.10f;
		audio.InitVolumeLevels ();
		audio.InitMusicVolume ();
	}

	public string GetSFXVolume ()
	{
		switch (option_volume_sfx)
		{
		case 0: return "OFF";
		case 1: return "LOW";
		case 2: return "MED";
		case 3: return "HI";
		case 4: return "MAX";
		default: return "?";
		}
    }
    
	public string GetMusicVolume ()
	{
		switch (option_volume_music)
		{
		case 0: return "OFF";
		case 1: return "LOW";
		case 2: return "MED";
		case 3: return "HI";
		case 4: return "MAX";
		default: return "?";
		}
    }


	public void LoadFromDevice ()
	{
		Debug.Log ("Loading Data");


		for (int i=0; i<(int)AchieveType.NUM_ACHIEVEMENTS; i++)
		{
			// Each key name is a prefix plus the array index, so these loops must stay in step
			// with the matching loops in SaveToDevice.
			achievements.achieve_value[i] = PlayerPrefs.GetLong ("ACH_VALUE" + i, achievements.achieve_value[i]);
			achievements.achieve_complete[i] = PlayerPrefs.GetBool ("ACH_COMPLETE" + i, achievements.achieve_complete[i]);
		}
		for (int i=0; i<achievements.variety_countdown_score.Length; i++)
		{
			achievements.variety_countdown_score[i] = PlayerPrefs.GetBool ("ACH_VARIETY_COUNTDOWN_SCORE" + i, achievements.variety_countdown_score[i]);
		}
		for (int i=0; i<achievements.variety_survival_score.Length; i++)
		{
			achievements.variety_survival_score[i] = PlayerPrefs.GetBool ("ACH_VARIETY_SURVIVAL_SCORE" + i, achievements.variety_survival_score[i]);
		}

		for (int i=0; i<player_profiles.Length; i++)
		{
			// Unlike most loads, this one falls back to an empty string instead of the current
			// value, so a missing key clears the slot.
			player_profiles[i] = PlayerPrefs.GetString ("PROFILE_NAME" + i, string.Empty);
		}
		player_name = PlayerPrefs.GetString ("LAST_PROFILE_NAME", player_name);
		
		// Load Options
		option_volume_music = PlayerPrefs.GetInt ("option_volume_music", option_volume_music);
		option_volume_sfx = PlayerPrefs.GetInt ("option_volume_sfx", option_volume_sfx);
		option_music = PlayerPrefs.GetBool ("option_music", option_music);
		option_sfx = PlayerPrefs.GetBool ("option_sfx", option_sfx);
		option_xcam = PlayerPrefs.GetBool ("option_xcam", option_xcam);
		
		// Load Control Stuff
		aim_sensitivity = PlayerPrefs.GetInt ("aim_sensitivity", aim_sensitivity);
		aim_buffer = PlayerPrefs.GetInt ("aim_buffer", aim_buffer);
		// The key is "control_type2", not the field name; SaveToDevice uses the same key.
		control_type = PlayerPrefs.GetInt ("control_type2", control_type);
		tilt_sensitivity = PlayerPrefs.GetInt ("tilt_sensitivity", tilt_sensitivity);
		tilt_angle = PlayerPrefs.GetInt ("tilt_angle", tilt_angle);
		// Control type 2 is TILT in GetControlTypeName. With tilt, the screen is kept from
		// sleeping.
		if (control_type == 2)
			        Screen.sleepTimeout = SleepTimeout.NeverSleep;
		color_scheme = PlayerPrefs.GetInt ("color_scheme", color_scheme);
		// The stick centre is stored as whole numbers, so any fraction is dropped on each save and
		// load.
		STICK_CENTER.x = PlayerPrefs.GetInt ("stick_center_x", (int)STICK_CENTER.x);
		STICK_CENTER.y = PlayerPrefs.GetInt ("stick_center_y", (int)STICK_CENTER.y);
		
		// Load Tutorial Data
		first_waves = PlayerPrefs.GetBool ("first_waves", first_waves);
		first_survival = PlayerPrefs.GetBool ("first_survival", first_survival);
		first_challenge = PlayerPrefs.GetBool ("first_challenge", first_challenge);
		tutorial_how_to_play = PlayerPrefs.GetBool ("tutorial_how_to_play", tutorial_how_to_play);
		tutorial_used_meltdown = PlayerPrefs.GetBool ("tutorial_used_meltdown", tutorial_used_meltdown);
		tutorial_meltdown = PlayerPrefs.GetBool ("tutorial_meltdown", tutorial_meltdown);
		tutorial_nova = PlayerPrefs.GetBool ("tutorial_nova", tutorial_nova);
		
		// Load Other Info
		more_games_version = PlayerPrefs.GetInt ("more_games_version", more_games_version);
		rate_the_game_time = PlayerPrefs.GetInt ("rate_the_game_time", rate_the_game_time);
		rate_the_game_done = PlayerPrefs.GetBool ("rate_the_game_done", rate_the_game_done);
		
		// Stat Block Saving
		stats.high_wave_unlocked = PlayerPrefs.GetInt ("high_wave_unlocked", stats.high_wave_unlocked);
		stats.lifetime_score = PlayerPrefs.GetLong ("lifetime_score", stats.lifetime_score);
		for (int i=0; i<SCOREBOARDS*Stats.MAX_LOCALS; i++)
		{
			// A missing key loads as 0, not as the value already in the array.
			stats.local_scores[i] = PlayerPrefs.GetLong ("local_scores" + i, 0);
			stats.local_extras[i] = PlayerPrefs.GetInt ("local_extras" + i, 0);
		}
	}
	
	/// <summary>
	/// Writes the same keys LoadFromDevice reads, then flushes them. A key renamed here must also
	/// be renamed there, or the saved value is lost on the next load.
	/// </summary>
	public void SaveToDevice ()
	{
		Debug.Log ("Saving Data - (IN THEORY)");

		for (int i=0; i<(int)AchieveType.NUM_ACHIEVEMENTS; i++)
		{
			PlayerPrefs.SetLong ("ACH_VALUE" + i, achievements.achieve_value[i]);
			PlayerPrefs.SetBool ("ACH_COMPLETE" + i, achievements.achieve_complete[i]);
		}
		for (int i=0; i<achievements.variety_countdown_score.Length; i++)
		{
			PlayerPrefs.SetBool ("ACH_VARIETY_COUNTDOWN_SCORE" + i, achievements.variety_countdown_score[i]);
		}
		for (int i=0; i<achievements.variety_survival_score.Length; i++)
		{
			PlayerPrefs.SetBool ("ACH_VARIETY_SURVIVAL_SCORE" + i, achievements.variety_survival_score[i]);
		}

		for (int i=0; i<player_profiles.Length; i++)
		{
			PlayerPrefs.SetString ("PROFILE_NAME" + i, player_profiles[i]);
		}
		PlayerPrefs.SetString ("LAST_PROFILE_NAME", player_name);

		PlayerPrefs.SetBool ("option_music", option_music);
		PlayerPrefs.SetBool ("option_sfx", option_sfx);
		PlayerPrefs.SetInt ("option_volume_music", option_volume_music);
		PlayerPrefs.SetInt ("option_volume_sfx", option_volume_sfx);
		PlayerPrefs.SetBool ("option_xcam", option_xcam);

		PlayerPrefs.SetInt ("aim_sensitivity", aim_sensitivity);
		PlayerPrefs.SetInt ("aim_buffer", aim_buffer);
		PlayerPrefs.SetInt ("control_type2", control_type);
		PlayerPrefs.SetInt ("tilt_sensitivity", tilt_sensitivity);
		PlayerPrefs.SetInt ("tilt_angle", tilt_angle);
		PlayerPrefs.SetInt ("color_scheme", color_scheme);
		PlayerPrefs.SetInt ("stick_center_x", (int)STICK_CENTER.x);
		PlayerPrefs.SetInt ("stick_center_y", (int)STICK_CENTER.y);

		PlayerPrefs.SetBool ("first_waves", first_waves);
		PlayerPrefs.SetBool ("first_survival", first_survival);
		PlayerPrefs.SetBool ("first_challenge", first_challenge);
		PlayerPrefs.SetBool ("tutorial_how_to_play", tutorial_how_to_play);
		PlayerPrefs.SetBool ("tutorial_used_meltdown", tutorial_used_meltdown);
		PlayerPrefs.SetBool ("tutorial_meltdown", tutorial_meltdown);
		PlayerPrefs.SetBool ("tutorial_nova", tutorial_nova);
		
		PlayerPrefs.SetInt ("more_games_version", more_games_version);
		PlayerPrefs.SetInt ("rate_the_game_time", rate_the_game_time);
		PlayerPrefs.SetBool ("rate_the_game_done", rate_the_game_done);

		PlayerPrefs.SetInt ("high_wave_unlocked", stats.high_wave_unlocked);
		PlayerPrefs.SetLong ("lifetime_score", stats.lifetime_score);
		for (int i=0; i<SCOREBOARDS*Stats.MAX_LOCALS; i++)
		{
			// Slots with a zero score are skipped, so their keys are not written on this save.
			if (stats.local_scores[i] > 0)
			{
				PlayerPrefs.SetLong ("local_scores" + i, stats.local_scores[i]);
				PlayerPrefs.SetInt ("local_extras" + i, stats.local_extras[i]);
			}
		}
		
		// Flush runs once, after every Set call, so all the values are written out together.
		PlayerPrefs.Flush ();
	}


	/// <summary>
	/// Indexes 0 to 4 map to countdown boards 1 to 5, and 5 upward map to survival boards starting
	/// at 1. For example, c = 6 gives "SURVIVAL_2_FSE".
	/// </summary>
	public string GetStageLeaderboardID (int c)
	{
		if (c < 5)
			return "COUNTDOWN_" + (c+1) + "_FSE";
		else return "SURVIVAL_" + (c-4) + "_FSE";
	}
	
	public string GetChallengeName (int c)
	{
		switch (c)
		{
		case 0: return "Blizzard";
		case 1: return "Overload";
		case 2: return "Patience";
		case 3: return "Escalation";
		case 4: return "Proximity";
		case 5: return "Hordes";
		case 6: return "Shellshocked";
		case 7: return "Velocity";
		case 8: return "Hesitation";
		case 9: return "Corridor";
		default: return string.Empty;
		}
	}

	public string GetStageDescription ()
	{
		// Survival is checked first, so its descriptions win whatever challenge holds. An
		// unmatched stage_select falls through to the empty string.
		if (survival)
		{
			switch (stage_select)
			{
			case 0: return "Large snowballs groups with some shells and cubes";
			case 1: return "Smaller square arena with lots of shells";
			case 2: return "Large arena with high-speed snowballs, blackholes";
			case 3: return "Slow-moving snowballs and cubes, few bombs";
			case 4: return "Long, low arena featuring shells and cubes";
			}
		}
		else if (challenge > -1)
		{
			switch (stage_select)
			{
			case 0: return "Very fast snowballs in a massive arena";
			case 1: return "Abundant bombs and all enemy types";
			case 2: return "Precision movement among snowballs and cubes";
			case 3: return "Lots of shells with a dramatic speed increase over time";
			case 4: return "Tight arena with overwhelming snowballs, some blackholes";
			}
		}
		else
		{
			switch (stage_select)
			{
			case 0: return "Smallest arena, slow snowballs, lot of bombs (Goal: 150)";
			case 1: return "More snowballs and bombs (Goal: 250)";
			case 2: return "Introduction to cubes (Goal: 300)";
			case 3: return "Introduction to shells (Goal: 400)";
			case 4: return "Fast snowballs (Goal: 600)";
			case 5: return "Introduction to blackholes (Goal: 750)";
			case 6: return "Snowballs, cubes, and shells (Goal: 1000)";
			case 7: return "Biggest arena, all enemy types and blackholes (Goal: 2000)";
			}
		}
		return string.Empty;
	}
	
	public string GetScoreboardName (int sb)
	{
		switch (sb)
		{
		case 0: return "LOCAL SCOREBOARD";
		case 1: return "GLOBAL - ALL TIME";
		case 2: return "GLOBAL - LAST 7 DAYS";
		default: return string.Empty;
		}
	}

	public void LoadGoalScores ()
	{
		// Score boards are offset by one: challenge -1 reads board 0, and challenge c reads board
		// c+1.
		player_score = stats.GetPlayerBestScore (challenge+1);
		player_combo = stats.GetPlayerBestExtra (challenge+1);
	}

	/// <summary>
	/// Countdown bests come from boards 1 to CHALLENGES and survival bests from the boards after
	/// them. Either way they are written to challenge_scores starting at index 0.
	/// </summary>
	public void LoadChallengeScores ()
	{
		if (survival)
		{
			for (int i=0; i<SURVIVALS; i++)
			{
				challenge_scores[i] = stats.GetPlayerBestScore (i+CHALLENGES+1);
				challenge_combo[i] = stats.GetPlayerBestExtra (i+CHALLENGES+1);
			}
		}
		else
		{
			for (int i=0; i<CHALLENGES; i++)
			{
				challenge_scores[i] = stats.GetPlayerBestScore (i+1);
				challenge_combo[i] = stats.GetPlayerBestExtra (i+1);
			}
		}
	}

	public void AddCombo (int size)
	{
		// The per-run biggest combo can also raise player_combo, the best combo shown for this
		// board.
		if (size > combo_biggest)
		{
			combo_biggest = size;
			if (combo_biggest > player_combo)
				player_combo = combo_biggest;
		}
		// The tiers are counted separately. A combo of 60 adds to both combos_10plus and
		// combos_50plus.
		if (size >= 10)
			combos_10plus += 1;
		if (size >= 50)
			combos_50plus += 1;
		if (size > 0)
			AddRecentCombo (size);

		achievements.AchieveAddValue ((int)AchieveType.COUNT_KILLS, size);
		achievements.AchieveMax ((int)AchieveType.HIGHEST_COMBO, size);
		// Only the highest tier reached is credited. A combo of 250 adds to COMBO_200 alone.
		if (size >= 200) achievements.AchieveAdd ((int)AchieveType.COUNT_COMBO_200);
		else if (size >= 100) achievements.AchieveAdd ((int)AchieveType.COUNT_COMBO_100);
		else if (size >= 50) achievements.AchieveAdd ((int)AchieveType.COUNT_COMBO_50);
	}

	public void ClearRecentCombos ()
	{
		for (int i=0; i<10; i++)
		{
			recent_combos_10plus[i] = 0;
		}
	}
	/// <summary>
	/// Keeps recent_combos_10plus as a descending top-10 list despite its name; any positive size
	/// is inserted. The strict &gt; places a size after equal entries, and a size not above the
	/// last slot is dropped. Example: [50,30,20,0,...] plus 40 gives [50,40,30,20,0,...].
	/// </summary>
	public void AddRecentCombo (int size)
	{
		for (int i=0; i<10; i++)
		{
			if (size > recent_combos_10plus[i])
			{
				// Shifts the lower entries down one slot from the end, so the old tenth value
				// falls off.
				for (int j=9; j>i; j--)
					recent_combos_10plus[j] = recent_combos_10plus[j-1];
				recent_combos_10plus[i] = size;

				return;
			}
		}
	}

	public int SuperComboSize ()
	{
		if (practice) return 25;
		else return 50;
	}
	
	public void AddScore (int s)
	{
		// Points only count while player 0 is alive. Practice runs are not excluded here, unlike
		// in AddScoreSilent.
		if (player_manager.player[0].alive)
		{
			score_total += s;
			score_recent += s;
			if (score_total > player_score)
				player_score = score_total;
			// Only a positive amount restarts the fade. FadeScores clears score_recent once the
			// fade reaches 0, so score_recent sums the points scored since the last quiet spell.
			if (s > 0)
				score_recent_fade = 1.0f;
		}
	}
	
	/// <summary>
	/// Same as AddScore, except practice runs score nothing and the recent-score display is left
	/// alone.
	/// </summary>
	public void AddScoreSilent (int s)
	{
		if (!practice && player_manager.player[0].alive)
		{
			score_total += s;
			if (score_total > player_score)
				player_score = score_total;
		}
	}

	public int SparkScore ()
	{
		// Rounds sparks up to a multiple of 5 using integer division. For example, 12 gives 15, 10
		// stays 10 and 0 gives 0.
		return ((sparks+4) / 5) * 5;
	}
	
	
	public void FadeUI ()
	{
		// The wave banner fades at half the speed of the scoreboard banner. Both stop at 0.
		wave_change_fade = Mathf.Max (0f, wave_change_fade - FRAMETIME * 0.5f);
		scoreboard_change_fade = Mathf.Max (0f, scoreboard_change_fade - FRAMETIME * 1.0f);
	}
	public void FadeScores ()
	{
		score_recent_fade = Mathf.Max (0f, score_recent_fade - FRAMETIME * 0.5f);
		if (score_recent_fade == 0) score_recent = 0;
	}

	/// <summary>
	/// Pushes a score onto the front of board sb's 5-slot history, and the oldest of the five is
	/// dropped.
	/// </summary>
	public void AddRecentScore (long score, int sb)
	{
		for (int i=4; i>0; i--)
		{
			recent_scores[sb * 5 + i] = recent_scores[sb * 5 + i - 1];
		}
		recent_scores[sb * 5] = score;
	}
	
	public void AddToLifetimeScore ()
	{
		// 0 means tilt was never used, 1 means tilt only, and 2 means both tilt and stick.
		long control_used = (!used_tilt ? 0 : (!used_stick) ? 1 : 2);
		
		// Practice runs and scores of zero or less skip every stat and score achievement. Playtime
		// at the end is still added.
		if (!practice && score_total > 0)
		{
			AddRecentScore (score_total, challenge+1);
			if (survival)
			{
				// The control code is added to the score before it is stored. For example, 12340
				// with both controls becomes 12342. Survival stores the whole part of c_timer as
				// its extra value, and other modes store the biggest combo.
				stats.AddLocalScore (score_total + control_used, (int)c_timer, challenge+1);
				achievements.AchieveMax ((int)AchieveType.SURVIVAL_HIGHEST_SCORE, score_total);
				if (score_total > 1000000)
					achievements.AchieveVariety ((int)AchieveType.SURVIVAL_VARIETY_SCORE, challenge - CHALLENGES);
			}
			else
			{
				stats.AddLocalScore (score_total + control_used, combo_biggest, challenge+1);
				if (challenge > -1)
				{
					achievements.AchieveMax ((int)AchieveType.COUNTDOWN_HIGHEST_SCORE, score_total);
					if (score_total > 3000000)
						achievements.AchieveVariety ((int)AchieveType.COUNTDOWN_VARIETY_SCORE, challenge);
				}
				else
				{
					achievements.AchieveMax ((int)AchieveType.WAVES_HIGHEST_SCORE, score_total);
				}
			}
			
			stats.AddToLifetimeScore (score_total);

			achievements.AchieveAddValue ((int)AchieveType.COUNT_TOTAL_SCORE, score_total);

			// Composites are rebuilt before the composite achievements below, so those
			// achievements see this run's score.
			UpdateCompositeScores ();
			UpdateAllLeaderboards ();
			achievements.AchieveMax ((int)AchieveType.COUNTDOWN_COMPOSITE, stats.composite_countdown);
			achievements.AchieveMax ((int)AchieveType.SURVIVAL_COMPOSITE, stats.composite_survival);
		}
		achievements.AchieveAddValue ((int)AchieveType.COUNT_PLAYTIME, (long)wave_timer);
	}

	public void UpdateAllLeaderboards ()
	{
	}

	/// <summary>
	/// Each composite is the sum of the best scores across its boards: 1 to CHALLENGES for
	/// countdown, and the SURVIVALS boards after them for survival.
	/// </summary>
	public void UpdateCompositeScores ()
	{
		stats.composite_countdown = 0;
		for (int i=0; i<CHALLENGES; i++)
		{
			stats.composite_countdown += stats.GetPlayerBestScore (i+1);
		}
		stats.composite_survival = 0;
		for (int i=0; i<SURVIVALS; i++)
		{
			stats.composite_survival += stats.GetPlayerBestScore (i+1+CHALLENGES);
		}
	}

	/// <summary>
	/// Maps value_1 linearly from one range to another. Each range is given max first, then min.
	/// Example: MapRange(10, 0, 5, 100, 50) gives position 0.5 and returns 75. Values outside the
	/// input range extrapolate, and equal input bounds divide by zero.
	/// </summary>
	public float MapRange (float range_1_max, float range_1_min, float value_1, float range_2_max, float range_2_min)
	{
		float range_1_width = range_1_max - range_1_min;							// Find the size of the input range.
		float pos_in_range = (value_1 - range_1_min) / range_1_width;		// Find the position of 'value_1' on the input range.
		float range_2_val = pos_in_range * (range_2_max - range_2_min) + range_2_min;		// Get the relative value of the output range.
		return range_2_val;
	}

	public float WeightedAverage (float a, float b, float b_weight)
	{
		// A b_weight of 0 returns a and 1 returns b. For example, a=0, b=8, weight 0.25 gives 2.
		return a * (1f-b_weight) + b * b_weight;
	}
	
	public Vector2 RandomArenaPosition (float buffer, float dist)
	{
		Vector2 pos = Vector2.zero;
		pos.x = Random.Range (arena_left+buffer, arena_right-buffer);
		pos.y = Random.Range (arena_top+buffer, arena_bottom-buffer);

		// A point closer than dist to the nearest player is retried with dist cut by 2%. The
		// required distance shrinks toward zero, so some point is eventually accepted, but each
		// retry adds a recursive call.
		if (ClosestPlayerDistanceSq (pos) < dist * dist)
		{
			return RandomArenaPosition (buffer, dist * .98f);
		}
		return pos;
	}
	
	public Vector2 RandomArenaPositionCenterBiased (float buffer, float dist, float bias)
	{
		Vector2 pos = Vector2.zero;
		// Pulls the random point toward ARENA_CENTER by a random fraction from 0 to bias. With
		// bias 0 this matches RandomArenaPosition, and with bias 1 a point may land exactly on the
		// centre.
		float center_bias = Random.Range (0f, bias);
		pos.x = Random.Range (arena_left+buffer, arena_right-buffer) * (1f-center_bias) + ARENA_CENTER.x * center_bias;
		pos.y = Random.Range (arena_top+buffer, arena_bottom-buffer) * (1f-center_bias) + ARENA_CENTER.y * center_bias;
		
		if (ClosestPlayerDistanceSq (pos) < dist * dist)
		{
			return RandomArenaPositionCenterBiased (buffer, dist * .98f, bias);
		}
		return pos;
	}

	
	public bool RandomBool ()
	{
		return (Random.Range (0f,1f) > 0.5f);
	}

	public Vector2 RandomCorner (float dist)
	{
		// The integer overload of Random.Range excludes its upper bound, so i is 0 to 3. Case 0 is
		// handled by default as the left/top corner.
		int i = Random.Range (0, 4);
		Vector2 pos = Vector2.zero;
		switch (i)
		{
		case 1:
			pos = Vector2.right * (arena_right - arena_corner) + Vector2.up * (arena_bottom - arena_corner);
			break;
		case 2:
			pos = Vector2.right * (arena_left + arena_corner) + Vector2.up * (arena_bottom - arena_corner);
			break;
		case 3:
			pos = Vector2.right * (arena_right - arena_corner) + Vector2.up * (arena_top + arena_corner);
			break;
		default:
			pos = Vector2.right * (arena_left + arena_corner) + Vector2.up * (arena_top + arena_corner);
			break;
		}
		// A rejected corner means a fresh random corner is picked with a 2% smaller dist, so the
		// result may still be a corner that failed before.
		if (ClosestPlayerDistanceSq (pos) < dist * dist)
		{
			return RandomCorner (dist * .98f);
		}
		return pos;
	}
	
	public bool AlternatingBool (int n)
	{
		// Each slot n flips on every call, so successive calls with the same n alternate. The
		// first call returns the opposite of the slot's starting value.
		alternating[n] = !alternating[n];
		return alternating[n];
	}
	
	public Vector2 RandomUnitVector ()
	{
		float angle = Random.Range (0f, DEGREES_360);
		return AngleToVector (angle);
	}

	public Vector2 RandomVectorRange (float d1, float d2)
	{
		Vector2 vec = Vector2.zero;
		float angle = Random.Range (0f, DEGREES_360);
		float dist = Random.Range (d1, d2);
		// Uses the same direction convention as AngleToVector. The length is uniform between d1
		// and d2, so points are not spread evenly over the ring's area.
		vec.x = dist * Mathf.Sin (angle);
		vec.y = dist * -Mathf.Cos (angle);
		return vec;
	}
	
	public Vector2 AngleToVector (float angle)
	{
		Vector2 vec = Vector2.zero;
		// An angle of 0 gives (0, -1), and the angle whose sine is 1 gives (1, 0).
		vec.x = Mathf.Sin (angle);
		vec.y = - Mathf.Cos (angle);
		return vec;
	}
	
	public float VectorToAngle (Vector2 vec)
	{
		return Mathf.Atan2 (-vec.x, vec.y);
	}
	
	public float PointDistance (Vector2 vec1, Vector2 vec2)
	{
		Vector2 temp = Vector2.zero;
		temp.x = vec1.x - vec2.x;
		temp.y = vec1.y - vec2.y;
		return temp.magnitude;
	}

	
	public float PointDirection (Vector2 vec1, Vector2 vec2)
	{
		Vector2 temp = Vector2.zero;
		temp.x = (vec1.x - vec2.x);
		temp.y = (vec1.y - vec2.y);
		// The angle is taken from the difference vec1 - vec2, with its y negated before Atan2.
		return Mathf.Atan2 (-temp.y, temp.x);
	}

	public float ClampAngle (float a1)
	{
		// C# % keeps the sign of a1. After it, a single add or subtract of DEGREES_360 brings
		// anything past ±DEGREES_180 back inside that range.
		float r1 = a1 % DEGREES_360;
		if (r1 > DEGREES_180)
			r1 -= DEGREES_360;
		else if (r1 < -DEGREES_180)
			r1 += DEGREES_360;
		return r1;
	}
}

}
