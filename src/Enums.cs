/*
 * enums
 */

namespace Ralvelia
{
	/// <summary>
	/// Members take consecutive values from zero, so each value is the member's position, and the
	/// NUM_ member after the last real entry equals the count of entries above it.
	/// </summary>
	public enum UpgradeType
	{
		WEAPON_FIRING = 0,
		WEAPON_DAMAGE,		// 1
		FOURWAY_BOUNCE,		// 2
		PULSE_HOMING,		// 3
		BALLISTICS_COOLING,	// 4
		BALLISTICS_SUPER,	// 5
		BOMB_BIG,			// 6
		BOMB_REMOTE,		// 7
		SHIP_SPEED,			// 8
		
		/// <summary>
		/// With the eight upgrades above numbered 0 to 8, this count is 9; a new upgrade added
		/// above it raises the count by one.
		/// </summary>
		NUM_TYPES			// 9
	};

	/// <summary>
	/// Values follow declaration order, so putting a member in the middle shifts the number of
	/// every member after it.
	/// </summary>
	public enum UIElementType
	{
		BOOST_METER = 0,
		LEVEL_PROGRESS,
		SCORE_TOTAL,
		COMBO_METER,
		COMBO_METER2,
		PAUSE_MENU,
		LEVEL_UP,

        RALVELIA,
        FIREBALL,
        MAIN_MENU,
        JUST_TEXT,
        JUST_TEXT_MINOR,
        WAVE_SELECT,
        CHALLENGE_SELECT,
        CREDIT,
        CREDIT_TITLE,
        HOW_TO_PLAY,
        HOW_TO_PLAY2,
        HOW_TO_PLAY3,
        DIFFICULTY_SELECT,
        DEATH,
        DEATH_SCORES,
        GAME_FINISHED,
        MORE_GAMES,
        GRAPHICS_MENU,
        ACHIEVEMENT_ADD,
        ACHIEVEMENT_MENU,
        OPTIONS_MENU,
        SURVIVAL_SELECT,
        READY_GO,
		
		/// <summary>
		/// Counting the entries from BOOST_METER at 0 to READY_GO at 29 gives 30.
		/// </summary>
		NUM_UIELEMENT_TYPES	// 30
	};

	public enum ItemType
	{
		EXIT = 0,
		SUPERSPARK,		// 1
		SPARK,			// 2
		BLACKHOLE,		// 3
		
		NUM_ITEM_TYPES,	// 4
	};
	
	public enum EntityType
	{
		/// <summary>
		/// NONE is member 0, so a zeroed EntityType value reads as NONE, and NUM_ENTITY_TYPES
		/// counts it among the four.
		/// </summary>
		NONE = 0,
		PLAYER,		// 1
		ITEM,		// 2
		ENEMY,		// 3,
		
		NUM_ENTITY_TYPES	// 4
	};
	
	public enum EnemyType
	{
		SWARM = 0,
		SHELL,		// 1
		BOMB,		// 2
		HUNTER,		// 3
		/// <summary>
		/// NONE comes before the count member, so NUM_ENEMY_TYPES counts it and is 5, not 4.
		/// </summary>
		NONE,		// 4
		
		NUM_ENEMY_TYPES,	// 5
	}

	public enum UILayerTypes
	{
		BACK = 0,
        FRONT,
        PAUSE,
		
		/// <summary>
		/// BACK, FRONT and PAUSE are 0 to 2, so this count is 3.
		/// </summary>
		NUM_LAYER_TYPES
	};
	
	/// <summary>
	/// Unlike most enums here, GameState has no count member; GS_ENDING is its last value, 10.
	/// </summary>
	public enum GameState
	{
        GS_MAIN_MENU = 0,
        GS_OPTIONS,
        GS_GRAPHICS,
        GS_MORE_GAMES,
        GS_ACHIEVEMENTS,
		GS_WAVES_SELECT,
        GS_CHALLENGE_SELECT,
        GS_DIFFICULTY_SELECT,
        GS_SURVIVAL_SELECT,
        GS_GAMEPLAY,
		GS_ENDING
	};
	
	public enum GameSubState
	{
		NEW_GAME = 0,
		RESPAWN,		// 1
		SPAWN_WAVE,		// 2
		HOW_TO_PLAY,	// 3
		GAMEPLAY,		// 4
		WAVE_DONE,		// 5
		PLAYER_DEAD,	// 6
        FINISHED,       // 7
        /// <summary>
        /// RESPAWN_WAIT comes after FINISHED, so existing values 0 to 7 keep their numbers.
        /// </summary>
        RESPAWN_WAIT    // 8
	};
	
	public enum CameraShakeType
	{
		PLAYER_HIT = 0,
		BIG_EXPLOSION,	// 1
		ENEMY_DIE,		// 2
		BOSS_DIE,		// 3
		TRAP,			// 4
		
		NUM_CAMERA_SHAKE_TYPES	//5
	}

