/*
 * Holds the frame loop, the menu screens other than the mode selections, and helpers used across
 * gameplay. Update applies next_game_state, caps and scales FRAMETIME, updates input and
 * dispatches to the current screen's update method. Those methods share one pattern: sub_state 0
 * waits 0.25 s and creates the screen's UI element, sub_state 1 acts on menu_selection when a
 * select press is reported, and leaving sets next_game_state with sub_state and state_timer back
 * at 0. MouseSelectUpdate turns mouse_menu_selection into menu_selection, and Update resets
 * mouse_menu_selection to -1 at the end of every frame. The other helpers measure distances to
 * players, apply area effects to enemies, map world positions to the screen and format times and
 * scores.
 */
using UnityEngine;
using System;

namespace Ralvelia
{
    public partial class RGame
    {
        //Calculate how many degrees 2 is from 1
        public float AngleDiff(float a1, float a2)
        {
            // Both angles pass through ClampAngle first; if their plain difference is under half a
            // turn it is returned as is.
            float new_angle1 = this.ClampAngle(a1);
            float new_angle2 = this.ClampAngle(a2);
            float ac2 = new_angle2 - new_angle1;
            if (Mathf.Abs(ac2) < RGame.DEGREES_180)
            {
                return ac2;
            }
            // Otherwise new_angle1 is shifted a full turn toward new_angle2 so the difference
            // takes the shorter way round: with 350° and 10°, the raw -340° becomes 10 - (-10) =
            // 20°.
            if (new_angle1 > new_angle2)
            {
                new_angle1 -= RGame.DEGREES_360;
            }
            else
            {
                new_angle1 += RGame.DEGREES_360;
            }
            ac2 = new_angle2 - new_angle1;
            return ac2;
        }

        //Calculate squared distance from object to closest player
        public float ClosestPlayerDistanceSq(Vector2 pos)
        {
            // Only player[0] is measured.
            return (player_manager.player[0].position - pos).sqrMagnitude;
        }

        //Returns position of closest player
        public Vector2 ClosestPlayerPosition(Vector2 pos)
        {
            // Returns player[0]'s position.
            return player_manager.player[0].position;
        }

        //Returns distance from object to closest player
        public float ClosestPlayerDistance(Vector2 pos)
        {
            // Scans players from index 0; a dead player's distance is compared with 9999 added, so
            // a living player wins over a dead one unless all are dead. The returned value is the
            // plain distance: a dead player at 10 and a living one at 500 return 500.
            int mindex = 0;
            float mdir1 = player_manager.player[0].position.x - pos.x;
            float mdir2 = player_manager.player[0].position.y - pos.y;
            float mdist = Mathf.Sqrt(mdir1 * mdir1 + mdir2 * mdir2);
            for (int i = 1; i < player_manager.num_players; i++)
            {
                float odir1 = player_manager.player[i].position.x - pos.x;
                float odir2 = player_manager.player[i].position.y - pos.y;
                float odist = Mathf.Sqrt(odir1 * odir1 + odir2 * odir2);
                // The strict comparison keeps the lower index on a tie.
                if (mdist + (player_manager.player[mindex].alive ? 0f : 9999f) > odist + (player_manager.player[i].alive ? 0f : 9999f))
                {
                    mindex = i;
                    mdir1 = odir1;
                    mdir2 = odir2;
                    mdist = odist;
                }
            }
            return mdist;
        }

        //Returns closest player to an object
        public Player ClosestPlayer(Vector2 pos)
        {
            int mindex = 0;
            float mdir1 = player_manager.player[0].position.x - pos.x;
            float mdir2 = player_manager.player[0].position.y - pos.y;
            // Same scan on squared distances, so the penalty for a dead player is 100000000, on
            // the squared scale.
            float mdist = mdir1 * mdir1 + mdir2 * mdir2;
            for (int i = 1; i < player_manager.num_players; i++)
            {
                float odir1 = player_manager.player[i].position.x - pos.x;
                float odir2 = player_manager.player[i].position.y - pos.y;
                float odist = odir1 * odir1 + odir2 * odir2;
                if (mdist + (player_manager.player[mindex].alive ? 0f : 100000000f) > odist + (player_manager.player[i].alive ? 0f : 100000000f))
                {
                    mdist = odist;
                    mindex = i;
                }
            }
            // With num_players at 1 or less the loop does not run and player[0] is returned.
            return player_manager.player[mindex];
        }

        //Returns furthest player to an object
        public Player FurthestPlayer(Vector2 pos)
        {
            int mindex = 0;
            float mdir1 = player_manager.player[0].position.x - pos.x;
            float mdir2 = player_manager.player[0].position.y - pos.y;
            // Here the penalty is subtracted, so a dead player loses to any living one when
            // looking for the furthest.
            float mdist = mdir1 * mdir1 + mdir2 * mdir2;
            for (int i = 1; i < player_manager.num_players; i++)
            {
                float odir1 = player_manager.player[i].position.x - pos.x;
                float odir2 = player_manager.player[i].position.y - pos.y;
                float odist = odir1 * odir1 + odir2 * odir2;
                if (mdist - (player_manager.player[mindex].alive ? 0f : 100000000f) < odist - (player_manager.player[i].alive ? 0f : 100000000f))
                {
                    mdist = odist;
                    mindex = i;
                }
            }
            return player_manager.player[mindex];
        }

        //Destroy enemies that are on screen
        public void CreateScreenExplosion()
        {
            // Checks every enemy slot up to MAX_ENEMIES, not only the first num_enemies; living
            // enemies on screen within SIDE_BORDER are destroyed unless they are bosses.
            for (int i = 0; i < EnemyManager.MAX_ENEMIES; i++)
            {
                if (enemy_manager.enemy[i].alive && this.OnScreen(this.enemy_manager.enemy[i].position, RGame.SIDE_BORDER) && ! enemy_manager.enemy[i].boss)
                {
                    enemy_manager.enemy[i].Destroy(false, true);
                }
            }
        }

        //Camera position transform
        public Vector2 PositionTransform(Vector2 pos)
        {
            // World to screen: scale about the origin, then offset by camera.center.
            return pos * camera.scale + camera.center;
        }

        //Camera scale transform
        public float ScaleTransform(float scl)
        {
            return scl * camera.scale;
        }

