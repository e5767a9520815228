/*
 * Runs the per-frame state machines for the waves and countdown selection screens, the difficulty
 * screen, gameplay, the pause panel and the ending credits. Each update method adds FRAMETIME to
 * state_timer and switches on sub_state, or on pause_state for the pause panel. It leaves a screen
 * by setting next_game_state and resetting sub_state and state_timer to 0, so the next screen
 * starts at its fade-in case. Choices travel between screens in shared fields such as
 * menu_selection (refreshed by MouseSelectUpdate), wave_num, challenge and survival. MenuUpdate
 * and the active branch of GameplayUpdate both call BackgroundUpdate, which decays flashes and
 * advances the frame counters that gameplay uses to throttle work.
 */
using UnityEngine;
using System;

namespace Ralvelia
{
	public partial class RGame
	{
		/// <summary>
		/// Drives the waves selection screen one frame at a time: sub_state 0 waits 0.25 s and
		/// builds the screen, 1 reacts to button presses, 2 hands over to difficulty select, and 3
		/// holds the first-use screen until it is dismissed.
		/// </summary>
		public void WaveSelectUpdate()
		{
			// Hover tracking starts only once sub_state leaves 0, because the screen's UI element
			// is not created until the fade-in ends.
			if (sub_state > 0)
				MouseSelectUpdate();

			Vector2 center = SCREEN_CENTER;

			state_timer += FRAMETIME;
			switch (sub_state)
			{
			case 0: // fade in
				if (state_timer > 0.25f)
				{
					// wave_num is 1-based and stage_select 0-based, so returning after wave 3
					// highlights slot 2; a negative slot or one above high_wave_unlocked becomes
					// -1, meaning no wave is highlighted.
					stage_select = wave_num-1;
					if (stage_select < 0 || stage_select > stats.high_wave_unlocked)
						stage_select = -1;

					ui_manager[1].CreateUIElement(center, 7000, UIElementType.WAVE_SELECT);
					// A first visit goes to sub_state 3, which clears first_waves when button 0 is
					// pressed and then drops into sub_state 1.
					sub_state = (first_waves ? 3 : 1);
					sb_page = 0;
					// Scoreboard index 0 holds the waves board; countdown boards use indices from
					// 1 and survival boards follow them.
					LoadSBData(sb_page, 0);
					LoadChallengeScores();
					// menu_selection starts at -1 so nothing counts as selected until
					// MouseSelectUpdate sees a hovered item.
					menu_selection = -1;
				}
				audio.PlayMusic((int)MusicType.MENU);
				break;
			case 1: // main menu
				// The action depends on menu_selection, which MouseSelectUpdate has just refreshed
				// at the top of this method.
				if (input.PushedSelect(10))
				{
					switch (menu_selection)
					{
					// Buttons 0 to 7 only choose a wave and refresh the scoreboard; play does not
					// start until button 8 leads through sub_state 2 to difficulty select.
					case 0: case 1: case 2: case 3:
					case 4: case 5: case 6: case 7:
						stage_select = menu_selection;
						// Slot 4 gives wave 5. Setting challenge to -1 marks waves mode, which the
						// difficulty screen, the ending and ReturnToMenu read to decide where to
						// go back to.
						wave_num = menu_selection+1;
						challenge = -1;
						LoadSBData(sb_page, 0);
						audio.PlayCue((int)SoundCue.INTERFACE_MENU_SUBMIT);
						break;
					case 8:
						sub_state = 2;
						audio.PlayCue((int)SoundCue.INTERFACE_MENU_BACK);
						break;
					case 9:
						sub_state = 3;
						audio.PlayCue((int)SoundCue.INTERFACE_MENU_BACK);
						break;
					case 10:
						// DestroyAll empties UI layer 1 so the main menu builds onto an empty
						// layer; sub_state 0 and a zero timer make that screen start at its
						// fade-in.
						next_game_state = GameState.GS_MAIN_MENU;
						sub_state = 0;
						state_timer = 0.0f;
						ui_manager[1].DestroyAll();
						audio.PlayCue((int)SoundCue.INTERFACE_MENU_BACK);
						break;
					case 11:
						audio.PlayCue((int)SoundCue.INTERFACE_MENU_BACK);
						break;
					}
				}
				break;
			case 2: // fade to difficulty select
				// state_timer is already past 0.25 here and is not reset on entry, so the hand-off
				// happens on the frame after button 8 is pressed.
				if (state_timer > 0.0f)
				{
					next_game_state = GameState.GS_DIFFICULTY_SELECT;
					sub_state = 0;
					state_timer = 0.0f;
					ui_manager[1].DestroyAll();
				}
				break;
			case 3: // first-time-used screen
				if (input.PushedSelect(0))
				{
					switch (menu_selection)
					{
					case 0:
                        // Clearing first_waves keeps the first-use screen from reappearing on
                        // later visits while the flag stays false.
                        first_waves = false;
						sub_state = 1;
						audio.PlayCue((int)SoundCue.INTERFACE_MENU_BACK);
						break;
					}
				}
				break;
			}
			// MenuUpdate runs in every sub_state, so the camera, UI animation and background keep
			// moving during fades.
			MenuUpdate();
		}

		/// <summary>
		/// Wraps sb_page forward or back within the page count of the current scoreboard source.
		/// For sb_state 0 the count is the worst local rank rounded up to pages of 10, e.g. worst
		/// rank 23 gives (23+9)/10 = 3 pages; sb_state 1 and 2 use sb_last_page. Mathf.Max keeps
		/// the count at least 1 so the modulo never divides by zero, and any other sb_state leaves
		/// it at 1, pinning the page at 0.
		/// </summary>
		public void NextScoreboardPage(bool prev, int sb)
		{
			int wrap = 1;
			switch (sb_state)
			{
			case 0:
				wrap = Mathf.Max(1, (stats.GetWorstScoreRank(sb) + 9) / 10);
				break;
			case 1: case 2:
				wrap = Mathf.Max(1, sb_last_page);
				break;
			}

			// Adding wrap-1 steps back without going negative: page 0 of 3 becomes (0+2)%3 = 2.
			if (prev)
				sb_page = (sb_page + (wrap-1)) % wrap;
			else
				sb_page = (sb_page + 1) % wrap;
		}

