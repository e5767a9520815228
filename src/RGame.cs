/*
 * Collects the game's shared constants and mutable state in one partial class, so that every
 * manager it creates, each handed `this`, reads and writes the same fields. That state covers
 * atlas and text layout arrays, arena bounds, colour palettes, options, scores, difficulty tuning
 * values and manager references. The constructor wires everything in a fixed order: it stores the
 * UnityManager, takes its audio layer, builds the InputManager and calls InitializeGlobals. Only
 * then does it create the particle, gameplay and UI managers and the camera. It ends by adjusting
 * stick limits, aim range and particle count to the screen and device.
 */
using UnityEngine;

namespace Ralvelia {
public partial class RGame {
	
	/// <summary>
	/// 2040 and 1540 are half of ARENA_MAX_WIDTH (4080) and ARENA_MAX_HEIGHT (3080), so this is the
	/// middle of the largest arena; the instance arena_left/right/top/bottom initializers read it
	/// when each RGame is built.
	/// </summary>
	public static UnityEngine.Vector2 ARENA_CENTER = new UnityEngine.Vector2( 2040,1540 );
	/// <summary>
	/// Half of VIEWPORT_WIDTH by VIEWPORT_HEIGHT (1280 x 720).
	/// </summary>
	public static UnityEngine.Vector2 SCREEN_CENTER = new UnityEngine.Vector2( 640,360 );
	
	
	/// <summary>
	/// Both smoothing constants are also placed in rand_blend at the positions where 0.4 and 0.6
	/// fall, so that table keeps its even 0.1 spacing.
	/// </summary>
	public const float smooth_in = 0.4f;//magic number related to smoothstep
	public const float smooth_out = 0.6f;//magic number related to smoothstep; 1 - smooth_in
	/// <summary>
	/// PI/36 is five degrees in radians, so a full circle takes 72 of these segments.
	/// </summary>
	public static float ARC_SEGMENT = Mathf.PI/36;
	private const float LINE_THICKNESS = 8f;
	
	/// <summary>
	/// Frame durations: IDEAL is one sixtieth, TOO_SLOW one thirtieth, and MINIMUM one twentieth,
	/// roughly 0.0167, 0.0333 and 0.05. FRAMETIME starts equal to IDEAL with RATIO at 1.
	/// </summary>
	public static float FRAMETIME_IDEAL = 1.0f / 60;
	public static float FRAMETIME_MINIMUM = 1.0f / 20;
	public static float FRAMETIME_TOO_SLOW = 1.0f / 30;
	public static float FRAMETIME_RATIO = 1.0f;
	public static float FRAMETIME = 1.0f / 60;
	
	public static float CHALLENGE_TIME = 180;
	
	/// <summary>
	/// Static initializers run in textual order, so CHALLENGES and SURVIVALS are set before
	/// SCOREBOARDS adds them: 5 + 5 + 1 = 11. Changing either later at runtime does not recompute
	/// SCOREBOARDS or resize arrays already sized from these values.
	/// </summary>
	public static int CHALLENGES = 5;
	public static int SURVIVALS = 5;
	public static int SCOREBOARDS = CHALLENGES + SURVIVALS + 1;

	/// <summary>
	/// Sizes char_infos; the text code starts reading it at start_index.
	/// </summary>
	public const int NUM_TEXT_CHARS = 256;
	private const float STRING_OFFSET = 0.41f;
	
	/// <summary>
	/// The fixed virtual screen size; SCREEN_CENTER, STICK_LIMIT_RIGHT and the stick defaults are
	/// expressed in these units.
	/// </summary>
	public const int VIEWPORT_WIDTH = 1280;
	public const int VIEWPORT_HEIGHT = 720;
	public const float TOP_BORDER = 50f;
	public const float SIDE_BORDER = 100f;
	public const float ARENA_MAX_WIDTH = 4080f;
	public const float ARENA_MAX_HEIGHT = 3080f;
	/// <summary>
	/// These values are radians, not degrees: DEGREES_90 is PI/2 (about 1.5708) and DEGREES_1 is
	/// PI/180, so they can go straight into Mathf trigonometry.
	/// </summary>
	public const float DEGREES_360 = 6.28318548f;
	public const float DEGREES_270 = 4.71238899f;
	public const float DEGREES_180 = 3.14159274f;
	public const float DEGREES_120 = 2.09439516f;
	public const float DEGREES_90 = 1.57079637f;
	public const float DEGREES_60 = 1.04719758f;
	public const float DEGREES_45 = 0.785398185f;
	public const float DEGREES_30 = 0.5235988f;
	public const float DEGREES_15 = 0.2617994f;
	public const float DEGREES_1 = 0.0174532924f;
	public const float DEGREES_0 = 0f;

#region ATLAS
/*****************************************************************
ATLAS CODE
*****************************************************************/
	public const int MORE_GAMES_VERSION = 0;
	/// <summary>
	/// Dimensions of the main atlas, with a fixed table of 69 coordinate entries; the smaller 512 x
	/// 512 atlas below has 9.
	/// </summary>
	public int atlas_width = 2048;
	public int atlas_height = 2048;
	public RGame.AtlasCoord[] atlas_coordinates = new RGame.AtlasCoord[69];
	