        //Camera scale transform
        public Vector2 ScaleTransform(Vector2 scl)
        {
            return scl * camera.scale;
        }

        //Check if position is on screen
        public bool OnScreen(Vector2 v, float buffer)
        {
            // The point is tested in screen space against the viewport grown by buffer times
            // camera.scale_out on each side; with an effective buffer of 20, x may go from -20 up
            // to VIEWPORT_WIDTH + 20 and still count as on screen.
            Vector2 pos = PositionTransform(v);
            buffer *= camera.scale_out;
            // Each edge test returns false as soon as the point lies beyond that side by more than
            // the buffer.
            if (pos.x + buffer < 0) return false;
            if (pos.x - buffer > VIEWPORT_WIDTH) return false;
            if (pos.y + buffer < 0) return false;
            if (pos.y - buffer > VIEWPORT_HEIGHT) return false;
            return true;
        }

        //Destroys or impacts all enemies within a certain range, and pushes them away if they're close
        public int CreateExplosion(Vector2 position, float range, float range2, float push, bool counts)
        {
            // Compares squared distances so enemies outside range2 need no square root. Enemies
            // are visited through enemy_manager.sorter up to num_enemies, and dying ones are
            // skipped.
            float rangesq = range * range;
            float range2sq = range2 * range2;
            float distsq;
            Vector2 dir = Vector2.zero;
            float dist;
            int count = 0;
            int e;
            for (int i = 0; i < enemy_manager.num_enemies; i++)
            {
                e = enemy_manager.sorter[i];
                if (!enemy_manager.enemy[e].dying)
                {
                    dir = enemy_manager.enemy[e].position - position;
                    distsq = dir.sqrMagnitude;
                    if (distsq < rangesq)
                    {
                        // With counts set, each hit takes 1 damage and every non-bomb hit adds to
                        // the returned count; otherwise hits are destroyed outright and the result
                        // stays 0.
                        if (counts)
                        {
                            enemy_manager.enemy[e].ApplyDamage(1f, true);
                            if (enemy_manager.enemy[e].type != EnemyType.BOMB) count++;
                        }
                        else
                        {
                            enemy_manager.enemy[e].Destroy(false, true);
                        }
                    }
                    else if (distsq < range2sq)
                    {
                        // In the ring between range and range2 the enemy is pushed straight away
                        // from the centre by push times its own push factor.
                        dist = Mathf.Sqrt(distsq);
                        dir /= dist;
                        dist = (range2 - dist) / (range2 - range);
                        enemy_manager.enemy[e].movement += dir * (push * enemy_manager.enemy[e].push);
                    }
                }
            }
            return count;
        }

        //Destroys or impacts all enemies within a certain range, and pushes them away if they're close
        public int CreateExplosion(Vector2 position, float range, float range2, float push, bool counts, int multiplier)
        {
            float rangesq = range * range;
            float range2sq = range2 * range2;
            float distsq;
            Vector2 dir = Vector2.zero;
            float dist;
            int count = 0;
            int e;
            for (int i = 0; i < enemy_manager.num_enemies; i++)
            {
                e = enemy_manager.sorter[i];
                if (!enemy_manager.enemy[e].dying)
                {
                    dir = enemy_manager.enemy[e].position - position;
                    distsq = dir.sqrMagnitude;
                    if (distsq < rangesq)
                    {
                        // Inner hits beyond about 0.806 of the radius (0.65 of its square) get
                        // no_explosion true: with range 100, an enemy 85 units away gets true and
                        // one 70 units away gets false.
                        bool no_explosion = distsq > rangesq * 0.65f;
                        if (counts)
                        {
                            enemy_manager.enemy[e].ApplyDamage(1f, no_explosion);
                            // A bomb is not counted; its bomb_multiplier is raised to at least
                            // multiplier+1, so multiplier 2 leaves it at 3 or more.
                            if (enemy_manager.enemy[e].type != EnemyType.BOMB) count++;
                            else enemy_manager.enemy[e].bomb_multiplier = Mathf.Max(multiplier + 1, enemy_manager.enemy[e].bomb_multiplier);
                        }
                        else
                        {
                            enemy_manager.enemy[e].Destroy(false, no_explosion);
                        }
                    }
                    else if (distsq < range2sq)
                    {
                        dist = Mathf.Sqrt(distsq);
                        dir /= dist;
                        dist = (range2 - dist) / (range2 - range);
                        enemy_manager.enemy[e].movement += dir * (push * enemy_manager.enemy[e].push);
                    }
                }
            }
            return count;
        }

        //Destroys or impacts all enemies within a certain range, and pushes them away if they're close
        public int CreateExplosionNoGradient(Vector2 position, float range, float range2, float push, bool counts, int multiplier)
        {
            // Same as the multiplier overload of CreateExplosion except that every inner hit
            // passes false for the explosion flag, whatever its distance.
            float rangesq = range * range;
            float range2sq = range2 * range2;
            float distsq;
            Vector2 dir = Vector2.zero;
            float dist;
            int count = 0;
            int e;
            for (int i = 0; i < enemy_manager.num_enemies; i++)
            {
                e = enemy_manager.sorter[i];
                if (!enemy_manager.enemy[e].dying)
                {
                    dir = enemy_manager.enemy[e].position - position;
                    distsq = dir.sqrMagnitude;
                    if (distsq < rangesq)
                    {
                        if (counts)
                        {
                            enemy_manager.enemy[e].ApplyDamage(1f, false);
                            if (enemy_manager.enemy[e].type != EnemyType.BOMB) count++;
                            else enemy_manager.enemy[e].bomb_multiplier = Mathf.Max(multiplier + 1, enemy_manager.enemy[e].bomb_multiplier);
                        }
                        else
                        {
                            enemy_manager.enemy[e].Destroy(false, false);
                        }
                    }
                    else if (distsq < range2sq)
                    {
                        dist = Mathf.Sqrt(distsq);
                        dir /= dist;
                        dist = (range2 - dist) / (range2 - range);
                        enemy_manager.enemy[e].movement += dir * (push * enemy_manager.enemy[e].push);
                    }
                }
            }
            return count;
        }