		/// <summary>
		/// Steps menu_selection through the eight wave slots with wraparound, where +7 modulo 8 is
		/// one step back that stays non-negative; from -1 a forward step lands on 0 and a backward
		/// step on 6.
		/// </summary>
		public void SelectNextWave(bool prev)
		{
			if (prev)
				menu_selection = (menu_selection + 7) % 8;
			else
				menu_selection = (menu_selection + 1) % 8;

			// Locked slots are skipped by stepping again: with high_wave_unlocked 2, a forward
			// step from 2 recurses through 3 to 7 and ends on 0.
			if (menu_selection > stats.high_wave_unlocked)
				SelectNextWave(prev);
		}

		/// <summary>
		/// Same frame-by-frame flow as the waves screen, for countdown challenges; stage_select
		/// indexes challenges 0 to CHALLENGES-1 and their scoreboards sit one index higher, after
		/// the waves board.
		/// </summary>
		public void ChallengeSelectUpdate()
		{
			if (sub_state > 0)
				MouseSelectUpdate();

			Vector2 center = SCREEN_CENTER;

			state_timer += FRAMETIME;
			switch (sub_state)
			{
			case 0: // fade in
				if (state_timer > 0.25f)
				{
					// Any challenge outside 0..CHALLENGES-1, such as -1 after waves mode,
					// highlights challenge 0 instead; challenge itself is left as it was.
					stage_select = challenge;
					if (stage_select < 0 || stage_select > CHALLENGES-1)
						stage_select = 0;

					ui_manager[1].CreateUIElement(center, 7000, UIElementType.SURVIVAL_SELECT);
					sub_state = (first_challenge ? 3 : 1);
					sb_page = 0;
					LoadSBData(sb_page, stage_select+1);
					LoadChallengeScores();
					menu_selection = -1;
				}
				audio.PlayMusic((int)MusicType.MENU);
				break;
			case 1: // main menu
				if (input.PushedSelect(10))
				{
					switch (menu_selection)
					{
					// Only buttons 0 to 4 pick a challenge; the pick is written to challenge
					// directly, and survival keeps whatever the main menu set.
					case 0: case 1: case 2: case 3:
					case 4:
						stage_select = menu_selection;
						challenge = menu_selection;
						LoadSBData(sb_page, stage_select+1);
						audio.PlayCue((int)SoundCue.INTERFACE_MENU_SUBMIT);
						break;
					case 8:
						sub_state = 2;
						audio.PlayCue((int)SoundCue.INTERFACE_MENU_BACK);
						break;
					case 9:
						sub_state = 3;
						audio.PlayCue((int)SoundCue.INTERFACE_MENU_BACK);
						break;
					case 10:
						next_game_state = GameState.GS_MAIN_MENU;
						sub_state = 0;
						state_timer = 0.0f;
						ui_manager[1].DestroyAll();
						audio.PlayCue((int)SoundCue.INTERFACE_MENU_BACK);
						break;
					case 11:
						audio.PlayCue((int)SoundCue.INTERFACE_MENU_BACK);
						break;
					}
				}
				break;
			case 2: // fade to difficulty selection
				if (state_timer > 0.0f)
				{
					next_game_state = GameState.GS_DIFFICULTY_SELECT;
					sub_state = 0;
					state_timer = 0.0f;
					ui_manager[1].DestroyAll();
				}
				break;
			case 3: // first-time-used screen
				if (input.PushedSelect(0))
				{
					switch (menu_selection)
					{
					case 0:
						// Clearing first_challenge stops the first-use screen from opening on
						// later visits.
						first_challenge = false;
						sub_state = 1;
						audio.PlayCue((int)SoundCue.INTERFACE_MENU_BACK);
						break;
					}
				}
				break;
			}
			MenuUpdate();
		}

		/// <summary>
		/// Cycles menu_selection through CHALLENGES entries; adding CHALLENGES-1 is one step back
		/// without a negative remainder. Unlike SelectNextWave, no entry is skipped.
		/// </summary>
		public void SelectNextChallenge(bool prev)
		{
			if (prev)
				menu_selection = (menu_selection + (CHALLENGES-1)) % CHALLENGES;
			else
				menu_selection = (menu_selection + 1) % CHALLENGES;
		}

		/// <summary>
		/// Difficulty screen: sub_state 0 builds it after 0.25 s, 1 takes a choice, and 2 starts
		/// gameplay on the very next frame without waiting on the timer.
		/// </summary>
		public void DifficultySelectUpdate()
		{
			// Hover tracking runs only in sub_state 1, the one state that reads menu_selection.
			if (sub_state == 1)
				MouseSelectUpdate();

			Vector2 center = SCREEN_CENTER;

			state_timer += FRAMETIME;
			switch (sub_state)
			{
			case 0:
				if (state_timer > 0.25f)
				{
					menu_selection = -1;
					ui_manager[1].CreateUIElement(center, 7000, UIElementType.DIFFICULTY_SELECT);
					sub_state = 1;
				}
				break;
			case 1:
				if (input.PushedSelect(10))
				{
					switch (menu_selection)
					{
					case 0:
						// practice is false for button 0 and true for button 1; both then pass
						// through sub_state 2.
						practice = menu_selection == 1;
						sub_state = 2;
						audio.PlayCue((int)SoundCue.INTERFACE_MENU_BACK);
						break;
					case 1:
						practice = menu_selection == 1;
						sub_state = 2;
						audio.PlayCue((int)SoundCue.INTERFACE_MENU_BACK);
						break;
					case 9: // how to play button
						// tutorial_how_to_play stays set until GameplayUpdate reads it when the
						// run starts, forcing the how-to-play overlay and the tutorial flags on.
						tutorial_how_to_play = true;
						audio.PlayCue((int)SoundCue.INTERFACE_MENU_BACK);
						break;
					case 10: // cancel
						// Goes back to the selection screen of the current mode: a negative
						// challenge means waves, otherwise the survival flag picks survival or
						// countdown select.
						next_game_state = (challenge < 0 ? GameState.GS_WAVES_SELECT : (survival ? GameState.GS_SURVIVAL_SELECT : GameState.GS_CHALLENGE_SELECT));
						sub_state = 0;
						state_timer = 0.0f;
						ui_manager[1].DestroyAll();
						audio.PlayCue((int)SoundCue.INTERFACE_MENU_BACK);
						break;
					}
				}
				break;
			case 2:
				// paused is cleared so GameplayUpdate takes its active branch, and sub_state 0
				// makes it reset the run and start gameplay music; bg_flash 1 starts a flash that
				// BackgroundUpdate fades out at 1.5 per second.
				next_game_state = GameState.GS_GAMEPLAY;
				sub_state = 0;
				state_timer = 0.0f;
				bg_flash = 1.0f;
				paused = false;
				ui_manager[1].DestroyAll();
				break;
			}
			MenuUpdate();
		}

