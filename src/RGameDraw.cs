/*
 * Turns game state into quads each frame. LoadAtlas must run first: it fills the UV rectangles and
 * sizes of every atlas cell and font glyph that the draw helpers read. DrawFrame begins all six
 * layers, points draw_layer at one layer before each group of draws, then ends them all. Every
 * helper funnels into DrawQuadRotated, which adds to whichever layer draw_layer names, so the
 * layer in force when a helper runs decides where its quads go.
 */
using UnityEngine;

namespace Ralvelia
{
	// The frame's drawing: quads for the render layers, from the atlas and font data.
	// The world layers (url_base, url_add, url_base2) take world positions, the others the 1280x720 screen (y down).
	public partial class RGame
	{
		public const int ATLAS_CELL = 128;
		public const int FONT_COLUMNS = 20;

		public UnityRenderLayer draw_layer;

		public void LoadAtlas()
		{
			atlas_left_top = new Vector2[atlas_coordinates.Length];
			atlas_right_bottom = new Vector2[atlas_coordinates.Length];
			atlas_sprite_size = new Vector2[atlas_coordinates.Length];
			atlas_sprite_size_b = new Vector2[atlas_coordinates.Length];
			for (int i = 0; i < atlas_coordinates.Length; i++)
			{
				// Cells are numbered row by row over atlas_width / ATLAS_CELL columns: with
				// atlas_width 1024 there are 8 columns, so index 10 sits at left 256, top 128.
				atlas_coordinates[i].left = (i % (atlas_width / ATLAS_CELL)) * ATLAS_CELL;
				atlas_coordinates[i].top = (i / (atlas_width / ATLAS_CELL)) * ATLAS_CELL;
				// UVs are the cell's corners divided by the atlas size, giving 0..1 across the
				// texture.
				atlas_left_top[i] = new Vector2((float)atlas_coordinates[i].left / atlas_width, (float)atlas_coordinates[i].top / atlas_height);
				atlas_right_bottom[i] = new Vector2((float)(atlas_coordinates[i].left + ATLAS_CELL) / atlas_width, (float)(atlas_coordinates[i].top + ATLAS_CELL) / atlas_height);
				atlas_sprite_size[i] = new Vector2(ATLAS_CELL, ATLAS_CELL);
				// Every sprite is one square cell, so every sprite size is 128 by 128 and every
				// size_b is (1, 1).
				atlas_sprite_size_b[i] = atlas_sprite_size[i] / ATLAS_CELL;
			}

			atlas_sprite_size_n = new Vector2[atlas_coordinates_n.Length];
			for (int i = 0; i < atlas_coordinates_n.Length; i++)
			{
				atlas_sprite_size_n[i] = new Vector2(ATLAS_CELL, ATLAS_CELL);
			}

			for (int i = 0; i < 10; i++)
			{
				// With square cells each of these ratios comes out as 1.
				large_num_ratio[i] = atlas_sprite_size[(int)AtlasIndex.GIANT0 + i].x / atlas_sprite_size[(int)AtlasIndex.GIANT0 + i].y;
			}

			// the font: a grid of FONT_COLUMNS glyphs a row from start_index, on the GAMEFONT_0 sprite
			text_left_top = new Vector2[NUM_TEXT_CHARS];
			text_right_bottom = new Vector2[NUM_TEXT_CHARS];
			text_width_height = new Vector2[NUM_TEXT_CHARS];
			text_offset = new Vector2[NUM_TEXT_CHARS];
			text_advance = new float[NUM_TEXT_CHARS];
			float cell_w = (float)char_res_w / FONT_COLUMNS;
			for (int c = start_index; c < NUM_TEXT_CHARS; c++)
			{
				// The glyph at offset 22 past start_index lands at column 2, row 1.
				int col = (c - start_index) % FONT_COLUMNS;
				int row = (c - start_index) / FONT_COLUMNS;
				text_advance[c] = cell_w;
				// Rows that do not fit within char_res_h keep a zero size, so DrawString moves
				// past them without drawing.
				if ((row + 1) * char_height <= char_res_h)
				{
					// Glyph UVs are relative to the font texture; DrawString maps them into the
					// GAMEFONT_0 sprite's rectangle.
					text_left_top[c] = new Vector2(col * cell_w / char_res_w, (float)(row * char_height) / char_res_h);
					text_right_bottom[c] = new Vector2((col + 1) * cell_w / char_res_w, (float)((row + 1) * char_height) / char_res_h);
					text_width_height[c] = new Vector2(cell_w, char_height);
				}
			}
		}