        //Impacts nearby enemies, stunning them
        public void StunNearbyEnemies(Vector2 position, float range, float strength)
        {
            // Visits every enemy slot; living enemies that are not stationary and lie within range
            // get a one-off push away from the centre, scaled linearly from full strength at the
            // centre to 0 at the edge: with range 100, an enemy 25 units away gets 0.75 of
            // strength.
            float rangesq = range * range;
            Vector2 dir = Vector2.zero;
            float dist;
            float distsq;
            for (int i = 0; i < EnemyManager.MAX_ENEMIES; i++)
            {
                if (this.enemy_manager.enemy[i].alive && !enemy_manager.enemy[i].stationary)
                {
                    dir = enemy_manager.enemy[i].position - position;
                    distsq = dir.sqrMagnitude;
                    if (distsq < rangesq)
                    {
                        dist = Mathf.Sqrt(distsq);
                        dir /= dist;
                        dist = (range - dist) / range;
                        // Large enemies receive 30% of the strength.
                        enemy_manager.enemy[i].AddMotionOnce(dir * (!enemy_manager.enemy[i].large ? strength : (strength * 0.3f)) * dist);
                    }
                }
            }
        }

        //Slight random offset from corners
        public Vector2 RandomScreenOffset(float offset)
        {
            Vector2 r = Vector2.zero;
            // Each axis is drawn between the border plus offset and the viewport size minus the
            // same amount.
            r.x = UnityEngine.Random.Range(RGame.SIDE_BORDER + offset, VIEWPORT_WIDTH - (RGame.SIDE_BORDER + offset));
            r.y = UnityEngine.Random.Range(RGame.TOP_BORDER + offset, VIEWPORT_HEIGHT - (RGame.TOP_BORDER + offset));
            return r;
        }

        //Get a random position far from any players
        public Vector2 GetGoodRandomPosition(float h, float w, float range)
        {
            Vector2 r = Vector2.zero;
            // The point is drawn inside the arena, inset by w on x and h on y.
            r.x = UnityEngine.Random.Range(arena_left + w, arena_right - w);
            r.y = UnityEngine.Random.Range(arena_top + h, arena_bottom - h);
            // When the nearest player is within range it tries again with range cut by 5%, so the
            // demand eases on each try: 200, then 190, then 180.5.
            if (ClosestPlayerDistance(r) < range)
            {
                return GetGoodRandomPosition(h, w, range * 0.95f);
            }
            return r;
        }

        //Caps the position so it stays inside the arena
        public Vector2 CapToArena(Vector2 pos, float buffer)
        {
            // Each axis is clamped on its own into the arena shrunk by buffer on every side.
            Vector2 r = pos;
            if (r.x < arena_left + buffer)
            {
                r.x = arena_left + buffer;
            }
            else if (r.x > arena_right - buffer)
            {
                r.x = arena_right - buffer;
            }
            if (r.y < arena_top + buffer)
            {
                r.y = arena_top + buffer;
            }
            else if (r.y > arena_bottom - buffer)
            {
                r.y = arena_bottom - buffer;
            }
            return r;
        }

        //Converts rank time to string
        //Indicate hours:minutes:seconds to indicate rank time
        public string FloatToStringTimeHours(float t)
        {
            // Truncates to whole hours, minutes and seconds: 3725.9 gives 1 hour, 2 minutes and 5
            // seconds, shown as "1:02:05"; minutes and seconds get a leading zero below 10, hours
            // do not.
            int hour = (int)(t / 3600);
            int min = (int)((t / 60) - 60 * hour);
            int sec = (int)(t - (60 * min + 3600 * hour));
            string s = hour.ToString() + ":" + (min >= 10 ? string.Empty : "0") + min.ToString() + ":" + (sec >= 10 ? string.Empty : "0") + sec.ToString();
            return s;
        }

        //Converts rank time to string
        //Indicate minutes:seconds to indicate rank time
        public string FloatToStringTime(float t)
        {
            // 125.7 gives "2:05"; minutes are not padded and keep growing past 59.
            int min = (int)(t / 60);
            int sec = (int)(t - 60 * min);
            string s = min.ToString() + ":" + (sec >= 10 ? string.Empty : "0") + sec.ToString();
            return s;
        }

        //Convert a score value to string
        public string ConvertToScore(long i)
        {
            // Groups digits in threes with commas, padding inner groups with PadThousandString:
            // 1,234,567 becomes "1" + "," + "234" + "," + "567", and 1005 becomes "1,005". Values
            // below 1000, negatives included, fall through to ToString.
            string s = string.Empty;
            if (i >= 1000000000)
            {
                // The leading group is the billions count with no padding, so larger values are
                // written in full.
                s += ((i - (i % 1000000000)) / 1000000000).ToString();
                s += ",";
                s += this.PadThousandString((i % 1000000000 - i % 1000000) / 1000000);
                s += ",";
                s += this.PadThousandString((i % 1000000 - i % 1000) / 1000);
                s += ",";
                s += this.PadThousandString(i % 1000);
                return s;
            }
            else if (i >= 1000000)
            {
                s += ((i - (i % 1000000)) / 1000000).ToString();
                s += ",";
                s += this.PadThousandString((i % 1000000 - i % 1000) / 1000);
                s += ",";
                s += this.PadThousandString(i % 1000);
                return s;
            }
            else if (i >= 1000)
            {
                s += ((i - (i % 1000)) / 1000).ToString();
                s += ",";
                s += this.PadThousandString(i % 1000);
                return s;
            }
            return i.ToString();
        }

        //Pad a value to make it display 3 numbers
        public string PadThousandString(long i)
        {
            // Pads 0..999 to three digits: 7 becomes "007" and 42 becomes "042".
            if (i >= 100)
            {
                return i.ToString();
            }
            if (i >= 10)
            {
                return "0" + i.ToString();
            }
            return "00" + i.ToString();
        }

        //Returns whether or not Game Center is activated
        public bool GameCenterActive()
        {
            // Returns false whatever the state.
            return false;
        }

        //////////
        //Game Setup and Update
        //////////