		/// <summary>
		/// Plays the credits: sub_state 0 clears UI and starts the ending music, 2 schedules every
		/// credit, 3 waits for them or a skip, and 4 fades out over 1 s before returning to a
		/// selection screen.
		/// </summary>
		public void EndingUpdate()
		{
			state_timer += FRAMETIME;
			switch (sub_state)
			{
			case 0: // gather ui elements
				ui_manager[1].DestroyAll();
				sub_state = 2;
				state_timer = 0.0f;
				audio.PlayMusic((int)MusicType.ENDING);
				ending_fade = 0.0f;
				bg_flash = 1.0f;
				break;

			case 2: // add credits
				// credit_timer is the running schedule: AddCreditTitle and AddCredit each add
				// their delay before placing an entry, so each start time is the sum of all delays
				// so far.
				credit_timer = 0.0f;

				// Delays are gaps after the previous entry: 4.5 s before each later heading and
				// 1.5 s before each name.
				AddCreditTitle("Fireball", 0.0f);
				AddCredit("Special Edition", 1.5f);

				AddCreditTitle("Developer", 4.5f);
				AddCredit("Ralvelia", 1.5f);

				AddCreditTitle("Created by", 4.5f);
				AddCredit("Sam Carver", 1.5f);

				AddCreditTitle("Special Thanks", 4.5f);
				AddCredit("Dana, Mia, and Lena", 1.5f);

				AddCreditTitle("Playtesters", 4.5f);
				AddCredit("Dana Carver", 1.5f);
				AddCredit("Eric Carver", 1.5f);
				AddCredit("Tom Baxter", 1.5f);
				AddCredit("R Holloway", 1.5f);
				AddCredit("Paul Dressler", 1.5f);
				AddCredit("Owen Fairley", 1.5f);

				AddCredit("Thanks for Playing!", 4.5f);
				sub_state = 3;
				state_timer = 0.0f;
				break;
			case 3: // waiting
				// After the list credit_timer is 0 + 1.5 + 3×(4.5+1.5) + 4.5 + 6×1.5 + 4.5 = 37.5,
				// so the fade begins once state_timer passes 44.5, 7 s after the last entry
				// starts.
				if (state_timer > credit_timer + 7.0f)
				{
					sub_state = 4;
					state_timer = 0.0f;
					ui_manager[1].DestroyAll();
				}
				break;
			case 4:
				// Over one second ending_fade falls from 1 to 0 while fade_fill rises from 0 to 1;
				// at 1.0 waves mode returns to wave select and any challenge of 0 or more returns
				// to GS_CHALLENGE_SELECT.
				ending_fade = Mathf.Max(0.0f, 1.0f-state_timer);
				fade_fill = state_timer;
				if (state_timer >= 1.0f)
				{
					if (challenge < 0)
						next_game_state = GameState.GS_WAVES_SELECT;
					else
						next_game_state = GameState.GS_CHALLENGE_SELECT;
					state_timer= 0.0f;
					sub_state = 0;
					bg_flash = 1.0f;
				}
				break;
			}

			// A select press while waiting skips the rest of the credits straight into the fade.
			if (input.PushedSelect(0))
			{
				if (sub_state == 3)
				{
					state_timer = 0.0f;
					sub_state = 4;
					ui_manager[1].DestroyAll();
				}
			}

			MenuUpdate();
		}

		/// <summary>
		/// Places one entry 200 units up from screen centre at depth 7500; anim_state4 keeps its
		/// scheduled start time and death_timer ends it 8 s after that.
		/// </summary>
		public void AddCreditTitle(string s, float delay)
		{
			credit_timer += delay;
			int added = ui_manager[1].CreateUIElement(SCREEN_CENTER + (Vector2.up * 200.0f), 7500, UIElementType.CREDIT_TITLE, s);
			ui_manager[1].ui_element[added].anim_state4 = credit_timer;
			ui_manager[1].ui_element[added].death_timer = credit_timer + 8.0f;
		}
		
		/// <summary>
		/// Same scheduling as AddCreditTitle, with the CREDIT element type.
		/// </summary>
		public void AddCredit(string s, float delay)
		{
			credit_timer += delay;
			int added = ui_manager[1].CreateUIElement(SCREEN_CENTER + (Vector2.up * 200.0f), 7500, UIElementType.CREDIT, s);
			ui_manager[1].ui_element[added].anim_state4 = credit_timer;
			ui_manager[1].ui_element[added].death_timer = credit_timer + 8.0f;
		}

		/// <summary>
		/// Shared per-frame tick for menu screens: camera, all three UI layers, then background.
		/// </summary>
		public void MenuUpdate()
		{
			camera.Update();
			ui_manager[0].Update(true);
			ui_manager[1].Update(true);
			ui_manager[2].Update(true);

			// All particles are destroyed every menu frame, so effects left from gameplay do not
			// linger behind menus.
			for (int i = 0; i < (int)ParticleType.NUM_PARTICLE_TYPES; ++i)
				particle_manager[i].DestroyAll();
			
			BackgroundUpdate();
		}

