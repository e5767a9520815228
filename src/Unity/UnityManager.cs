/*
 * Boots the game from Unity and drives it once per frame. Start reads the screen's aspect ratio
 * into static flags, picks texture quality levels from ipowerful, builds the RGame and hands it
 * the materials before SetGameTextures reads them, then loads the atlas, render layers and colours
 * before Initialize. Update runs the game's logic before drawing the frame.
 */
using UnityEngine;

namespace Ralvelia
{
	// The scene's script that Unity starts: it makes the game, then updates and draws it every frame.
	public class UnityManager : MonoBehaviour
	{
		public const int TEXTURE_MIN = 0;
		public static int TEXTURE_MAX = 2;
		public static int TEXTURE_MAX_UI = 2;
		public static int itexture = 2;
		public static int itexture_ui = 2;

		public static bool screen_narrow;
		public static bool screen_wide;
		public static bool tablet;
		public static bool kamcord_on = false;

		public UnityAudioLayer audio_layer_script;
		public CameraScript camera_script;
		public Collider box;
		public UnityEngine.Camera overlay_camera;
		public int ipowerful = 1;
		public Material ui_material;
		public Material base_material;
		public Material additive_material;

		public RGame game;

		public void Start()
		{
			float aspect = (float)Screen.width / Screen.height;
			// 1280 by 720 gives 1.778, inside 16/9 ± 0.05, so neither flag is set; 4:3 gives
			// 1.333, which sets both narrow and tablet.
			screen_narrow = aspect < 16f / 9f - 0.05f;
			screen_wide = aspect > 16f / 9f + 0.05f;
			tablet = aspect < 1.5f;

			// Levels are clamped to 0..2: an ipowerful of 1 gives game level 1 and UI level 2,
			// that is textures of 1024 and 2048 pixels a side.
			TEXTURE_MAX = Mathf.Max(TEXTURE_MIN, Mathf.Min(2, ipowerful));
			TEXTURE_MAX_UI = Mathf.Max(TEXTURE_MIN, Mathf.Min(2, ipowerful + 1));
			itexture = TEXTURE_MAX;
			itexture_ui = TEXTURE_MAX_UI;

			game = new RGame(this);
			game.additive_material = additive_material;
			game.base_material = base_material;
			SetUITextures();
			SetGameTextures();
			game.LoadAtlas();
			game.CreateRenderLayers(ui_material);
			game.UpdateColorScheme();
			game.Initialize();
		}

		public void Update()
		{
			game.Update();
			game.DrawFrame();
		}

		// art is a blank placeholder: a texture of the chosen quality's size
		public void SetUITextures()
		{
			ui_material.mainTexture = new Texture2D(512 << itexture_ui, 512 << itexture_ui);
		}

		public void SetGameTextures()
		{
			game.base_material.mainTexture = new Texture2D(512 << itexture, 512 << itexture);
			// Both game materials share the one texture.
			game.additive_material.mainTexture = game.base_material.mainTexture;
		}
	}
}