        //Initialize game values
        public void Initialize()
        {
            // Setting both state fields keeps the first Update on the main menu; the camera bounds
            // come from the arena's top-left and bottom-right corners.
            game_state = next_game_state = GameState.GS_MAIN_MENU;
            state_timer = 0f;
            sub_state = 0;
            Vector2 tl = Vector2.right * arena_left + Vector2.up * arena_top;
            Vector2 br = Vector2.right * arena_right + Vector2.up * arena_bottom;
            camera.InitializeCamera(RGame.SCREEN_CENTER, RGame.SCREEN_CENTER, tl, br, RGame.SCREEN_CENTER, smooth_out);
            camera.focus = RGame.ARENA_CENTER;
            // wave_num starts at 1, the first wave.
            wave_num = 1;
        }

        //Update gameplay
        public void Update()
        {
            ////Frame rate management
            game_state = next_game_state;
            // next_game_state has just been copied into game_state, so screen changes requested
            // last frame take effect here. FRAMETIME is the smaller of Time.deltaTime and
            // FRAMETIME_MINIMUM, so a long hitch advances every timer by at most that cap.
            FRAMETIME = Mathf.Min(RGame.FRAMETIME_MINIMUM, Time.deltaTime);
            if (FRAMETIME > RGame.FRAMETIME_TOO_SLOW)
            {
                slow_frametime = true;
            }
            else
            {
                slow_frametime = false;
            }
            // slowdown halves the step after the slow-frame check, so slow_frametime reflects the
            // real frame time.
            if (slowdown) FRAMETIME *= 0.5f;
            // FRAMETIME_RATIO compares the step with the ideal frame; a step twice the ideal
            // length gives 2. Per-frame amounts multiplied by it stay tied to elapsed time.
            FRAMETIME_RATIO = FRAMETIME / RGame.FRAMETIME_IDEAL;

            //Other universal updates
            achieve_timer = Mathf.Max(0f, achieve_timer - FRAMETIME);
            // Input is read before the screen update so PushedSelect and count_select describe
            // this frame.
            input.Update();
            UpdateMusicVolume();
            switch (game_state)
            {
                case GameState.GS_MAIN_MENU:
                    this.MainMenuUpdate();
                    break;
                case GameState.GS_SURVIVAL_SELECT:
                    this.SurvivalSelectUpdate();
                    break;
                case GameState.GS_CHALLENGE_SELECT:
                    this.ChallengeSelectUpdate();
                    break;
                case GameState.GS_WAVES_SELECT:
                    this.WaveSelectUpdate();
                    break;
                case GameState.GS_DIFFICULTY_SELECT:
                    this.DifficultySelectUpdate();
                    break;
                case GameState.GS_GAMEPLAY:
                    // Tab skips to the next gameplay music track.
                    if (Input.GetKeyDown(KeyCode.Tab)) audio.PlayNextGameplayTrack();
                    this.GameplayUpdate();
                    break;
                case GameState.GS_ENDING:
                    this.EndingUpdate();
                    break;
                case GameState.GS_ACHIEVEMENTS:
                    this.AchievementsUpdate();
                    break;
                case GameState.GS_OPTIONS:
                    this.OptionsUpdate();
                    break;
                case GameState.GS_MORE_GAMES:
                    this.MoreGamesUpdate();
                    break;
                case GameState.GS_GRAPHICS:
                    this.GraphicsUpdate();
                    break;
            }
            if (game_state == GameState.GS_GAMEPLAY)
            {
                // While paused or on the post-run menu (sub_state 8) the music volume drops by 3
                // per second down to a floor of 0.3; the mouse is locked only during active play.
                if (this.paused || this.sub_state == 8)
                {
                    music_volume = Mathf.Max(0.3f, music_volume - FRAMETIME * 3f);
                    mouse_locked = false;
                }
                else
                {
                    mouse_locked = true;
                }
            }
            else
            {
                mouse_locked = false;
            }
            // Cleared after the screen has used it this frame.
            mouse_menu_selection = -1;

            // Only in the editor, Space saves a screenshot named after Time.time.
            if (Application.isEditor && Input.GetKeyDown(KeyCode.Space))
            {
                Application.CaptureScreenshot("ss_" + Time.time.ToString() + ".png");
            }
        }

        //Updates selection in a menu with the mouse
        public bool MouseSelectUpdate()
        {
            // Hovering an item (mouse_menu_selection not -1) with count_select of 1 or 2 selects
            // it; hovering a different item otherwise clears the selection; hovering nothing
            // always clears it.
            if (mouse_menu_selection != -1)
            {
                int last_selection = menu_selection;
                if (input.count_select > 0 && input.count_select < 3)
                {
                    menu_selection = mouse_menu_selection;
                }
                else if (menu_selection != mouse_menu_selection)
                {
                    menu_selection = -1;
                }
                // The move sound plays and true is returned only when the selection changes to a
                // real item.
                if (last_selection != menu_selection && menu_selection > -1)
                {
                    audio.PlayCue((int)SoundEffect.ui_move);
                    return true;
                }
            }
            else
            {
                menu_selection = -1;
            }
            return false;
        }

        //Updates the graphics selection menu
        public void GraphicsUpdate()
        {
            if (sub_state > 0) MouseSelectUpdate();
            Vector2 menu_position = Vector2.zero;
            this.state_timer += FRAMETIME;
            switch (sub_state)
            {
                case 0:
                    if (state_timer > 0.25f)
                    {
                        menu_position = RGame.SCREEN_CENTER;
                        // menu_ui keeps the index of the created menu element.
                        this.menu_ui = this.ui_manager[1].CreateUIElement(menu_position, 4000, UIElementType.GRAPHICS_MENU);
                        this.sub_state = 1;
                        this.menu_state = 0;
                        this.menu_selection = -1;
                        this.audio.PlayMusic((int)MusicType.MENU);
                    }
                    break;
                case 1:
                    if (input.PushedSelect(10))
                    {
                        switch (this.menu_selection)
                        {
                            case 0:
                                // Button 0 cycles the UI texture set and button 1 the game texture
                                // set; each change is reapplied through game_manager, and
                                // Resources.UnloadUnusedAssets frees the textures no longer
                                // referenced.
                                UnityManager.itexture_ui = this.NextTextureUI(UnityManager.itexture_ui);
                                this.game_manager.SetUITextures();
                                Resources.UnloadUnusedAssets();
                                this.audio.PlayCue((int)SoundCue.INTERFACE_MENU_BACK);
                                break;
                            case 1:
                                UnityManager.itexture = this.NextTexture(UnityManager.itexture);
                                this.game_manager.SetGameTextures();
                                Resources.UnloadUnusedAssets();
                                this.audio.PlayCue((int)SoundCue.INTERFACE_MENU_BACK);
                                break;
                            case 10:
                                this.sub_state = 0;
                                this.state_timer = 0f;
                                this.next_game_state = GameState.GS_MAIN_MENU;
                                this.ui_manager[1].DestroyAll();
                                this.audio.PlayCue((int)SoundCue.INTERFACE_MENU_BACK);
                                break;
                        }
                    }
                    break;
            }
            this.MenuUpdate();
        }

