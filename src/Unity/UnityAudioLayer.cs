using UnityEngine;

namespace Ralvelia
{
	// Plays the game's sound effects and music through the scene's audio sources.
	// Clips are named by SoundEffect and MusicClip; the sound itself is a blank placeholder.
	public class UnityAudioLayer : MonoBehaviour
	{
		public static float SOUND_VOLUME_MODIFIER = 1f;
		public static float MUSIC_VOLUME_MODIFIER = 1f;
		public const float HEARING_DISTANCE = 1500f;

		public float volume_fx = 1f;
		public bool music_enabled = true;
		public bool music_cycle;
		public float fx_level;

		// the scene's, as its inspector sets them
		public AudioClip[] fx_clips;
		public AudioSource[] fx_sources;
		public AudioClip[] music_clips;
		public AudioSource music_source;
		public AudioLowPassFilter music_filter;

		public int current_music = -1;
		public int gameplay_track = (int)RGame.MusicType.WAVES;
		public float music_volume = 1f;
		public Vector2 listener;

		public void InitVolumeLevels()
		{
			fx_level = Mathf.Max(0f, volume_fx * SOUND_VOLUME_MODIFIER);
		}

		public void InitMusicVolume()
		{
			AdjustMusicVolume(music_volume);
			if (!music_enabled)
				music_source.Stop();
		}

		public void PlayCue(int cue)
		{
			PlayCueVolume(cue, 1f, 0f);
		}

		// fades with the distance from the listener and pans to its side
		public void PlayCuePos(int cue, Vector2 pos)
		{
			Vector2 d = pos - listener;
			float fade = 1f - d.magnitude / HEARING_DISTANCE;
			if (fade > 0f)
				PlayCueVolume(cue, fade, Mathf.Clamp(d.x / (RGame.VIEWPORT_WIDTH * 0.5f), -1f, 1f));
		}

		public void PlayCueVolume(int cue, float volume, float pan)
		{
			if (fx_level <= 0f)
				return;
			fx_sources[cue].panStereo = pan;
			fx_sources[cue].PlayOneShot(fx_clips[cue], fx_level * volume);
		}

		public void UpdateCamera(Vector2 center)
		{
			listener = center;
		}

		public int MusicClipOf(int music_type)
		{
			switch ((RGame.MusicType)music_type)
			{
			case RGame.MusicType.MENU: return (int)MusicClip.MENU;
			case RGame.MusicType.ENDING: return (int)MusicClip.ENDING;
			default: return (int)MusicClip.GAMEPLAY1;
			}
		}

		public void PlayMusic(int music_type)
		{
			if (music_type == current_music && (music_source.isPlaying || !music_enabled))
				return;
			current_music = music_type;
			PlayCurrentTrack();
		}

		public void PlayCurrentTrack()
		{
			if (current_music < 0)
				return;
			music_source.clip = music_clips[MusicClipOf(current_music)];
			if (music_enabled)
				music_source.Play();
		}

		public void PlayGameplayTrack()
		{
			PlayMusic(gameplay_track);
		}

		// from then on every game starts on the next track
		public void PlayNextGameplayTrack()
		{
			music_cycle = true;
			gameplay_track++;
			if (gameplay_track > (int)RGame.MusicType.ALTERNATE)
				gameplay_track = (int)RGame.MusicType.WAVES;
			PlayMusic(gameplay_track);
		}

		public void ContinueMusic()
		{
			if (music_enabled && !music_source.isPlaying)
				PlayCurrentTrack();
		}

		public void AdjustMusicVolume(float v)
		{
			music_volume = v;
			music_source.volume = music_enabled ? Mathf.Max(0f, v * MUSIC_VOLUME_MODIFIER) : 0f;
		}

		// 0 clear, 1 fully muffled (the player's death)
		public void AdjustMusicFilter(float f)
		{
			music_filter.cutoffFrequency = 22000f - 21000f * Mathf.Clamp(f, 0f, 1f);
		}
	}
}