		public void CreateRenderLayers(Material ui_material)
		{
			// The second argument is each layer's capacity. Only url_add takes the additive
			// material, and SetAdditive can switch it to the base one.
			url_base = new UnityRenderLayer(base_material, 64);
			url_add = new UnityRenderLayer(additive_material, 4096);
			url_base2 = new UnityRenderLayer(base_material, 2048);
			url_rr = new UnityRenderLayer(ui_material, 16);
			url_base3 = new UnityRenderLayer(ui_material, 4096);
			url_top = new UnityRenderLayer(ui_material, 4096);
		}

		public void SetAdditive(bool additive)
		{
			url_add.material = additive ? additive_material : base_material;
		}

		public void DrawFrame()
		{
			// Every layer begins before any drawing and ends after all of it, because draw_layer
			// moves between them during the frame.
			url_base.Begin();
			url_add.Begin();
			url_base2.Begin();
			url_rr.Begin();
			url_base3.Begin();
			url_top.Begin();

			if (game_state == GameState.GS_GAMEPLAY)
			{
				draw_layer = url_base;
				DrawArena();

				draw_layer = url_add;
				for (int i = 0; i < ItemManager.MAX_ITEMS; i++)
				{
					Item it = item_manager.item[i];
					if (it.alive)
					{
						// Each item draws its second sprite first, so the main one lands on top of
						// it.
						DrawSpriteRotated(it.position, it.scale2, it.rotation, Faded(it.color2, it.alpha), it.texture_index2);
						DrawSpriteRotated(it.position, it.scale, it.rotation, Faded(it.color, it.alpha), it.texture_index);
					}
				}
				for (int i = 0; i < EnemyManager.MAX_ENEMIES; i++)
				{
					Enemy e = enemy_manager.enemy[i];
					if (e.alive)
					{
						// e.scale is divided by the sprite's width, making it a multiple of the
						// sprite's own size: 64 on a 128 sprite gives 0.5. The second sprite also
						// multiplies its alpha by pulse_out.
						DrawSpriteRotated(e.position, e.scale / atlas_sprite_size[e.texture_index].x, e.rotation, Faded(e.color, e.alpha), e.texture_index);
						DrawSpriteRotated(e.position, e.scale / atlas_sprite_size[e.texture_index2].x, e.rotation, Faded(e.color2, e.alpha * e.pulse_out), e.texture_index2);
					}
				}
				for (int i = 0; i < PlayerManager.MAX_PLAYERS; i++)
				{
					Player p = player_manager.player[i];
					if (p.alive)
					{
						DrawSpriteRotated(p.position, Vector2.one * 0.6f, p.rotation, Color.Lerp(C_orange5, C_yellow6, pulse_out), (int)AtlasIndex.CIRCLE_GLOW1);
						DrawSpriteRotated(p.position, Vector2.one * 0.3f, p.rotation, C_yellow7, (int)AtlasIndex.DOT_GLOW2);
					}
				}
				for (int i = 0; i < particle_manager.Length; i++)
				{
					particle_manager[i].Draw();
				}

				draw_layer = url_rr;
				// The stick shows only while unpaused: for control type 0 at STICK_CENTER, or for
				// type 1 at FLOATING_STICK while the floating stick is down.
				if (!paused && control_type < 2 && (control_type == 0 || FLOATING_DOWN))
				{
					Vector2 stick = control_type == 0 ? STICK_CENTER : FLOATING_STICK;
					// The knob sits away from the stick by aim_pos divided by aim_sensitivity. The
					// ring's half size is aim_full and the knob's is 0.4 of it.
					aim_draw = stick + aim_pos / aim_sensitivity;
					DrawQuadUI(stick, aim_full, aim_full, C_blue4, 0.4f, (int)AtlasIndex.UI_RING_GRADIENT);
					DrawQuadUI(aim_draw, aim_full * 0.4f, aim_full * 0.4f, C_blue5, 0.6f, (int)AtlasIndex.UI_CIRCLE128);
				}
			}

			draw_layer = url_base2;
			ui_manager[0].Draw();
			draw_layer = url_base3;
			ui_manager[1].Draw();
			draw_layer = url_top;
			ui_manager[2].Draw();

			url_base.End();
			url_add.End();
			url_base2.End();
			url_rr.End();
			url_base3.End();
			url_top.End();
		}