        //Iterates through textures
        public int NextTexture(int i)
        {
            // Steps to the next texture index and wraps after TEXTURE_MAX back to TEXTURE_MIN;
            // with a range of 0 to 2 the order would be 0, 1, 2, 0.
            i++;
            if (i > UnityManager.TEXTURE_MAX) return UnityManager.TEXTURE_MIN;
            return i;
        }

        //Iterates through textures
        public int NextTextureUI(int i)
        {
            // Same wrap, bounded by TEXTURE_MAX_UI but restarting at the shared TEXTURE_MIN.
            i++;
            if (i > UnityManager.TEXTURE_MAX_UI) return UnityManager.TEXTURE_MIN;
            return i;
        }

        //Updates the more games selection menu
        public void MoreGamesUpdate()
        {
            if (sub_state > 0) MouseSelectUpdate();
            Vector2 menu_position = Vector2.zero;
            this.state_timer += FRAMETIME;
            switch (sub_state)
            {
                case 0:
                    if (state_timer > 0.25f)
                    {
                        menu_position = RGame.SCREEN_CENTER;
                        this.menu_ui = this.ui_manager[1].CreateUIElement(menu_position, 4000, UIElementType.MORE_GAMES);
                        this.sub_state = 1;
                        this.menu_state = 0;
                        this.menu_selection = -1;
                        this.audio.PlayMusic((int)MusicType.MENU);
                    }
                    break;
                case 1:
                    if (input.PushedSelect(10))
                    {
                        switch (this.menu_selection)
                        {
                            // Each link opens a store page with Application.OpenURL and stays on
                            // this screen.
                            case 6:
                                Application.OpenURL("market://details?id=com.ralvelia.crush");
                                audio.PlayCue((int)SoundCue.INTERFACE_MENU_BACK);
                                break;
                            case 2:
                                Application.OpenURL("market://details?id=com.ralvelia.ballistic");
                                audio.PlayCue((int)SoundCue.INTERFACE_MENU_BACK);
                                break;
                            case 3:
                                Application.OpenURL("market://details?id=com.ralvelia.inferno");
                                audio.PlayCue((int)SoundCue.INTERFACE_MENU_BACK);
                                break;
                            case 4:
                                Application.OpenURL("market://details?id=com.ralvelia.slydris");
                                audio.PlayCue((int)SoundCue.INTERFACE_MENU_BACK);
                                break;
                            case 5:
                                Application.OpenURL("market://details?id=com.ralvelia.bombcats");
                                audio.PlayCue((int)SoundCue.INTERFACE_MENU_BACK);
                                break;
                            case 10:
                                // Leaving clears more_games_version and more_games_new.
                                this.more_games_version = 0;
                                this.more_games_new = false;
                                this.sub_state = 0;
                                this.state_timer = 0f;
                                this.next_game_state = GameState.GS_MAIN_MENU;
                                this.ui_manager[1].DestroyAll();
                                this.audio.PlayCue((int)SoundCue.INTERFACE_MENU_BACK);
                                break;
                        }
                    }
                    break;
            }
            this.MenuUpdate();
        }

        //Updates the options menu
        public void OptionsUpdate()
        {
            // sub_state 1 with menu_state 0 runs OptionsMenuUpdate1 and sub_state 2 runs
            // OptionsMenuUpdate2. PauseMenu calls the same two handlers from pause_state 6 and 7,
            // and they check game_state to decide which of the two state fields to change.
            if (sub_state > 0) MouseSelectUpdate();
            Vector2 menu_position = Vector2.zero;
            this.state_timer += FRAMETIME;
            switch (sub_state)
            {
                case 0:
                    if (state_timer > 0.25f)
                    {
                        menu_position = RGame.SCREEN_CENTER;
                        this.menu_ui = this.ui_manager[1].CreateUIElement(menu_position, 4000, UIElementType.OPTIONS_MENU);
                        this.sub_state = 1;
                        this.menu_state = 0;
                        this.menu_selection = -1;
                        this.audio.PlayMusic((int)MusicType.MENU);
                    }
                    break;
                case 1:
                    switch (this.menu_state)
                    {
                        case 0:
                            this.OptionsMenuUpdate1();
                            break;
                    }
                    break;
                case 2:
                    this.OptionsMenuUpdate2();
                    break;
            }
            this.MenuUpdate();
        }