	public int atlas_width_n = 512;
	public int atlas_height_n = 512;
	public RGame.AtlasCoordN[] atlas_coordinates_n = new RGame.AtlasCoordN[9];
	
	public UnityRenderLayer url_base;
	public UnityRenderLayer url_add;
	public UnityRenderLayer url_base2;
	public UnityRenderLayer url_rr;
	public UnityRenderLayer url_base3;
	public UnityRenderLayer url_top;
	public float[] large_num_ratio = new float[10];
	
	public Material additive_material;
	public Material base_material;
	
	/// <summary>
	/// Stick anchor at (220, 600), in the lower left of the 1280 x 720 view; FLOATING_STICK starts
	/// at the screen centre (640, 360).
	/// </summary>
	public Vector2 STICK_CENTER = Vector2.right * 220f + Vector2.up * 600f;
	public Vector2 FLOATING_STICK = Vector2.right * 640f + Vector2.up * 360f;
	public bool FLOATING_DOWN;
	/// <summary>
	/// Default limits leave 200 units on the left, right and top and 100 at the bottom (720 - 620);
	/// RIGHT works out to 1280 - 200 = 1080. The constructor widens these on narrow or wide
	/// screens.
	/// </summary>
	public float STICK_LIMIT_LEFT = 200f;
	public float STICK_LIMIT_RIGHT = VIEWPORT_WIDTH - 200f;
	public float STICK_LIMIT_TOP = 200f;
	public float STICK_LIMIT_BOTTOM = 620;
	
	public Vector2 aim_draw;
	
	/// <summary>
	/// The b, n and plain atlas lookup sets each have parallel left-top, right-bottom and size
	/// arrays; none has an initializer, so all start null.
	/// </summary>
	public Vector2[] atlas_left_top_b;
	public Vector2[] atlas_right_bottom_b;
	public Vector2[] atlas_sprite_size_b;
	
	public Vector2[] atlas_left_top_n;
	public Vector2[] atlas_right_bottom_n;
	public Vector2[] atlas_sprite_size_n;
	
	public Vector2[] atlas_left_top;
	public Vector2[] atlas_right_bottom;
	public Vector2[] atlas_sprite_size;
#endregion
	
#region TEXT
/*****************************************************************
TEXT CODE
*****************************************************************/
	public Vector2[] text_left_top;
	public Vector2[] text_right_bottom;
	public Vector2[] text_width_height;
	public Vector2[] text_offset;
	public float[] text_advance;
	
	/// <summary>
	/// Mesh buffers for quads: vertex positions, texture coordinates and colours, also null by
	/// default.
	/// </summary>
	public Vector3[] vertices;
	public Vector2[] UVs;
	public Color[] colors;
	
	public int numTotalQuads;
	public int quadIndex;
	
	public float z_offset = 0.0f;
	
	private int start_index = 32;//where to begin in the RGame.NUM_TEXT_CHARS list; 32 is the space character
	
	/// <summary>
	/// One CharacterInfo slot for each of the 256 text characters.
	/// </summary>
	public CharacterInfo[] char_infos = new CharacterInfo[NUM_TEXT_CHARS];
	
	public int char_res_w = 512;
	public int char_res_h = 512;
	public int char_height = 92;
	public int char_base = 74;
#endregion
	
#region GAMECODE
/**********************************************************************
GAME CODE
**********************************************************************/
	public bool slow_frametime;
	public bool slowdown;
	