		/// <summary>
		/// Clears all three UI layers, players, enemies, items, cells and every particle type, then
		/// zeroes the run's counters.
		/// </summary>
		public void ResetGameplay(bool all)
		{
			ui_manager[0].DestroyAll();
			ui_manager[1].DestroyAll();
			ui_manager[2].DestroyAll();

			player_manager.DestroyAll();
			enemy_manager.DestroyAll();
			item_manager.DestroyAll();
			cell_manager.ResetCells();
			for (int i = 0; i < (int)ParticleType.NUM_PARTICLE_TYPES; ++i)
				particle_manager[i].DestroyAll();

			// Kills, score, sparks and combo records start from zero for each run.
			enemies_killed = 0;
			enemies_killed_total = 0;
			score_recent = 0;
			score_total = 0;
			sparks = 0;
			combo_biggest = 0;
			combos_10plus = 0;
			combos_50plus = 0;

            // Restarting wave_timer also restarts the 60-second tutorial check in gameplay
            // sub_state 4.
            wave_timer = 0.0f;

			ClearRecentCombos();
		}

		/// <summary>
		/// Runs one gameplay frame in one of three branches: active play, a tutorial pause waiting
		/// for a tap, or the pause menu. Active sub_states are 0 and 1 to reset the run, 2 to spawn
		/// the level, 3 for the how-to-play overlay, 4 for play, 5 and 7 for the 2-second stage
		/// transition, 6 for death and 8 for the menu after a run.
		/// </summary>
		public void GameplayUpdate()
		{
			Vector2 center = SCREEN_CENTER;

			// Pausing clears slowdown, which Update reads to halve FRAMETIME.
			if (paused)
				slowdown = false;
			if (!paused)
			{
				// Hover tracking runs only where the pause button is live: play and the wave
				// transition.
				if (sub_state == 4 || sub_state == 5)
					MouseSelectUpdate();

				state_timer += FRAMETIME;
				float add_radius_screen;

				switch (sub_state)
				{
				case 0: case 1: // clean up ui elements
                    // sub_state 1 is the restart from the post-run menu, which keeps the current
                    // music rather than starting a track.
                    if (sub_state == 0)
                        PlayGameplayMusicTrack();

					show_tutorial = false;
					// control_type 0 and 1 count as stick use and 2 as tilt use.
					used_stick = control_type < 2;
					used_tilt = control_type == 2;
					bg_rot = 0.0f;
					// An explicit request from the difficulty screen enables the tutorial flags;
					// otherwise the overlay appears only for wave 1 in waves mode while
					// high_wave_unlocked is below 1.
					if (tutorial_how_to_play)
					{
						tutorial_nova = true;
						tutorial_meltdown = true;
						tutorial_used_meltdown = true;
						used_meltdown_time = 0.0f;
						how_to_play = true;
					}
					else if (wave_num == 1 && challenge < 0 && stats.high_wave_unlocked < 1)
					{
                        how_to_play = true;
					}
					else
					{
						how_to_play = false;
					}
					// ResetGameplay runs before PlayerStart so the fresh player is not destroyed
					// by the reset.
					ResetGameplay(true);
					spawn_manager.PlayerStart(0.0f, 0.0f, 4);
					fade_fill = 1.1f;
					finished = false;
					LoadGoalScores();
					next_c_time = 0;
					// With the overlay pending, the level banner is held back until sub_state 3
					// removes the overlay.
					if (!how_to_play)
					{
						if (challenge < 0)
							ui_manager[1].CreateUIElement(SCREEN_CENTER, 7000, UIElementType.LEVEL_UP, "WAVE " + wave_num.ToString());
						else
							ui_manager[1].CreateUIElement(SCREEN_CENTER, 7000, UIElementType.LEVEL_UP, GetChallengeName(challenge));
					}
					sub_state = 2;
					break;
				case 2: // clean up
					temp_wave = wave_num;
					camera.ResetScale();
					// The camera is re-focused only after SpawnLevel, so it centres on the players
					// just placed.
					spawn_manager.SpawnLevel();
					ResetCameraData();
					if (how_to_play)
					{
						sub_state = 3;
						how_to_play_stage = 0;
						tutorial_how_to_play = false;
					}
					else
					{
						// TypeExists stops the HUD being created twice when this state is reached
						// again after a wave transition.
						if (!ui_manager[0].TypeExists(UIElementType.LEVEL_PROGRESS))
						{
							ui_manager[0].CreateUIElement(ARENA_CENTER, 1000, UIElementType.LEVEL_PROGRESS);
							// Narrow screens place the boost meter 390 units from centre instead
							// of 350 and the score 386 instead of 346.
							ui_manager[1].CreateUIElement(center - (Vector2.up * (UnityManager.screen_narrow ? 390.0f : 350.0f)), 1000, UIElementType.BOOST_METER);
							ui_manager[1].CreateUIElement(center + (Vector2.up * (UnityManager.screen_narrow ? 386.0f : 346.0f)), 1000, UIElementType.SCORE_TOTAL);
						}

						sub_state = 4;
						audio.PlayCue((int)SoundCue.GAMEPLAY_START);
					}
					break;

				case 3:
					// how_to_play acts as a one-shot here: the first frame creates the overlay and
					// clears the flag, and later frames wait for clicks.
					if (how_to_play)
					{
						how_to_play = false;
						how_to_play_stage = 0;
						ui_how_to_play = ui_manager[1].CreateUIElement(SCREEN_CENTER, 8000, UIElementType.HOW_TO_PLAY);
					}
					else if (input.mouse_frames[0] == 1)
					{
						// The first click turns the overlay to its second page through
						// anim_state3; the second removes it, builds any missing HUD, shows the
						// banner and starts play.
						if (how_to_play_stage == 0)
						{
							how_to_play_stage = 1;
							ui_manager[1].ui_element[ui_how_to_play].anim_state3 = 1.0f;
							audio.PlayCue((int)SoundCue.INTERFACE_MENU_SUBMIT);
						}
						else
						{
							ui_manager[1].DestroyType(UIElementType.HOW_TO_PLAY);
							audio.PlayCue((int)SoundCue.INTERFACE_MENU_SUBMIT);
							if (!ui_manager[0].TypeExists(UIElementType.LEVEL_PROGRESS))
							{
								ui_manager[0].CreateUIElement(ARENA_CENTER, 1000, UIElementType.LEVEL_PROGRESS);
								ui_manager[1].CreateUIElement(center - (Vector2.up * (UnityManager.screen_narrow ? 390.0f : 350.0f)), 1000, UIElementType.BOOST_METER);
								ui_manager[1].CreateUIElement(center + (Vector2.up * (UnityManager.screen_narrow ? 386.0f : 346.0f)), 1000, UIElementType.SCORE_TOTAL);
							}

							if (challenge < 0)
								ui_manager[1].CreateUIElement(SCREEN_CENTER, 7000, UIElementType.LEVEL_UP, "WAVE " + wave_num.ToString());
							else
								ui_manager[1].CreateUIElement(SCREEN_CENTER, 7000, UIElementType.LEVEL_UP, GetChallengeName(challenge));

							sub_state = 4;
							audio.PlayCue((int)SoundCue.GAMEPLAY_START);
						}
					}
					break;

				case 4: // input and activity
					wave_timer += FRAMETIME;

					// Once, after 60 s of play, if tutorial_used_meltdown is set and
					// used_meltdown_time is under 0.25, play pauses behind the HOW_TO_PLAY3
					// tutorial; clearing the flag keeps it from repeating.
					if (tutorial_used_meltdown && wave_timer > 60.0f && used_meltdown_time < 0.25f)
					{
						tutorial_used_meltdown = false;
						show_tutorial = true;
						paused = true;
						pause_timer = 0.0f;
						ui_manager[2].CreateUIElement(SCREEN_CENTER, 8000, UIElementType.HOW_TO_PLAY3);
					}

					bool explode = false;
					if (survival)
					{
						// In survival c_timer counts up and c_speed starts at -0.2, rising by 1
						// every CHALLENGE_TIME; ScaleChallenge is applied only when
						// frame_counter_4 is 0, every fourth frame.
						c_timer += FRAMETIME;
						c_speed = -0.2f + c_timer / CHALLENGE_TIME;
						if (frame_counter_4 == 0)
							spawn_manager.ScaleChallenge(c_speed);

						// 10000 points are added each time c_timer passes another whole second: at
						// c_timer 5.02 with next_c_time 4 the bonus is paid and next_c_time
						// becomes 5.
						if ((int)c_timer > next_c_time)
						{
							AddScoreSilent(10000);
							next_c_time = (int)c_timer;
						}
					}
					else if (challenge > -1)
					{
						// In countdown c_timer counts down and c_speed = 1 -
						// c_timer/CHALLENGE_TIME, held at 0 or above, reaching 1 when c_timer hits
						// 0.
						c_timer -= FRAMETIME;
						c_speed = Mathf.Max(0.0f, 1.0f-(c_timer / CHALLENGE_TIME));
						if (frame_counter_4 == 0)
							spawn_manager.ScaleChallenge(c_speed);

						if (c_timer <= 0.0f)
						{
							explode = true;
							audio.PlayCue((int)SoundCue.MENU_TRANSITION);
							// The completion bonus is ten times 2% of the score, truncated: a
							// score of 1,234,567 gives 24,691 × 10 = 246,910.
							AddScore(10 * (int)(score_total * 0.02f));
							state_timer = 0.0f;
							finished = true;
							// sub_state 7 plays the same transition as 5, but finished set to true
							// sends it to sub_state 8 afterwards.
							sub_state = 7;
							ui_manager[1].CreateUIElement(SCREEN_CENTER, 7000, UIElementType.LEVEL_UP, "COMPLETE!");
							spawn_manager.SetNextLevelSize();
							achievements.AchieveAdd((int)AchieveType.COUNTDOWN_FINISH);
						}
					}
					else if (enemies_killed >= d_kill_goal)
					{
						explode = true;
						state_timer = 0.0f;
						enemies_killed = 0;
						audio.PlayCue((int)SoundCue.MENU_TRANSITION);
						achievements.AchieveMax((int)AchieveType.WAVES_FINISH, wave_num);
						// The wave bonus is 100000 per wave number, so clearing wave 3 adds
						// 300,000; wave 8 is the last and ends the run.
						AddScore(100000 * wave_num);
						if (wave_num >= 8)
						{
							finished = true;
							sub_state = 7;
							ui_manager[1].CreateUIElement(SCREEN_CENTER, 7000, UIElementType.LEVEL_UP, "COMPLETE!");
						}
						else
						{
							// high_wave_unlocked is compared with 0-based slots, so finishing wave
							// 1 stores 1 and unlocks slot 1, which is wave 2.
							stats.high_wave_unlocked = Mathf.Max(wave_num, stats.high_wave_unlocked);
							// wave_num is below 8 here, so this is wave_num+1.
							wave_num = (wave_num % 8) + 1;
							sub_state = 5;
							ui_manager[1].CreateUIElement(SCREEN_CENTER, 7000, UIElementType.LEVEL_UP, "WAVE " + wave_num.ToString());
						}
						// The next arena size is set before the transition so sub_states 5 and 7
						// can blend toward it.
						spawn_manager.SetNextLevelSize();
					}
					if (explode)
					{
						particle_manager[(int)ParticleType.HOT_STREAK].CreateSimpleExplosionOffset(player_manager.player[0].position, 50, C_orange4, C_yellow5, 2.5f, 3.0f, 0.07f, 0.08f, -0.0012f, -0.0010f, 0.3f, RGame.smooth_in, 0.9f, 15);
						particle_manager[(int)ParticleType.HOT_STREAK].CreateSimpleExplosionOffset(player_manager.player[0].position, 80, C_orange5, C_yellow5, 4.0f, 6.5f, 0.05f, 0.06f, -0.0010f, -0.0008f, 0.3f, RGame.smooth_in, 0.9f, 25);
					}
						

					// The death check runs after the goal checks, so a death on the same frame
					// overrides sub_state 5 or 7 with 6.
					if (player_manager.Killed())
					{
						AddToLifetimeScore();
						state_timer = 0.0f;
						sub_state = 6;
						brightness_overload = 0.1f;
						death_filter = 0.1f;
						achievements.AchieveAdd((int)AchieveType.COUNT_DEATHS);
					}
					break;
				case 5: case 7: // transition to next stage
					// Over 2 s the blend factor state_timer*0.5 runs from 0 to 1, moving arena
					// width, height, corner and camera scale from the previous to the next values.
					float transition_width = WeightedAverage(prev_arena_width, next_arena_width, state_timer * 0.5f);
					float transition_height = WeightedAverage(prev_arena_height, next_arena_height, state_timer * 0.5f);
					float transition_corner = WeightedAverage(prev_arena_corner, next_arena_corner, state_timer * 0.5f);
					float transition_camera_scale = WeightedAverage(prev_camera_scale, next_camera_scale, state_timer * 0.5f);
					// A sine term pulls the camera scale down by at most 0.08 during the
					// transition.
					transition_camera_scale -= (float)Math.Sin(state_timer * DEGREES_90) * 0.08f;

					spawn_manager.SetLevelParameters(transition_width, transition_height, transition_corner, transition_camera_scale);
					
					// The radius grows with time across the viewport width; dividing by
					// camera.scale converts it from screen to world units, and counts false
					// destroys every enemy it reaches.
					add_radius_screen = VIEWPORT_WIDTH * state_timer * smooth_in / camera.scale;
					CreateExplosion(player_manager.player[0].position, add_radius_screen, add_radius_screen * 1.2f, 0.2f, false);
					// frame_counter_3 is 0 on every third frame, limiting the cone particles to
					// that rate.
					if (frame_counter_3 == 0)
						particle_manager[(int)ParticleType.BG_CONE].CreateSimpleExplosion(player_manager.player[0].position, 1, C_red4, C_yellow5, 0.2f + state_timer * 1.0f, 0.01f, 0.02f, 1.0f, 1.1f, RGame.smooth_in);

					player_manager.player[0].AddBoost(0.025f);
					bg_rot = state_timer * DEGREES_180;

					// After 2 s any leftover enemies explode; a finished run destroys the player,
					// adds lifetime score and goes to sub_state 8, otherwise sub_state 2 spawns
					// the next wave with the score kept.
					if (state_timer >= 2.0f)
					{
						bg_rot = 0.0f;
						state_timer = 0.0f;
						enemies_killed = 0;
						enemy_manager.DestroyAllExplode();
						if (finished)
						{
							pause_state = 0;
							player_manager.player[0].Destroy();
							sub_state = 8;
							state_timer = 0.0f;
							AddToLifetimeScore();
						}
						else
						{
							sub_state = 2;
						}
					}
					break;
				case 6: // player death
					add_radius_screen = VIEWPORT_WIDTH * state_timer * smooth_in / camera.scale;
					CreateExplosion(player_manager.player[0].position, add_radius_screen, add_radius_screen * 1.2f, 0.1f, false);
					
					// Shake strength falls from 0.4 at the start of the death to 0 at 2 s.
					camera.PlayShake(CameraShakeType.ENEMY_DIE, ((2.0f - state_timer) * 0.2f), true);

					// Particle counts grow with time and scale with FRAMETIME_RATIO so emission
					// tracks elapsed time: at 1 s and a ratio of 1 each burst has 12 particles.
					particle_manager[(int)ParticleType.HOT_STREAK].CreateSimpleExplosionOffset(player_manager.player[0].position, (int)((4+(int)(8.0f*state_timer))*FRAMETIME_RATIO), C_orange5, C_yellow5, 0.0f, 2.0f, 0.07f, 0.08f, -0.0020f, -0.0018f, -2.0f, -1.5f, 0.0f, add_radius_screen+10.0f);
					particle_manager[(int)ParticleType.BG_CIRCLE].CreateSimpleExplosionOffset(player_manager.player[0].position, (int)((4+(int)(8.0f*state_timer))*FRAMETIME_RATIO), C_orange4, C_orange7, 0.0f, 2.0f, 0.1f, 0.11f, -0.0025f, -0.0022f, -2.0f, -1.5f, 0.0f, add_radius_screen+10.0f);
					brightness_overload = 0.1f + (state_timer * 0.5f);
					// death_filter rises 0.03 per frame here while BackgroundUpdate lowers it
					// 0.005 per frame, a net rise of 0.025 until the cap of 1.
					death_filter = Mathf.Min(1.0f, death_filter + 0.03f);
					if (state_timer >= 2.0f)
					{
						enemy_manager.DestroyAllExplode();
						center = SCREEN_CENTER;
						// pause_state 0 makes PauseMenu build its panel on the first frame of
						// sub_state 8.
						pause_state = 0;
						sub_state = 8;
					}
					break;
				case 8:
					// pause_menu false marks the post-run menu: button 0 continues into the ending
					// or a new run, and how-to-play becomes return-to-menu.
					pause_menu = false;
					// PauseMenu returns true only on the frame button 0 is taken in pause_state 2.
					if (PauseMenu())
					{
						if (finished)
						{
							bg_flash = 1.0f;
							next_game_state = GameState.GS_ENDING;
							state_timer = 0.0f;
							sub_state = 0;
							// The finished run is saved before the ending begins.
							SaveToDevice();
						}
						else
						{
							bg_flash = 1.0f;
							paused = false;
							// sub_state 1 restarts the run through the reset path without
							// restarting the music.
							sub_state = 1;
						}
					}
					break;

				}

				ResetSoundCounts();
				// While the how-to-play overlay is up (sub_state 3) the world is frozen: players,
				// enemies, spawns, items and particles are not updated, while UI, camera and
				// background still run.
				if (sub_state != 3)
				{
					player_manager.Update();
					enemy_manager.Update();
					spawn_manager.Update();
					item_manager.Update();

					for (int i = 0; i < (int)ParticleType.NUM_PARTICLE_TYPES; ++i)
						particle_manager[i].Update();
				}
				ui_manager[0].Update(true);
				ui_manager[1].Update(true);
				ui_manager[2].Update(true);
				camera.Update();
				BackgroundUpdate();

				if (sub_state == 4 || sub_state == 5)
				{
					// Only button 0, the pause button, is handled during play.
					if (input.PushedSelect(0))
					{
						switch (menu_selection)
						{
						case 0: // pause button
							paused = true;
							pause_state = 0;
							pause_timer = 0.0f;
							audio.PlayCue((int)SoundCue.INTERFACE_MENU_BACK);
							break;
						}
					}
				}
			}
			else if (show_tutorial)
			{
				pause_timer += FRAMETIME;
				// Taps in the first 0.25 s are ignored so the press that caused the pause does not
				// dismiss the tutorial at once.
				if (pause_timer > 0.25f && input.count_select == 1)
				{
					ui_manager[2].DestroyAll();
					paused = false;
					show_tutorial = false;
				}
				ui_manager[2].Update(true);
			}
			else
			{
				// pause_menu true marks a mid-run pause for PauseMenu.
				pause_menu = true;
				PauseMenu();
			}

			// Enemies are re-sorted every frame, paused or not; CreateExplosion walks them in
			// sorter order.
			enemy_manager.SortEnemies();
		}
		