        //Update options menu choice selection for options 1
        public void OptionsMenuUpdate1()
        {
            // Each button cycles one setting with a modulo so it wraps: volumes 0 to 4, control
            // type 0 to 2, colour scheme 0 to 6.
            if (input.PushedSelect(6))
            {
                switch (menu_selection)
                {
                    //Sound Volume
                    case 0:
                        this.option_volume_sfx = (this.option_volume_sfx + 1) % 5;
                        this.ResetSound();
                        this.audio.PlayCue((int)SoundCue.INTERFACE_MENU_BACK);
                        break;
                    //Music Volume
                    case 1:
                        // When music volume steps from 0 to 1, the current track is started again.
                        this.option_volume_music = (this.option_volume_music + 1) % 5;
                        this.ResetSound();
                        if (option_volume_music == 1) audio.PlayCurrentTrack();
                        this.audio.PlayCue((int)SoundCue.INTERFACE_MENU_BACK);
                        break;
                    //Camera Xmode
                    case 2:
                        // The camera is updated at once so the toggled mode shows without waiting
                        // for the next frame.
                        this.option_xcam = !this.option_xcam;
                        this.camera.Update();
                        this.audio.PlayCue((int)SoundCue.INTERFACE_MENU_BACK);
                        break;
                    //Control Type
                    case 3:
                        // Choosing control type 2 also stops the screen from sleeping; the other
                        // types leave the sleep setting as it was.
                        this.control_type = (this.control_type + 1) % 3;
                        this.audio.PlayCue((int)SoundCue.INTERFACE_MENU_BACK);
                        if (control_type == 2)
                        {
                            Screen.sleepTimeout = SleepTimeout.NeverSleep;
                        }
                        break;
                    //Aim sensitivity
                    case 4:
                        // Tilt sensitivity cycles 0 to 4; aim sensitivity cycles 1, 2, 3 through
                        // (x%3)+1, so 3 goes back to 1.
                        if (this.control_type == 2)
                        {
                            this.tilt_sensitivity = (this.tilt_sensitivity + 1) % 5;
                        }
                        else
                        {
                            this.aim_sensitivity = (this.aim_sensitivity % 3) + 1;
                        }
                        this.audio.PlayCue((int)SoundCue.INTERFACE_MENU_BACK);
                        break;
                    //Assist/Buffer
                    case 5:
                        // Button 5 depends on control type: type 2 cycles tilt_angle 0 to 2, type
                        // 0 opens stick placement (sub_state 2 on the options screen, pause_state
                        // 7 from the pause menu), and type 1 cycles aim_buffer 0 to 3 and reads
                        // aim_max from aim_buffer_max.
                        if (this.control_type == 2)
                        {
                            this.tilt_angle = (this.tilt_angle + 1) % 3;
                        }
                        else
                        {
                            if (control_type == 0)
                            {
                                if (game_state == GameState.GS_OPTIONS)
                                {
                                    sub_state = 2;
                                }
                                else
                                {
                                    pause_state = 7;
                                }
                            }
                            else
                            {
                                aim_buffer = (aim_buffer + 1) % 4;
                                aim_max = aim_buffer_max[aim_buffer];
                            }
                        }
                        this.audio.PlayCue((int)SoundCue.INTERFACE_MENU_BACK);
                        break;
                    //Back out
                    case 6:
                        // From the options screen, back goes to the main menu; from the pause menu
                        // it sets pause_state 8, which rebuilds the pause panel after 0.25 s.
                        if (game_state == GameState.GS_OPTIONS)
                        {
                            this.state_timer = 0f;
                            this.sub_state = 0;
                            this.next_game_state = GameState.GS_MAIN_MENU;
                            this.ui_manager[1].DestroyAll();
                        }
                        else
                        {
                            this.pause_state = 8;
                            this.pause_timer = 0f;
                            this.ui_manager[2].DestroyAll();
                        }
                        this.menu_selection = -1;
                        this.audio.PlayCue((int)SoundCue.INTERFACE_MENU_BACK);
                        break;
                    case 7:
                        this.color_scheme = (this.color_scheme + 1) % 7;
                        // UpdateColorScheme applies the new scheme; BackgroundUpdate also tints
                        // differently under scheme 6.
                        this.UpdateColorScheme();
                        this.audio.PlayCue((int)SoundCue.INTERFACE_MENU_BACK);
                        break;
                    //Advanced
                    case 8:
                        // Button 8 switches to the graphics screen.
                        this.state_timer = 0f;
                        this.sub_state = 0;
                        this.next_game_state = GameState.GS_GRAPHICS;
                        this.ui_manager[1].DestroyAll();
                        this.audio.PlayCue((int)SoundCue.INTERFACE_MENU_BACK);
                        break;
                }
            }
        }

        //Update options menu choice selection for options 2
        public void OptionsMenuUpdate2()
        {
            // While an item is hovered, button 0 returns to the option list: sub_state 1 on the
            // options screen or pause_state 6 in the pause menu.
            if (mouse_menu_selection > -1)
            {
                if (input.PushedSelect(0))
                {
                    if (menu_selection == 0)
                    {
                        if (game_state == GameState.GS_OPTIONS)
                        {
                            this.sub_state = 1;
                            this.menu_selection = -1;
                        }
                        else
                        {
                            this.pause_state = 6;
                            this.menu_selection = -1;
                        }
                        this.audio.PlayCue((int)SoundCue.INTERFACE_MENU_BACK);
                    }
                }
            }
            else if (Input.touchCount == 1 && input.count_select > 2)
            {
                // With nothing hovered and exactly one touch held past count_select 2, the stick
                // centre follows the touch, clamped to the STICK_LIMIT box.
                STICK_CENTER.x = Mathf.Clamp(mouse_position[0].x, STICK_LIMIT_LEFT, STICK_LIMIT_RIGHT);
                STICK_CENTER.y = Mathf.Clamp(mouse_position[0].y, STICK_LIMIT_TOP, STICK_LIMIT_BOTTOM);
            }
        }

        //Updates the achievements menu
        public void AchievementsUpdate()
        {
            // Button 0 leaves through sub_state 2, which switches to the main menu on the next
            // frame; button 1 only plays a sound.
            if (sub_state == 1) MouseSelectUpdate();
            Vector2 menu_position = RGame.SCREEN_CENTER;
            this.state_timer += FRAMETIME;
            switch (sub_state)
            {
                case 0:
                    if (state_timer > 0.25f)
                    {
                        this.audio.PlayMusic((int)MusicType.MENU);
                        this.ui_manager[1].CreateUIElement(menu_position, 7000, UIElementType.ACHIEVEMENT_MENU);
                        this.sub_state = 1;
                        this.menu_selection = -1;
                    }
                    break;
                case 1:
                    if (input.PushedSelect(0) && menu_selection > -1)
                    {
                        if (menu_selection == 0)
                        {
                            this.ui_manager[1].DestroyAll();
                            this.sub_state = 2;
                            this.state_timer = 0f;
                            this.audio.PlayCue((int)SoundCue.INTERFACE_MENU_BACK);
                        }
                        else if (menu_selection == 1)
                        {
                            this.audio.PlayCue((int)SoundCue.INTERFACE_MENU_BACK);
                        }
                    }
                    break;
                case 2:
                    if (state_timer > 0f)
                    {
                        this.next_game_state = GameState.GS_MAIN_MENU;
                        this.sub_state = 0;
                        this.state_timer = 0f;
                    }
                    break;
            }
            this.MenuUpdate();
        }