	/// <summary>
	/// The arena starts as a 1500-unit square. The bounds use the hard-coded half-width 750: left
	/// 2040 - 750 = 1290, right 2790, top 1540 - 750 = 790, bottom 2290. Changing arena_width's
	/// initial value does not move these. Top has the smaller y value, so y grows downward in arena
	/// space.
	/// </summary>
	public float arena_width = 1500.0f;
	public float arena_height = 1500.0f;
	public float arena_corner = 200.0f;
	public float arena_left = ARENA_CENTER.x - 750f;
	public float arena_right = ARENA_CENTER.x + 750f;
	public float arena_top = ARENA_CENTER.y - 750f;
	public float arena_bottom = ARENA_CENTER.y + 750f;
	
	/// <summary>
	/// The next_ and prev_ arena values start equal to the current arena and to a camera scale of
	/// 1.
	/// </summary>
	public float next_arena_width = 1500.0f;
	public float next_arena_height = 1500.0f;
	public float next_arena_corner = 200.0f;
	public float next_camera_scale = 1.0f;
	public float prev_arena_width = 1500.0f;
	public float prev_arena_height = 1500.0f;
	public float prev_arena_corner = 200.0f;
	public float prev_camera_scale = 1.0f;
	
	public Stats stats;
	public Achievements achievements;
	
#region COLORS
	/// <summary>
	/// Components are 0-255 channel values divided by 255, e.g. 30f/255 is about 0.118. The
	/// three-argument Color constructor leaves alpha at 1.
	/// </summary>
	public Color C_blue0 = 			new Color( 0.0f,	0.0f,	30f/255 );
	public Color C_blue1 = 			new Color( 0.0f,	0.0f,	50f/255 );
	public Color C_blue2 = 			new Color( 2f/255,	2f/255,	95f/255 );
	public Color C_blue2h = 		new Color( 5f/255,	5f/255,	120f/255 );
	public Color C_blue3 = 			new Color( 8f/255,	8f/255,	145f/255 );
	public Color C_blue4 = 			new Color( 12f/255,	12f/255,220f/255 );
	public Color C_blue4s = 		new Color( 40f/255,	20f/255,200f/255 );
	public Color C_blue5 = 			new Color( 40f/255,	40f/255,240f/255 );
	public Color C_blue5h = 		new Color( 60f/255,	50f/255,250f/255 );
	public Color C_blue6 = 			new Color( 70f/255,	70f/255,255f/255 );
	
	/// <summary>
	/// Same numbers as the C_blue set, but Color is a struct, so this P_ palette can be reassigned
	/// without changing the C_ values.
	/// </summary>
	public Color P_blue0 = 			new Color( 0.0f,	0.0f,	30f/255 );
	public Color P_blue1 = 			new Color( 0.0f,	0.0f,	50f/255 );
	public Color P_blue2 = 			new Color( 2f/255,	2f/255,	95f/255 );
	public Color P_blue2h = 		new Color( 5f/255,	5f/255,	120f/255 );
	public Color P_blue3 = 			new Color( 8f/255,	8f/255,	145f/255 );
	public Color P_blue4 = 			new Color( 12f/255,	12f/255,220f/255 );
	public Color P_blue4s = 		new Color( 40f/255,	20f/255,200f/255 );
	public Color P_blue5 = 			new Color( 40f/255,	40f/255,240f/255 );
	public Color P_blue5h = 		new Color( 60f/255,	50f/255,250f/255 );
	public Color P_blue6 = 			new Color( 70f/255,	70f/255,255f/255 );
	
	public Color C_orange1 = 		new Color( 45f/255,	20f/255,0f );
	public Color C_orange2 = 		new Color( 85f/255,	40f/255,0f );
	public Color C_orange3 = 		new Color( 130f/255,60f/255,0f );
	public Color C_orange4 = 		new Color( 180f/255,90f/255,0f );
	public Color C_orange5 = 		new Color( 195f/255,100f/255,10f/255 );
	public Color C_orange6 = 		new Color( 235f/255, 190f/255, 30f/255 );
	public Color C_orange7 = 		new Color( 255f/255,210f/255,60f/255 );
	
	public Color C_yellow3 = 		new Color( 160f/255,160f/255,0 );
	public Color C_yellow4 = 		new Color( 195f/255,195f/255,5f/255 );
	public Color C_yellow5 = 		new Color( 230f/255,230f/255,10f/255 );
	public Color C_yellow6 = 		new Color( 250f/255,255f/255,20f/255 );
	public Color C_yellow7 = 		new Color( 255f/255,255f/255,80f/255 );
	