    /// <summary>
    /// The first sixteen members run from 0 to 15; the three below continue at 16, 17 and 18.
    /// </summary>
    public enum AchieveType
    {
        COUNT_TOTAL_SCORE = 0,
        COUNT_PLAYTIME,
        COUNT_KILLS,
        COUNT_SPARKS,
        COUNT_NOVAS,
        COUNT_DEATHS,
        COUNT_COMBO_50,
        COUNT_COMBO_100,
        COUNT_COMBO_200,
        HIGHEST_COMBO,
        SURVIVAL_VARIETY_SCORE,
        SURVIVAL_HIGHEST_SCORE,
        SURVIVAL_COMPOSITE,
        COUNTDOWN_VARIETY_SCORE,
        COUNTDOWN_HIGHEST_SCORE,
        COUNTDOWN_COMPOSITE,

        COUNTDOWN_FINISH,
        WAVES_FINISH,
        WAVES_HIGHEST_SCORE,

        /// <summary>
        /// Nineteen achievements come before this member, so its value is 19.
        /// </summary>
        NUM_ACHIEVEMENTS   // 19
    } ;

    public enum StringOffset
    {
        LEFT = 0,
        CENTER,
        RIGHT,
        /// <summary>
        /// LEFT, CENTER and RIGHT are 0, 1 and 2, making this count 3.
        /// </summary>
        NUM_STRING_OFFSTYPES
    } ;

    public enum ParticleType
    {
        BG_CIRCLE = 0,
        BG_CONE,
        COLD_STREAK,
        ICE_SPARK,
        HOT_STREAK,
        HOT_SPARK,
        PLAYER_SPARK,
        SPARKLE,
        SLASH,
        RING,
        /// <summary>
        /// The ten particle kinds above are 0 to 9, so this count is 10.
        /// </summary>
        NUM_PARTICLE_TYPES

    } ;


    // atlas enums
    enum AtlasIndex
    {
        /// <summary>
        /// No access modifier is given, so this enum is internal to its assembly; TUT_NOVA, the
        /// last of its 69 members, is 68.
        /// </summary>
        DOT_GLOW2 = 0,
        ENEMY_BURST1,
        ENEMY_BURST1H,
        ENEMY_ICECUBE1,
        ENEMY_ICECUBE1H,
        ENEMY_SHELL2,
        ENEMY_SHELL2H,
        ENEMY_SNOWBALL1,
        ENEMY_SNOWBALL1H,
        FIREBALL_LOGO1,
        FIREBALL_LOGO2,
        FIREBALL_LOGO3,
        FIREBALL_LOGO4,
        FX_BEAM1,
        FX_EXPLOSION1,
        FX_HOT_SPARK1,
        FX_RING3,
        FX_RING4,
        GRADIENT_CIRCLE,
        GRADIENT_CIRCLE_MID,
        HOT_STREAK1,
        ITEM_BLACKHOLE1,
        ITEM_BLACKHOLE1H,
        RADIAN_LOGO1,
        STREAK1,
        STREAK1_GLOW,
        STREAK2,
        STREAK2_GLOW,
        STREAK3,
        STREAK3_GLOW,
        UI_BOX128,
        UI_BOXGRADIENT2,
        UI_BOXGRADIENT3,
        UI_CIRCLE128,
        UI_CIRCLE256,
        UI_RING_GRADIENT,
        UI_RING_GRADIENT2,
        UI_RING_GRADIENT3,
        UI_RING_INVERTED2,
        GAMEFONT_0,
        CIRCLE_GLOW1,
        CIRCLE_GLOW2,
        RING1,
        RING2,
        RALVELIA_TITLE1,
        ICE_SHARD1,
        ICE_SHARD2,
        ICE_SHARD3,
        ICE_SHARD4,
        BORDER_BARS,
        TICK_ANGLE,
        GIANT0,
        GIANT1,
        GIANT2,
        GIANT3,
        GIANT4,
        GIANT5,
        GIANT6,
        GIANT7,
        GIANT8,
        GIANT9,
        RG_LOGO3,
        GC_ICON,
        TUT_CONTROLS2,
        TUT_CONTROLS1,
        TUT_MELTDOWN,
        TUT_BOMB,
        TUT_SPARKS,
        TUT_NOVA
    };

    // atlasN does not contain all of atlas
    enum AtlasIndexN
    {
        /// <summary>
        /// Values here are counted separately from AtlasIndex, so ENEMY_BURST1N is 0 even though
        /// ENEMY_BURST1 is 1 in that enum.
        /// </summary>
        ENEMY_BURST1N = 0,
        ENEMY_ICECUBE1N,
        ENEMY_SHELL2N,
        ENEMY_SNOWBALL1N,
        ITEM_BLACKHOLE1N,
        ICE_SHARD1N,
        ICE_SHARD2N,
        ICE_SHARD3N,
        ICE_SHARD4N
    }
}
