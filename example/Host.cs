// The example host: plays Unity's part. It builds the scene's objects, calls UnityManager.Start,
// then Update every frame (Time.deltaTime = 1/60), feeding touches and keys from a typed script
// and printing what the screen holds after each command.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using Ralvelia;
using UnityEngine;

/// <summary>
/// Drives the game with no engine. The constructor clears the static Input, Time and Application
/// state, builds a UnityManager with its materials, audio layer, cameras and box, and calls Start.
/// Frame is the one step everything else repeats: it advances Time.time by the fixed delta, runs
/// manager.Update, then clears one-frame key presses. The input helpers set Input before their
/// frames and undo it after. Run maps a script line onto them and prints Status, a text snapshot of
/// the game. Main feeds Run from a file or standard input.
/// </summary>
public class Host
{
	public UnityManager manager;
	public int frame;

	public RGame game { get { return manager.game; } }

	// the scene: the manager with its materials and audio layer (clips, sources, filter), the world camera and its script, the UI camera and the box before it
	public Host(string data_path, int power)
	{
		// Input, Time and Application are static, so a new host clears whatever an earlier run
		// left in them.
		Application.persistentDataPath = data_path;
		Application.quit_requested = false;
		Input.touches.Clear();
		Input.held.Clear();
		Input.pressed.Clear();
		Time.deltaTime = 1f / 60f;
		Time.time = 0f;

		manager = new UnityManager();
		manager.ui_material = new Material(Shader.Find("Sprites/Default"));
		manager.base_material = new Material(Shader.Find("Sprites/Default"));
		manager.additive_material = new Material(Shader.Find("Particles/Additive"));
		UnityAudioLayer audio = new UnityAudioLayer();
		// Each sound-effect value gets one silent clip, named after its enum entry, and one
		// source; music clips follow the same pattern but share a single looping source.
		audio.fx_clips = new AudioClip[(int)SoundEffect.NUM_SOUNDEFFECTS];
		audio.fx_sources = new AudioSource[audio.fx_clips.Length];
		for (int i = 0; i < audio.fx_clips.Length; i++)
		{
			audio.fx_clips[i] = AudioClip.Create(((SoundEffect)i).ToString(), 1, 1, 44100, false);
			audio.fx_sources[i] = new AudioSource();
		}
		audio.music_clips = new AudioClip[(int)MusicClip.NUM_MUSIC_CLIPS];
		for (int i = 0; i < audio.music_clips.Length; i++)
			audio.music_clips[i] = AudioClip.Create(((MusicClip)i).ToString(), 1, 1, 44100, false);
		audio.music_source = new AudioSource();
		audio.music_source.loop = true;
		audio.music_filter = new AudioLowPassFilter();
		manager.audio_layer_script = audio;
		manager.camera_script = new CameraScript();
		manager.camera_script.camera = new UnityEngine.Camera();
		manager.overlay_camera = new UnityEngine.Camera();
		// The overlay camera sits over the viewport's centre with y negated, because UI y runs
		// down while world y runs up. Its orthographic size of half the height shows exactly the
		// viewport's height.
		manager.overlay_camera.transform.position = new Vector3(RGame.VIEWPORT_WIDTH * 0.5f, -RGame.VIEWPORT_HEIGHT * 0.5f, -10f);
		manager.overlay_camera.orthographicSize = RGame.VIEWPORT_HEIGHT * 0.5f;
		manager.box = new Collider();
		manager.box.center = new Vector3(RGame.VIEWPORT_WIDTH * 0.5f, -RGame.VIEWPORT_HEIGHT * 0.5f, 0f);
		manager.box.size = new Vector3(RGame.VIEWPORT_WIDTH * 2f, RGame.VIEWPORT_HEIGHT * 2f, 1f);
		manager.ipowerful = power;
		// Start runs last, once every field it reads has been set.
		manager.Start();
	}

	public void Frame()
	{
		// Time moves before Update so the frame sees its own time. Pressed keys are cleared after
		// it, so a PressKey lasts exactly one frame, while held keys stay until they are removed.
		Time.time += Time.deltaTime;
		manager.Update();
		Input.pressed.Clear();
		frame++;
	}

	public void Wait(int frames)
	{
		// Stops early once the game asks to quit.
		for (int i = 0; i < frames && !Application.quit_requested; i++)
			Frame();
	}

	// touches at UI points (x right, y down from the top left of 1280x720) for some frames, with the left button, then none
	public void Hold(int frames, params Vector2[] points)
	{
		Input.touches.Clear();
		foreach (Vector2 p in points)
		{
			Touch t = new Touch();
			// UI points become screen pixels with y counted up from the bottom: with the screen
			// the viewport's size, (100, 200) becomes (100, VIEWPORT_HEIGHT - 200).
			t.position = new Vector2(p.x * Screen.width / RGame.VIEWPORT_WIDTH, (RGame.VIEWPORT_HEIGHT - p.y) * Screen.height / RGame.VIEWPORT_HEIGHT);
			Input.touches.Add(t);
		}
		Input.held.Add(KeyCode.Mouse0);
		Wait(frames);
		Input.touches.Clear();
		Input.held.Remove(KeyCode.Mouse0);
	}