	public Color C_red1 = 			new Color( 55f/255,	0.0f,	0.0f );
	public Color C_red2 = 			new Color( 90f/255,	0.0f,	0.0f );
	public Color C_red3 = 			new Color( 140f/255,0.0f,	0.0f );
	public Color C_red4 = 			new Color( 200f/255,5f/255,0.0f );
	public Color C_red5 = 			new Color( 255f/255,10f/255,0.0f );
	
	
	public Color C_pink1 = 			new Color( 65f/255,	0.0f,	50f/255 );
	public Color C_pink2 = 			new Color( 110f/255,0.0f,	95f/255 );
	public Color C_pink3 = 			new Color( 155f/255,0.0f,	140f/255 );
	public Color C_pink4 = 			new Color( 200f/255,5f/255,185f/255 );
	public Color C_pink5 = 			new Color( 235f/255,70f/255,215f/255 );
	public Color C_pink6 = 			new Color( 255f/255,140f/255,235f/255 );
	
	public Color C_white4 = new Color( 215f/255,215f/255,215f/255 );
	public Color C_white5 = new Color( 235f/255,235f/255,235f/255 );
	public Color C_white6 = new Color( 250f/255,250f/255,250f/255 );
	public Color C_white7 = new Color( 255f/255,255f/255,255f/255 );
	
	public Color C_aqua2 = new Color( 0.0f,100f/255,120f/255 );
	public Color C_aqua3 = new Color( 10f/255,140f/255,160f/255 );
	public Color C_aqua3s = new Color( 0.0f,150f/255,170f/255 );
	public Color C_aqua4 = new Color( 40f/255,180f/255,200f/255 );
	public Color C_aqua5 = new Color( 80f/255,210f/255,230f/255 );
	public Color C_aqua6 = new Color( 150f/255,240f/255,255f/255 );
	
	public Color C_black = new Color( 0f,0f,0f );
#endregion

#region GLOBALS
	/// <summary>
	/// Both tables have 12 entries, so one index pairs a score threshold with a word: index 2 gives
	/// 2500 and "Superb".
	/// </summary>
	public int[] practice_recent_cutoff = new int[]{ 0, 1000, 2500, 5000, 10000, 25000, 50000, 100000, 250000, 500000, 1000000, 2500000 };
	public string[] practice_recent_word = new string[]{ "Nice", "Great", "Superb", "Excellent", "Awesome", "Fantastic", "Wonderful", "Astonishing", "Incredible", "Amazing", "Spectacular", "Unbelieavable" };
	public float fade_fill;
	
	public Random random;
	
	public int bloom_settings;
	
	public float pulse;
	public float pulse_out;
	public float boost_up;
	
	public bool practice;
	public int wave_num;
	public int challenge;
	public bool survival;
	public float c_timer;
	public float c_speed;
	public int enemies_killed;
	public int enemies_killed_total;
	public bool save_scoreboard;
	public int sparks;
	public int combo_biggest;
	public int combos_10plus;
	public int combos_50plus;
	/// <summary>
	/// Five slots for each of the 11 scoreboards, 55 in total.
	/// </summary>
	public long[] recent_scores = new long[SCOREBOARDS * 5];
	public int[] recent_combos_10plus = new int[10];
	public string friend_name = string.Empty;
	public long friend_score;
	public string player_name = "FIREBALL";
	public long player_score;
	public int player_combo;
	/// <summary>
	/// Both challenge tables are sized from CHALLENGES, one entry per challenge.
	/// </summary>
	public long[] challenge_scores = new long[RGame.CHALLENGES];
	public int[] challenge_combo = new int[RGame.CHALLENGES];
	/// <summary>
	/// Five profile names start as empty strings rather than null.
	/// </summary>
	public string[] player_profiles = new string[]{ string.Empty, string.Empty, string.Empty, string.Empty, string.Empty };
	public string old_name = string.Empty;
	public bool cheats;
	
	public bool paused;
	public bool half_speed;
	public bool option_sfx;
	public bool option_music;
	public bool option_vsync;
	public bool option_xcam;
	public bool pause_hide;
	public int option_volume_sfx;
	public int option_volume_music;
	public bool first_waves = true;
	public bool first_survival = true;
	public bool first_challenge = true;
	
	public float timer1;
	public float timer2;
	public bool running_slow;
	public int frame_counter_2;
	public int frame_counter_3;
	public int frame_counter_4;
	public bool reduced_effects;
	
