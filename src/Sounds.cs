/*
 * Names the game's sounds: each SoundEffect value doubles as an index into the effect clip and
 * source arrays, the NUM_ entries count the values before them, and each SoundCue is an alias for
 * one effect's index.
 */
using UnityEngine;

public enum SoundEffect
{
	blackhole_die,
	blackhole_spawn,
	bomb_tick,
	bomb_trigger,
	complete_wave,
	enemy_bomb_die,
	enemy_large_die,
	enemy_small_die,
	enemy_spawn,
	nova_explode,
	nova_spawn,
	pickup_spark,
	player_boost,
	player_death,
	player_spawn,
	ui_back,
	ui_fail,
	ui_move,
	ui_move_minor,
	ui_select,
	NUM_SOUNDEFFECTS
};

public enum MusicClip
{
	MENU,
	ENDING,
	GAMEPLAY1,
	NUM_MUSIC_CLIPS
};

public enum SoundCue
{
	INTERFACE_MENU_SUBMIT = (int)SoundEffect.ui_move,
	INTERFACE_MENU_BACK = (int)SoundEffect.ui_select,
	GAMEPLAY_START = (int)SoundEffect.player_spawn,
	MENU_TRANSITION = (int)SoundEffect.complete_wave
};