		public void DrawArena()
		{
			// The border colour moves from blue to orange as bg_flash goes from 0 to 1; each bar
			// has a half thickness of 4 along its edge.
			Color c = Color.Lerp(C_blue4, C_orange5, bg_flash);
			DrawQuadUI(new Vector2(ARENA_CENTER.x, arena_top), arena_width * 0.5f, 4f, c, 1f, (int)AtlasIndex.BORDER_BARS);
			DrawQuadUI(new Vector2(ARENA_CENTER.x, arena_bottom), arena_width * 0.5f, 4f, c, 1f, (int)AtlasIndex.BORDER_BARS);
			DrawQuadUI(new Vector2(arena_left, ARENA_CENTER.y), 4f, arena_height * 0.5f, c, 1f, (int)AtlasIndex.BORDER_BARS);
			DrawQuadUI(new Vector2(arena_right, ARENA_CENTER.y), 4f, arena_height * 0.5f, c, 1f, (int)AtlasIndex.BORDER_BARS);
		}

		public Color Faded(Color c, float alpha)
		{
			c.a *= alpha;
			return c;
		}

		// a sprite's quad: half sizes hw and hh around pos, turned by rot
		public void DrawQuadRotated(Vector2 pos, float hw, float hh, float rot, Color c, Vector2 uv_lt, Vector2 uv_rb)
		{
			// With rot 0, ax is (hw, 0) and ay is (0, hh), so the corners are pos plus (-hw, -hh),
			// (hw, -hh), (hw, hh) and (-hw, hh), in that order.
			float cos = Mathf.Cos(rot);
			float sin = Mathf.Sin(rot);
			Vector2 ax = new Vector2(cos * hw, sin * hw);
			Vector2 ay = new Vector2(-sin * hh, cos * hh);
			draw_layer.AddQuad(pos - ax - ay, pos + ax - ay, pos + ax + ay, pos - ax + ay, uv_lt, uv_rb, c);
		}

		// w and h are half sizes in pixels
		public void DrawQuadUI(Vector2 pos, float w, float h, Color color, float alpha, int tex)
		{
			DrawQuadRotated(pos, w, h, 0f, Faded(color, alpha), atlas_left_top[tex], atlas_right_bottom[tex]);
		}

		// sx and sy scale the sprite's own size
		public void DrawSpriteUI(Vector2 pos, float sx, float sy, Color color, float alpha, int tex)
		{
			// A 128 sprite with sx 0.5 spans 64 pixels, a half size of 32.
			DrawQuadRotated(pos, atlas_sprite_size[tex].x * sx * 0.5f, atlas_sprite_size[tex].y * sy * 0.5f, 0f, Faded(color, alpha), atlas_left_top[tex], atlas_right_bottom[tex]);
		}

		public void DrawSprite(Vector2 pos, Vector2 scale, Color color, int tex)
		{
			DrawSpriteRotated(pos, scale, 0f, color, tex);
		}

		public void DrawSpriteRotated(Vector2 pos, Vector2 scale, float rot, Color color, int tex)
		{
			DrawQuadRotated(pos, atlas_sprite_size[tex].x * scale.x * 0.5f, atlas_sprite_size[tex].y * scale.y * 0.5f, rot, color, atlas_left_top[tex], atlas_right_bottom[tex]);
		}