	/// <summary>
	/// Starts at -1, outside any array index range, as do menu_ui, pause_ui, ui_how_to_play and the
	/// menu selection fields below.
	/// </summary>
	public int blackhole_num = -1;
	
	public bool more_games_new;
	public int more_games_version;
	
	public bool rate_the_game_done;
	public int rate_the_game_time = 900;
	
	public bool mouse_locked;
	public bool mouse_moved;
	public Vector2[] mouse_position = new Vector2[4];
	public RaycastHit raycast_hit;
	
	public Vector2 aim_pos = Vector2.zero;
	public int aim_sensitivity = 2;
	public int aim_type;
	public bool show_controls = true;
	
	public int control_type;
	public int tilt_sensitivity = 2;
	public int tilt_angle = 1;
	
	public int color_scheme;
	
	public float used_meltdown_time;
	
	/// <summary>
	/// On narrow screens the constructor lowers aim_full from 90 to 65; aim_dead stays 10.
	/// </summary>
	public float aim_max = 1.4f;
	public float aim_full = 90f;
	public float aim_dead = 10f;
	public int aim_buffer = 1;
	/// <summary>
	/// Four buffer limits rising from 1.2 to 3.
	/// </summary>
	public float[] aim_buffer_max = new float[]{ 1.2f, 1.55f, 2.1f, 3f };
	public bool using_mouse;
	public bool[] alternating;
	
	/// <summary>
	/// The d_ tuning values and their _min and _max variants have no initializers, so all start at
	/// 0.
	/// </summary>
	public float d_spawn_swarm;
	public float d_spawn_bomb;
	public float d_spawn_hunter;
	public float d_spawn_shell;
	public float d_spawn_blackhole;
	public int d_max_non_bombs;
	public int d_swarm_min_spawn;
	public int d_swarm_max_spawn;
	public int d_shell_spawns;
	public float d_swarm_move;
	public float d_hunter_move;
	public float d_shell_move;
	public int d_kill_goal;
	public float d_player_move;
	public float d_player_acc;
	
	public float d_spawn_swarm_max;
	public float d_spawn_bomb_max;
	public float d_spawn_hunter_max;
	public float d_spawn_shell_max;
	public float d_spawn_blackhole_max;
	public float d_swarm_move_max;
	public float d_hunter_move_max;
	public float d_shell_move_max;
	public float d_player_move_max;
	public float d_player_acc_max;
	public float d_spawn_swarm_min;
	public float d_spawn_bomb_min;
	public float d_spawn_hunter_min;
	public float d_spawn_shell_min;
	public float d_spawn_blackhole_min;
	public float d_swarm_move_min;
	public float d_hunter_move_min;
	public float d_shell_move_min;
	public float d_player_move_min;
	public float d_player_acc_min;
	public float d_boost;
	
	public int sound_spawn;
	public int sound_hit;
	public int sound_shield;
	public int sound_small_die;
	public int sound_large_die;
	public int sound_bomb_die;
	public int sound_drone_spawn;
	public int sound_player_shield;
	
	/// <summary>
	/// Music fade and volume start at full (1).
	/// </summary>
	public float music_fade = 1f;
	public float music_volume = 1f;
	
	public float achieve_timer;
	public long score_total;
	public long score_recent;
	public float score_recent_fade;
	public float wave_change_fade;
	public float scoreboard_change_fade;
	
	private bool used_tilt;
	private bool used_stick;
#endregion
	
#region MANAGERS
	public ParticleManager[] particle_manager;
	public PlayerManager player_manager;
	public EnemyManager enemy_manager;
	public ItemManager item_manager;
	public SpawnManager spawn_manager;
	public CellManager cell_manager;
	public UIManager[] ui_manager;
	
	public InputManager input;
	public UnityAudioLayer audio;
	
	public Camera camera;
	
	/// <summary>
	/// game_state and next_game_state start at the enum's default value; sub_state and state_timer
	/// start at 0.
	/// </summary>
	public GameState game_state;
	public GameState next_game_state;
	public int sub_state;
	public float state_timer;
#endregion
#endregion
	
	public UnityManager game_manager;
	public bool extra_particles;
	
	public int stage_select;
	public int menu_ui = -1;
	public int menu_state;
	
	public string sb_status = string.Empty;
	public int sb_last_page = 1;
	public int sb_page;
	public int sb_state;
	/// <summary>
	/// Rank labels 1 to 10 and ten empty names are preset, so a scoreboard page of ten rows holds
	/// no null strings.
	/// </summary>
	public int[] sb_rank = new int[]{ 1, 2, 3, 4, 5, 6, 7, 8, 9, 10 };
	public long[] sb_scores = new long[10];
	public int[] sb_extras = new int[10];
	public string[] sb_names = new string[]{ string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty };
	public bool show_challenge_info;
	