		public void ResetCameraData()
		{
			camera.focus = player_manager.GetCenter();
		}

		/// <summary>
		/// Runs the pause panel shared by mid-run pauses (pause_menu true) and the post-run menu
		/// (false). pause_state 0 builds it, 1 waits a frame, 2 takes choices, 3 confirms
		/// how-to-play, 4 and 9 leave to the menu, 5 to 8 handle options and rebuilding, and 10
		/// counts down the resume. Returns true only when button 0 is chosen in state 2.
		/// </summary>
		public bool PauseMenu()
		{
			// Hover is ignored in state 0, before the panel exists, and in state 4, which leaves
			// at once.
			if (pause_state != 0 && pause_state != 4)
				MouseSelectUpdate();
			Vector2 center = SCREEN_CENTER;

			pause_timer += FRAMETIME;
			switch (pause_state)
			{
			case 0: // fade in
				// With pause_hide set no panel is made and pause_ui is -1, so later anim_state3
				// writes are skipped.
				if (!pause_hide)
					pause_ui = ui_manager[2].CreateUIElement(center + (Vector2.up * 160.0f), 7500, UIElementType.PAUSE_MENU);
				else
					pause_ui = -1;

				pause_state = 1;
				pause_timer = 0.0f;
				menu_selection = -1;
				temp_wave = wave_num;
				break;
			case 1: // wait for mouse release
				// pause_timer was reset to 0 on entry, so this moves to state 2 on the following
				// frame.
				if (pause_timer > 0.0f)
					pause_state = 2;
				break;
			case 2: // soft pause menu
				if (input.PushedSelect(0))
				{
					switch (menu_selection)
					{
					case 0:
						ui_manager[2].DestroyAll();
						// The post-run menu unpauses at once; a mid-run resume goes to state 10,
						// shows READY_GO and unpauses 1 s later. used_stick and used_tilt can only
						// gain true here.
						if (!pause_menu)
						{
							paused = false;
							pause_state = 0;
						}
						else
						{
							pause_state = 10;
							ui_manager[2].CreateUIElement(SCREEN_CENTER + (Vector2.up * 200.0f), 8000, UIElementType.READY_GO);
							used_stick = used_stick || control_type < 2;
							used_tilt = used_tilt || control_type == 2;
						}
						pause_timer = 0.0f;
						audio.PlayCue((int)SoundCue.INTERFACE_MENU_BACK);
						menu_selection = -1;
						return true;
					case 1: // how to play
						// Mid-run this asks for confirmation in state 3; on the post-run menu it
						// goes to state 9 and leaves to the menu.
						if (pause_menu)
						{
							pause_state = 3;
							menu_selection = -1;
						}
						else
						{
							pause_state = 9;

						}
						audio.PlayCue((int)SoundCue.INTERFACE_MENU_BACK);
						break;
					case 2:	// options menu
						// The panel is removed; state 5 brings up the options menu after 0.25 s,
						// and its back button sets state 8, which rebuilds the panel after another
						// 0.25 s.
						ui_manager[2].DestroyAll();
						pause_state = 5;
						pause_timer = 0.0f;
						menu_selection = -1;
						audio.PlayCue((int)SoundCue.INTERFACE_MENU_BACK);
						break;
					case 3: // share
						if (UnityManager.kamcord_on)
							ShareKamcordVideo();
						break;
					}
				}
				break;
			case 3: // how to play confirm
				// Button 1 cancels back to state 2; any other selection of 0 or more confirms and
				// goes to state 4. Both set anim_state3 on the panel when it exists.
				if (input.PushedSelect(1) && menu_selection > -1)
				{
					switch (menu_selection)
					{
					case 1:
						pause_state = 2;
						menu_selection = -1;
						audio.PlayCue((int)SoundCue.INTERFACE_MENU_BACK);
						if (pause_ui > -1)
							ui_manager[2].ui_element[pause_ui].anim_state3 = 1.0f;
						break;
					default:
						pause_state = 4;
						audio.PlayCue((int)SoundCue.INTERFACE_MENU_BACK);
						if (pause_ui > -1)
							ui_manager[2].ui_element[pause_ui].anim_state3 = 1.0f;
						break;
					}
				}
				break;
			case 4:	// return to mode select confirm
			case 9:
				// Lifetime score is added only for a mid-run quit; the post-run menu is reached
				// after a death or a finished run, where it was already added.
				if (pause_menu)
					AddToLifetimeScore();
				SaveToDevice();
				ReturnToMenu();
				break;
			case 5: // fade in options
				if (pause_timer > 0.25f)
				{
					ui_manager[2].CreateUIElement(center, 7500, UIElementType.OPTIONS_MENU);
					pause_state = 6;
				}
				break;
			case 6:
				OptionsMenuUpdate1();
				break;
			case 7:
				OptionsMenuUpdate2();
				break;
			case 8:
				if (pause_timer > 0.25f)
				{
					ui_manager[2].CreateUIElement(center + (Vector2.up * 160.0f), 7500, UIElementType.PAUSE_MENU);
					pause_state = 1;
					pause_timer = 0.0f;
					menu_selection = -1;
				}
				break;
			case 10:
				// Gives READY_GO one second before play resumes.
				if (pause_timer > 1.0f)
				{
					paused = false;
					pause_state = 0;
				}
				break;
			}

			ui_manager[2].Update(true);
			return false;
		}