        //Updates the survival selection menu
        public void SurvivalSelectUpdate()
        {
            // Survival entries follow the countdown challenges in one index range: challenge is
            // CHALLENGES + stage_select, and the scoreboard index is one above that, after the
            // waves board.
            if (sub_state > 0) MouseSelectUpdate();
            Vector2 menu_position = RGame.SCREEN_CENTER;
            ////Survival Select screen
            this.state_timer += FRAMETIME;
            switch (sub_state)
            {
                case 0:
                    if (state_timer > 0.25f)
                    {
                        // A challenge below CHALLENGES is raised to it so stage_select starts at 0
                        // or above; a stage_select past SURVIVALS-1 falls back to 0.
                        if (challenge < CHALLENGES) challenge = CHALLENGES;
                        stage_select = challenge - CHALLENGES;
						if (stage_select < 0 || stage_select > SURVIVALS - 1)
						{
							stage_select = 0;
						}
                        this.ui_manager[1].CreateUIElement(menu_position, 7000, UIElementType.SURVIVAL_SELECT);
                        // first_survival routes a first visit through the sub_state 3 screen.
                        this.sub_state = this.first_survival ? 3 : 1;
                        this.sb_page = 0;
                        this.LoadSBData(this.sb_page, this.stage_select + 1 + CHALLENGES);
                        this.LoadChallengeScores();
                        this.menu_selection = -1;     
                    }
                    this.audio.PlayMusic((int)MusicType.MENU);
                    break;
                case 1:
                    if (input.PushedSelect(10))
                    {
                        switch (this.menu_selection)
                        {
                            case 0:
                				// Buttons 0 to 4 each select the survival entry with their own
                				// index; as on the other select screens, play starts only through
                				// button 8.
                				this.stage_select = this.menu_selection;
                				this.challenge = CHALLENGES + this.stage_select;
                				this.LoadSBData(this.sb_page, this.stage_select + 1 + CHALLENGES);
                                this.audio.PlayCue((int)SoundCue.INTERFACE_MENU_SUBMIT);
                                break;
							case 1:
								this.stage_select = this.menu_selection;
								this.challenge = CHALLENGES + this.stage_select;
								this.LoadSBData(this.sb_page, this.stage_select + 1 + CHALLENGES);
                                this.audio.PlayCue((int)SoundCue.INTERFACE_MENU_SUBMIT);
                                break;
							case 2:
								this.stage_select = this.menu_selection;
								this.challenge = CHALLENGES + this.stage_select;
								this.LoadSBData(this.sb_page, this.stage_select + 1 + CHALLENGES);
                                this.audio.PlayCue((int)SoundCue.INTERFACE_MENU_SUBMIT);
                                break;
							case 3:
								this.stage_select = this.menu_selection;
								this.challenge = CHALLENGES + this.stage_select;
								this.LoadSBData(this.sb_page, this.stage_select + 1 + CHALLENGES);
                                this.audio.PlayCue((int)SoundCue.INTERFACE_MENU_SUBMIT);
                                break;
							case 4:
								this.stage_select = this.menu_selection;
								this.challenge = CHALLENGES + this.stage_select;
								this.LoadSBData(this.sb_page, this.stage_select + 1 + CHALLENGES);
                                this.audio.PlayCue((int)SoundCue.INTERFACE_MENU_SUBMIT);
                                break;
                            case 8:
                                this.sub_state = 2;
                                this.audio.PlayCue((int)SoundCue.INTERFACE_MENU_BACK);
                                break;
                            case 9:
                                this.sub_state = 3;
                                this.audio.PlayCue((int)SoundCue.INTERFACE_MENU_BACK);
                                break;
                            case 10:
								this.next_game_state = GameState.GS_MAIN_MENU;
								this.sub_state = 0;
								this.state_timer = 0f;
								this.ui_manager[1].DestroyAll();
								this.audio.PlayCue((int)SoundCue.INTERFACE_MENU_BACK);
								break;
							case 11:
								this.audio.PlayCue((int)SoundCue.INTERFACE_MENU_BACK);
								break;
                        }
                    }
                    break;
                case 2:
                    if (state_timer > 0f)
                    {
                        this.next_game_state = GameState.GS_DIFFICULTY_SELECT;
                        this.sub_state = 0;
                        this.state_timer = 0f;
						this.ui_manager[1].DestroyAll();
                    }
                    break;
                case 3:
                    if (input.PushedSelect(0))
                    {
                        switch (this.menu_selection)
                        {
                            case 0:
                                // Cleared so the first-use screen does not return on later visits.
                                this.first_survival = false;
                                this.sub_state = 1;
                                this.audio.PlayCue((int)SoundCue.INTERFACE_MENU_BACK);
                                break;
                        }
                    }
                    break;
            }
            this.MenuUpdate();
        }