	public float ending_fade;
	public float credit_timer;
	
	public float wave_timer;
	public bool finished;
	
	public bool how_to_play;
	public int how_to_play_stage;
	
	public bool show_tutorial;
	public bool tutorial_nova = true;
	public bool tutorial_meltdown = true;
	public bool tutorial_used_meltdown = true;
	public bool tutorial_how_to_play = true;
	
	public int ui_how_to_play = -1;
	
	public float bg_rot;
	
	public int next_c_time;
	public bool pause_menu = true;
	public int mouse_menu_selection = -1;
	public int menu_selection = -1;
	
	public int pause_state;
	public float pause_timer;
	public int pause_ui = -1;
	
	public int temp_wave;
	public int bg_color;
	public float bg_flash;
	public float death_filter;
	public float purple_flash;
	public float orange_flash;
	
	public Color C_bg;
	
	public float brightness_overload;
	/// <summary>
	/// Twenty entries: the sequence 0 to 0.9 in steps of 0.1 written twice, with smooth_in and
	/// smooth_out in slots 4, 6, 14 and 16.
	/// </summary>
	public float[] rand_blend = new float[]{ 0, 0.1f, 0.2f, 0.3f, RGame.smooth_in, 0.5f, RGame.smooth_out, 0.7f, 0.8f, 0.9f,
		0, 0.1f, 0.2f, 0.3f, RGame.smooth_in, 0.5f, RGame.smooth_out, 0.7f, 0.8f, 0.9f };
	
	/// <summary>
	/// Construction order matters because every manager receives this RGame and can reach the
	/// fields set before it was built.
	/// </summary>
	public RGame( UnityManager gm ) {
		game_manager = gm;
		// The audio layer and InputManager are set up before InitializeGlobals runs.
		audio = game_manager.audio_layer_script;
		input = new InputManager(this);

		// At this point particle_manager, the gameplay managers, camera and ui_manager are all
		// still null.
		InitializeGlobals();
		
		// One ParticleManager for each ParticleType below NUM_PARTICLE_TYPES, capped by
		// ParticleManager.max_pt for that type; max_pt needs at least NUM_PARTICLE_TYPES entries
		// or indexing throws.
		particle_manager = new ParticleManager[(int)ParticleType.NUM_PARTICLE_TYPES];
		for( int i = 0; i < (int)ParticleType.NUM_PARTICLE_TYPES; ++i ) {
			particle_manager[i] = new ParticleManager( (ParticleType)i, this, ParticleManager.max_pt[i] );
		}
		
		// Created in this order, each sharing this instance; the camera comes last.
		player_manager = new PlayerManager(this);
		enemy_manager = new EnemyManager(this);
		item_manager = new ItemManager(this);
		spawn_manager = new SpawnManager(this);
		cell_manager = new CellManager(this);
		camera = new Camera(this);
		
		// All three UIManagers are constructed before any is initialized, so when Initialize(i)
		// runs on one, every ui_manager slot is already filled.
		ui_manager = new UIManager[3];
		for( int i = 0; i < 3; ++i ) {
			ui_manager[i] = new UIManager(this);
		}
		for( int i = 0; i < 3; ++i ) {
			ui_manager[i].Initialize(i);
		}
		
		paused = false;
		
		// Narrow screens get 50-unit vertical margins (150 at the top, 720 - 670 at the bottom)
		// and a shorter aim_full of 65.
		if( UnityManager.screen_narrow ) {
			STICK_LIMIT_TOP = 150f;
			STICK_LIMIT_BOTTOM = 670f;
			aim_full = 65f;
		}
		// Wide screens pull the horizontal limits out by 110 each: left 200 becomes 90 and right
		// 1080 becomes 1190. This check is separate from the narrow one, so both adjustments apply
		// if both flags are set.
		if( UnityManager.screen_wide ) {
			STICK_LIMIT_LEFT -= 110f;
			STICK_LIMIT_RIGHT += 110f;
		}
		
		// Only an ipowerful value above 1 turns on extra particles; otherwise extra_particles
		// keeps its default of false.
		if( game_manager.ipowerful > 1 ) {
			extra_particles = true;
		}
		
	}
}
}