		public void ShareKamcordVideo()
		{
		}

		/// <summary>
		/// Builds a mode label: "Waves" for a negative challenge, otherwise a prefix chosen by the
		/// survival flag plus the name from GetChallengeName.
		/// </summary>
		public string GameModeLevel()
		{
			if (challenge < 0)
				return "Waves";

			if (survival)
				return "Survival: " + GetChallengeName(CHALLENGES + challenge);

			return "Countdown: " + GetChallengeName(challenge);
		}

		/// <summary>
		/// Leaves a run for the selection screen of its mode, using the same choice as the
		/// difficulty screen's cancel, then clears the run with ResetGameplay.
		/// </summary>
		public void ReturnToMenu()
		{
			paused = false;
			if (challenge < 0)
				next_game_state = GameState.GS_WAVES_SELECT;
			else if (survival)
				next_game_state = GameState.GS_SURVIVAL_SELECT;
			else
				next_game_state = GameState.GS_CHALLENGE_SELECT;
			state_timer = 0.0f;
			sub_state = 0;
			menu_selection = -1;

			ResetGameplay(true);
			bg_flash = 1.0f;
		}

		/// <summary>
		/// Runs every frame from menus and from active gameplay. brightness_overload and
		/// death_filter decay per frame (by 0.01 and 0.005) and are clamped to 0..1, while bg_flash
		/// decays by 1.5 per second.
		/// </summary>
		public void BackgroundUpdate()
		{
			brightness_overload = Mathf.Max(0.0f, Mathf.Min(1.0f, brightness_overload-0.01f));
			death_filter = Mathf.Max(0.0f, Mathf.Min(1.0f, death_filter-0.005f));
			// The decayed death_filter is passed to the music filter each frame, so the effect
			// eases out as the value falls.
			audio.AdjustMusicFilter(death_filter);
			bg_flash = Mathf.Max(0.0f, Mathf.Min(1.0f, bg_flash-FRAMETIME*1.5f));

			// pulse advances 0.05 per ideal frame and wraps at a full turn; pulse_out maps its
			// sine to 0..1.
			pulse = (pulse+0.05f*FRAMETIME_RATIO)%DEGREES_360;
			pulse_out = 0.5f + 0.5f*(float)Math.Sin(pulse);

			FadeScores();
			FadeUI();
			// frame_counter_2 toggles between 0 and 1, frame_counter_3 cycles 0 to 2 and
			// frame_counter_4 0 to 3; gameplay checks them for 0 to run work on every third or
			// fourth frame.
			frame_counter_2 = 1 - frame_counter_2;
			frame_counter_3 = (frame_counter_3+1)%3;
			frame_counter_4 = (frame_counter_4+1)%4;
			
			RandomizedBlend();
			C_bg = C_blue1;
			// The background starts from C_blue1 each frame and is tinted by the red and orange
			// flashes; scheme 6 uses other colours at 0.2 strength instead of 0.5.
			if (color_scheme != 6)
			{
				if (purple_flash > 0.0f)
					C_bg = Color.Lerp(C_bg, C_red3, purple_flash*0.5f);
				if (orange_flash > 0.0f)
					C_bg = Color.Lerp(C_bg, C_orange4, orange_flash*0.5f);
			}
			else
			{
				if (purple_flash > 0.0f)
					C_bg = Color.Lerp(C_bg, C_red5, purple_flash*0.2f);
				if (orange_flash > 0.0f)
					C_bg = Color.Lerp(C_bg, C_orange7, orange_flash*0.2f);
			}

			game_manager.camera_script.camera.backgroundColor = C_bg;
			// From full strength the purple flash fades in 2/3 s and the orange one in 1 s.
			purple_flash = Mathf.Clamp(purple_flash - FRAMETIME * 1.5f, 0.0f, 1.0f);
			orange_flash = Mathf.Clamp(orange_flash - FRAMETIME * 1.0f, 0.0f, 1.0f);
		}

		/// <summary>
		/// Flashes add up but stay capped at 1.
		/// </summary>
		public void ScreenFlash(float strength)
		{
			brightness_overload = Mathf.Min(1.0f, brightness_overload + strength);
		}

		/// <summary>
		/// Twenty fresh random values in 0..1 every frame.
		/// </summary>
		public void RandomizedBlend()
		{
			for (int i = 0; i < 20; ++i)
				rand_blend[i] = UnityEngine.Random.Range(0.0f, 1.0f);
		}

		/// <summary>
		/// Values are cast to int and passed to audio.PlayMusic.
		/// </summary>
		public enum MusicType
		{
			MENU = 0,
			ENDING = 1,
			WAVES = 2,
			CHALLENGE = 3,
			ALTERNATE = 4,
		}

		/// <summary>
		/// Integer rectangle given as a top-left corner plus width and height.
		/// </summary>
		public struct AtlasCoord
		{
			public int left;
			public int top;
			public int width;
			public int height;
		}
		
		public struct AtlasCoordN
		{
			public int left;
			public int top;
			public int width;
			public int height;
		}
	}
}