		// the sprite's two halves as rounded ends, its middle column stretched w sprite widths between them
		public void DrawSpriteBarHorizontal(Vector2 pos, float sx, float sy, float w, Color color, int tex)
		{
			// Example: a 128 sprite with w 2 and sx 1 gives a middle 256 wide and two ends 64
			// wide, centred 160 to either side of pos, 384 in all.
			float half_middle = atlas_sprite_size[tex].x * w * 0.5f;
			float end = atlas_sprite_size[tex].x * sx * 0.5f;
			float hh = atlas_sprite_size[tex].y * sy * 0.5f;
			Vector2 lt = atlas_left_top[tex];
			Vector2 rb = atlas_right_bottom[tex];
			// The middle quad samples the single texel column at the cell's centre, so it
			// stretches without repeating the ends.
			Vector2 mid_top = new Vector2((lt.x + rb.x) * 0.5f, lt.y);
			Vector2 mid_bottom = new Vector2((lt.x + rb.x) * 0.5f, rb.y);
			DrawQuadRotated(pos - Vector2.right * (half_middle + end * 0.5f), end * 0.5f, hh, 0f, color, lt, mid_bottom);
			DrawQuadRotated(pos, half_middle, hh, 0f, color, mid_top, mid_bottom);
			DrawQuadRotated(pos + Vector2.right * (half_middle + end * 0.5f), end * 0.5f, hh, 0f, color, mid_top, rb);
		}

		public void DrawStringAlignLeft(string s, Vector2 pos, float size, Color color)
		{
			DrawString(s, pos, size, color, 0f);
		}

		public void DrawStringAlignCenter(string s, Vector2 pos, float size, Color color)
		{
			DrawString(s, pos, size, color, 0.5f);
		}

		public void DrawStringAlignRight(string s, Vector2 pos, float size, Color color)
		{
			DrawString(s, pos, size, color, 1f);
		}

		// size is half the line's height; align 0 left, 0.5 centre, 1 right of pos
		public void DrawString(string s, Vector2 pos, float size, Color color, float align)
		{
			// k scales glyph pixels to the requested height: size 16 with a char_height of 32
			// gives k = 1.
			float k = size * 2f / char_height;
			float width = 0f;
			for (int i = 0; i < s.Length; i++)
			{
				// Characters past the font table count toward neither the width nor the drawing.
				if (s[i] < NUM_TEXT_CHARS)
					width += text_advance[s[i]] * k;
			}
			Vector2 font_lt = atlas_left_top[(int)AtlasIndex.GAMEFONT_0];
			Vector2 font_size = atlas_right_bottom[(int)AtlasIndex.GAMEFONT_0] - font_lt;
			Vector2 p = new Vector2(pos.x - width * align, pos.y);
			for (int i = 0; i < s.Length; i++)
			{
				int c = s[i];
				if (c >= NUM_TEXT_CHARS)
					continue;
				// Spaces and zero-width glyphs only move the pen.
				if (text_width_height[c].x > 0f && c != ' ')
				{
					Vector2 uv_lt = new Vector2(font_lt.x + text_left_top[c].x * font_size.x, font_lt.y + text_left_top[c].y * font_size.y);
					Vector2 uv_rb = new Vector2(font_lt.x + text_right_bottom[c].x * font_size.x, font_lt.y + text_right_bottom[c].y * font_size.y);
					// With a zero text_offset, the glyph's centre is p plus half its scaled size,
					// less size on y, so a full-height glyph centres on pos.y.
					Vector2 center = p + (text_offset[c] + text_width_height[c] * 0.5f) * k - Vector2.up * size;
					DrawQuadRotated(center, text_width_height[c].x * k * 0.5f, text_width_height[c].y * k * 0.5f, 0f, color, uv_lt, uv_rb);
				}
				p.x += text_advance[c] * k;
			}
		}
	}
}