	public void Tap(float x, float y)
	{
		// Two frames with the touch down, then one frame without it so the release is seen too; a
		// tap costs three frames.
		Hold(2, new Vector2(x, y));
		Frame();
	}

	public void HoldKey(KeyCode key, int frames)
	{
		Input.held.Add(key);
		Wait(frames);
		Input.held.Remove(key);
	}

	public void PressKey(KeyCode key)
	{
		Input.pressed.Add(key);
		Frame();
	}

	public string Status()
	{
		RGame g = game;
		StringBuilder s = new StringBuilder();
		s.AppendFormat("frame {0}: {1} sub_state {2} pause_state {3}{4}\n", frame, g.game_state, g.sub_state, g.pause_state, g.paused ? " paused" : "");
		s.Append("  ui:");
		// Lists every alive UI element that is not fading out, across all UI managers, quoting its
		// text when it has any.
		for (int m = 0; m < g.ui_manager.Length; m++)
		{
			foreach (UIElement e in g.ui_manager[m].ui_element)
			{
				if (e.alive && !e.fade_die)
					s.AppendFormat(" {0}{1}", e.type, e.display_string != string.Empty ? " \"" + e.display_string + "\"" : "");
			}
		}
		int enemies = 0, items = 0, particles = 0;
		string bombs = "";
		foreach (Enemy e in g.enemy_manager.enemy)
		{
			if (e.alive) enemies++;
			// Bomb positions are given relative to player 0, and are read whether or not that
			// player is alive.
			if (e.alive && e.type == EnemyType.BOMB) bombs += " " + (e.position - g.player_manager.player[0].position);
		}
		foreach (Item it in g.item_manager.item)
			if (it.alive) items++;
		foreach (ParticleManager pm in g.particle_manager)
			particles += pm.num_particles;
		Player p = g.player_manager.player[0];
		s.AppendFormat("\n  wave {0} challenge {1} score {2} kills {3}/{4} c_timer {5:0.0} enemies {6} items {7} particles {8}\n",
			g.wave_num, g.challenge, g.score_total, g.enemies_killed, g.d_kill_goal, g.c_timer, enemies, items, particles);
		if (bombs != "")
			s.Append("  bombs from the player:" + bombs + "\n");
		s.AppendFormat("  player {0} {1} boost_meter {2:0.00} arena {3}x{4}\n", p.position, p.alive ? "alive" : "dead", p.boost_meter, g.arena_width, g.arena_height);
		// The sensitivity column shows the tilt name for control type 2 and the mouse name for any
		// other type.
		s.AppendFormat("  options: sfx {0} music {1} camera {2} color {3} control {4} sensitivity {5} buffer {6} angle {7} stick {8} textures ui {9} game {10}",
			g.GetSFXVolume(), g.GetMusicVolume(), g.option_xcam ? "DYNAMIC" : "FIXED", g.GetColorSchemeName(), g.GetControlTypeName(),
			g.control_type == 2 ? g.GetTiltSensitivityName() : g.GetMouseSensitivityName(), g.GetAimBufferName(), g.GetTiltAngleName(), g.STICK_CENTER,
			g.GetUITextures(), g.GetGameTextures());
		return s.ToString();
	}

	// tap X Y | hold X Y FRAMES | touch2 FRAMES | right FRAMES | key Escape|Tab | wait FRAMES ; # comments
	public void Run(string line)
	{
		// Splits on spaces and tabs, dropping empty pieces; a blank line or one starting with #
		// does nothing.
		string[] w = line.Split(new char[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
		if (w.Length == 0 || w[0].StartsWith("#"))
			return;
		switch (w[0])
		{
		case "tap": Tap(float.Parse(w[1]), float.Parse(w[2])); break;
		case "hold": Hold(int.Parse(w[3]), new Vector2(float.Parse(w[1]), float.Parse(w[2]))); break;
		// Two touches held at once, the count that Player.UpdateMeltdown checks for.
		case "touch2": Hold(int.Parse(w[1]), new Vector2(500f, 400f), new Vector2(780f, 400f)); break;
		case "right": HoldKey(KeyCode.Mouse1, int.Parse(w[1])); break;
		case "key": PressKey((KeyCode)Enum.Parse(typeof(KeyCode), w[1])); break;
		case "wait": Wait(int.Parse(w[1])); break;
		// An unknown command prints a warning and returns before the status, running no frames.
		default: Console.WriteLine("unknown command: " + line); return;
		}
		Console.WriteLine("> " + line.Trim());
		Console.WriteLine(Status());
	}

	public static int Main(string[] args)
	{
		string data = "fireball-data";
		int power = 2;
		string script = null;
		for (int i = 0; i < args.Length; i++)
		{
			// --data and --power each consume the next argument. Any other argument is the script
			// path, and the last one wins; with no script, commands come from standard input.
			if (args[i] == "--data") data = args[++i];
			else if (args[i] == "--power") power = int.Parse(args[++i]);
			else script = args[i];
		}
		Host host = new Host(data, power);
		Console.WriteLine(host.Status());
		TextReader reader = script != null ? new StreamReader(script) : Console.In;
		string line;
		// Reading stops at the end of input or once the game asks to quit.
		while (!Application.quit_requested && (line = reader.ReadLine()) != null)
			host.Run(line);
		return 0;
	}
}