        //Updates the main menu
        public void MainMenuUpdate()
        {
            if (sub_state > 0) MouseSelectUpdate();
            Vector2 menu_position = Vector2.zero;
            this.state_timer += FRAMETIME;
            switch (sub_state)
            {
                case 0:
                    if (state_timer > 0.25f)
                    {
                        menu_position = RGame.SCREEN_CENTER;
                        // TypeExists keeps the logo and title elements from being created twice.
                        if (!this.ui_manager[1].TypeExists(UIElementType.RALVELIA))
                        {
                            this.ui_manager[1].CreateUIElement(menu_position, 4000, UIElementType.RALVELIA);
                        }
                        // The title sits 170 units up and 10 units right of screen centre.
                        menu_position = RGame.SCREEN_CENTER - Vector2.up * 170f + Vector2.right * 10f;
                        if (!this.ui_manager[1].TypeExists(UIElementType.FIREBALL))
                        {
                            this.ui_manager[1].CreateUIElement(menu_position, 7000, UIElementType.FIREBALL);
                        }
                        menu_position = RGame.SCREEN_CENTER;
                        // The rating prompt (sub_state 3) replaces the normal menu state while it
                        // is not done and recorded playtime has passed rate_the_game_time.
                        if (!rate_the_game_done && rate_the_game_time < achievements.achieve_value[(int)AchieveType.COUNT_PLAYTIME])
                        {
                            this.sub_state = 3;
                        }
                        else
                        {
                            this.sub_state = 1;
                        }
                        // The main menu element is created in both cases, rating prompt or not.
                        this.menu_ui = this.ui_manager[1].CreateUIElement(menu_position, 4000, UIElementType.MAIN_MENU);
                        // The menu always resets to one player.
                        this.player_manager.num_players = 1;
                        this.menu_state = 0;
                        this.menu_selection = -1;
                    }
                    this.audio.PlayMusic((int)MusicType.MENU);
                    break;
                case 1:
                    switch (this.menu_state)
                    {
                        case 0:
                            if (input.PushedSelect(10))
                            {
                                switch (this.menu_selection)
                                {
                                    case 0:
                                        // Each mode button sets the fields the later screens read:
                                        // waves uses challenge -1 and wave 1, countdown uses
                                        // challenge 0, and survival uses challenge 5 with survival
                                        // set. All three clear layer 1 and start the next screen
                                        // at its fade-in.
                                        this.wave_num = 1;
                                        this.challenge = -1;
                                        this.survival = false;
                                        this.sub_state = 0;
                                        this.state_timer = 0f;
                                        this.ui_manager[1].DestroyAll();
                                        this.next_game_state = GameState.GS_WAVES_SELECT;
                                        this.audio.PlayCue((int)SoundCue.INTERFACE_MENU_BACK);
                                        break;
                                    case 1:
                                        this.challenge = 0;
                                        this.survival = false;
                                        this.sub_state = 0;
                                        this.state_timer = 0f;
                                        this.ui_manager[1].DestroyAll();
                                        this.next_game_state = GameState.GS_CHALLENGE_SELECT;
                                        this.audio.PlayCue((int)SoundCue.INTERFACE_MENU_BACK);
                                        break;
                                    case 2:
                                        this.challenge = 5;
                                        this.survival = true;
                                        this.sub_state = 0;
                                        this.state_timer = 0f;
                                        this.ui_manager[1].DestroyAll();
                                        this.next_game_state = GameState.GS_SURVIVAL_SELECT;
                                        this.audio.PlayCue((int)SoundCue.INTERFACE_MENU_BACK);
                                        break;
                                    case 3:
                                        this.sub_state = 0;
                                        this.state_timer = 0f;
                                        this.ui_manager[1].DestroyAll();
                                        this.next_game_state = GameState.GS_ACHIEVEMENTS;
                                        this.audio.PlayCue((int)SoundCue.INTERFACE_MENU_BACK);
                                        break;
                                    case 4:
                                        this.sub_state = 0;
                                        this.state_timer = 0f;
                                        this.ui_manager[1].DestroyAll();
                                        this.next_game_state = GameState.GS_OPTIONS;
                                        this.audio.PlayCue((int)SoundCue.INTERFACE_MENU_BACK);
                                        break;
                                    case 5:
                                        this.sub_state = 0;
                                        this.state_timer = 0f;
                                        this.ui_manager[1].DestroyAll();
                                        this.next_game_state = GameState.GS_MORE_GAMES;
                                        this.audio.PlayCue((int)SoundCue.INTERFACE_MENU_BACK);
                                        break;
                                    case 10:
                                        // Button 10 opens the quit confirmation in sub_state 4.
                                        sub_state = 4;
                                        this.audio.PlayCue((int)SoundCue.INTERFACE_MENU_BACK);
                                        break;
                                }
                            }
                            break;
                    }
                    break;
                case 2:
                    // Quits once state_timer passes 0.5 s.
                    if (state_timer > 0.5f)
                    {
                        Application.Quit();
                    }
                    break;
                case 3:
                    if (input.PushedSelect(1))
                    {
                        switch (this.menu_selection)
                        {
                            case 0:
                                // Rating now marks the prompt done, opens the store page and
                                // saves.
                                this.rate_the_game_done = true;
                                Application.OpenURL("market://details?id=com.ralvelia.fireball");
                                this.SaveToDevice();
                                this.menu_selection = -1;
                                this.sub_state = 1;
                                this.state_timer = 0f;
                                this.audio.PlayCue((int)SoundCue.INTERFACE_MENU_BACK);
                                break;
                            case 1:
                                // The first decline moves the prompt threshold to 3600 of the
                                // COUNT_PLAYTIME value; declining again once it is 3600 marks the
                                // prompt done. Each choice is saved.
                                if (this.rate_the_game_time == 3600)
                                {
                                    this.rate_the_game_done = true;
                                }
                                else
                                {
                                    this.rate_the_game_time = 3600;
                                }
                                this.SaveToDevice();
                                this.menu_selection = -1;
                                this.sub_state = 1;
                                this.state_timer = 0f;
                                this.audio.PlayCue((int)SoundCue.INTERFACE_MENU_BACK);
                                break;
                        }
                    }
                    break;
                case 4:
                    if (input.PushedSelect(0))
                    {
                        switch (this.menu_selection)
                        {
                            case 0:
                                // Button 0 quits; button 1 returns to the main menu.
                                Application.Quit();
                                this.audio.PlayCue((int)SoundCue.INTERFACE_MENU_BACK);
                                menu_selection = -1;
                                break;
                            case 1:
                                this.menu_selection = -1;
                                this.sub_state = 1;
                                this.state_timer = 0f;
                                this.audio.PlayCue((int)SoundCue.INTERFACE_MENU_BACK);
                                break;
                        }
                    }
                    break;
            }
            this.MenuUpdate();
        }

        //Load score data from a leaderboard
        public void LoadSBData(int page, int sb)
        {
            ////Loads local scores
            if (sb_state == 0)
            {
                // Copies ten entries from the flat local arrays starting at sb*10 + page*10:
                // scoreboard 2, page 0 reads indices 20 to 29. Only sb_state 0 is filled here;
                // other states leave the arrays as they were.
                for (int i = 0; i < 10; i++)
                {
                    sb_scores[i] = stats.local_scores[sb * 10 + page * 10 + i];
                    sb_extras[i] = stats.local_extras[sb * 10 + page * 10 + i];
                }
                // sb_status is cleared after a local load.
                sb_status = string.Empty;
            }
        }
    }
}
