/*
 * Runs pooled visual effects. Each ParticleManager owns one type's fixed Particle array. The
 * Create helpers claim slots through NextParticle and fill them with randomised ranges. Update
 * moves, fades and grows the alive particles once a frame and recounts them. Draw hands each alive
 * particle to RGame.DrawSpriteRotated with its type's atlas texture. Particle is a struct, so
 * every change is written through the array index.
 */
using UnityEngine;

namespace Ralvelia
{
	public struct Particle
	{
		public bool alive;
		public Vector2 position;
		public Vector2 velocity;
		public Color color1;
		public Color color2;
		public Vector2 scale;
		public Vector2 start_scale;
		public float growth;		// scale per frame
		public float alpha;
		public float start_alpha;
		public float fade;			// alpha per second; below 0 it fades in
		public float rotation;
		public float rot_speed;		// per frame
		public bool falling;		// a streak well's particle dies at its well
		public Vector2 well;
	}

	// One particle type's fixed array of particles; when it is full a new particle replaces the oldest slot in turn.
	public class ParticleManager
	{
		public static int[] max_pt = new int[] { 120, 80, 200, 600, 1200, 300, 200, 120, 60, 60 };
		/// <summary>
		/// Indexed by the ParticleType cast to int: one atlas index per type, read in Draw.
		/// </summary>
		public static int[] texture_pt = new int[] { (int)AtlasIndex.GRADIENT_CIRCLE, (int)AtlasIndex.GRADIENT_CIRCLE_MID, (int)AtlasIndex.STREAK1,
			(int)AtlasIndex.ICE_SHARD1, (int)AtlasIndex.HOT_STREAK1, (int)AtlasIndex.FX_HOT_SPARK1, (int)AtlasIndex.DOT_GLOW2, (int)AtlasIndex.FX_RING3,
			(int)AtlasIndex.FX_BEAM1, (int)AtlasIndex.RING1 };

		public ParticleType type;
		public Particle[] particle;
		public int max_particles;
		/// <summary>
		/// NextParticle adds one each time it finds a free slot; Update recounts from scratch every
		/// frame.
		/// </summary>
		public int num_particles;
		public int next_particle;

		public RGame game;

		public ParticleManager(ParticleType pt, RGame g, int max)
		{
			type = pt;
			game = g;
			max_particles = max;
			particle = new Particle[max];
		}

		public void DestroyAll()
		{
			for (int i = 0; i < max_particles; i++)
			{
				particle[i].alive = false;
			}
			num_particles = 0;
		}

		// the next free slot, else the oldest one in turn
		public int NextParticle()
		{
			// The scan starts at next_particle and wraps, so slots fill in turn rather than always
			// from 0.
			for (int i = 0; i < max_particles; i++)
			{
				int j = (next_particle + i) % max_particles;
				if (!particle[j].alive)
				{
					next_particle = (j + 1) % max_particles;
					num_particles++;
					return j;
				}
			}
			// When every slot is alive, the one at next_particle is reused without changing
			// num_particles: with max 4 and next_particle 2, it returns 2 and moves on to 3.
			int oldest = next_particle;
			next_particle = (next_particle + 1) % max_particles;
			return oldest;
		}

		public int Create(Vector2 pos, Vector2 velocity, Color c1, Color c2, Vector2 scale, float growth, float fade, float alpha, float rot, float rot_speed)
		{
			int i = NextParticle();
			particle[i].alive = true;
			particle[i].position = pos;
			particle[i].velocity = velocity;
			particle[i].color1 = c1;
			particle[i].color2 = c2;
			particle[i].scale = scale;
			particle[i].start_scale = scale;
			particle[i].growth = growth;
			particle[i].fade = fade;
			particle[i].alpha = alpha;
			particle[i].start_alpha = alpha;
			particle[i].rotation = rot;
			particle[i].rot_speed = rot_speed;
			// falling is reset because a reused slot may have belonged to a streak well.
			particle[i].falling = false;
			return i;
		}

		// count particles at pos, each growing from scale by growth_min..growth_max a frame, fading fade_min..fade_max a second from alpha
		public void CreateSimpleExplosion(Vector2 pos, int count, Color c1, Color c2, float scale, float growth_min, float growth_max, float fade_min, float fade_max, float alpha)
		{
			for (int i = 0; i < count; i++)
			{
				// Each particle here starts still, at the same scale and alpha, at a random angle
				// and with no spin.
				Create(pos, Vector2.zero, c1, c2, Vector2.one * scale, Random.Range(growth_min, growth_max), Random.Range(fade_min, fade_max), alpha, Random.Range(0f, RGame.DEGREES_360), 0f);
			}
		}

		// count particles starting offset away from pos and flying outward
		public void CreateSimpleExplosionOffset(Vector2 pos, int count, Color c1, Color c2, float speed_min, float speed_max, float scale_min, float scale_max,
			float growth_min, float growth_max, float fade_min, float fade_max, float alpha, float offset)
		{
			for (int i = 0; i < count; i++)
			{
				Vector2 dir = game.RandomUnitVector();
				Create(pos + dir * offset, dir * Random.Range(speed_min, speed_max), c1, c2, Vector2.one * Random.Range(scale_min, scale_max),
					Random.Range(growth_min, growth_max), Random.Range(fade_min, fade_max), alpha, game.VectorToAngle(dir), 0f);
			}
		}

		public void CreateSimpleExplosionRot(Vector2 pos, int count, Color c1, Color c2, float scale_min, float scale_max, float growth,
			float fade_min, float fade_max, float alpha, float rot_speed_min, float rot_speed_max)
		{
			for (int i = 0; i < count; i++)
			{
				Create(pos, Vector2.zero, c1, c2, Vector2.one * Random.Range(scale_min, scale_max), growth, Random.Range(fade_min, fade_max), alpha,
					Random.Range(0f, RGame.DEGREES_360), Random.Range(rot_speed_min, rot_speed_max));
			}
		}

		// one slowly growing circle behind the action
		public void CreateBGExplosion(Vector2 pos, Color c1, Color c2, float scale_min, float scale_max, float fade_min, float fade_max, float alpha)
		{
			float scale = Random.Range(scale_min, scale_max);
			// Growth is a hundredth of the start scale a frame, so a circle of scale 2 gains 0.02
			// each frame at ratio 1.
			Create(pos, Vector2.zero, c1, c2, Vector2.one * scale, scale * 0.01f, Random.Range(fade_min, fade_max), alpha, 0f, 0f);
		}

		public void CreateBGExplosionRot(Vector2 pos, Color c1, Color c2, float rot, float rot_speed, float scale_min, float scale_max, float fade_min, float fade_max, float alpha)
		{
			float scale = Random.Range(scale_min, scale_max);
			Create(pos, Vector2.zero, c1, c2, Vector2.one * scale, scale * 0.01f, Random.Range(fade_min, fade_max), alpha, rot, rot_speed);
		}

		// shards flying out from offset around pos, turned along their flight, shrinking away
		public void CreateShardExplosion(Vector2 pos, int count, Color c1, Color c2, float speed_min, float speed_max, float scale_min, float scale_max,
			float growth_min, float growth_max, float offset)
		{
			for (int i = 0; i < count; i++)
			{
				Vector2 dir = game.RandomUnitVector();
				// Shards start anywhere between pos and offset from it, fully opaque and never
				// fading, so only shrinking through a negative growth ends them.
				Create(pos + dir * Random.Range(0f, offset), dir * Random.Range(speed_min, speed_max), c1, c2, Vector2.one * Random.Range(scale_min, scale_max),
					Random.Range(growth_min, growth_max), 0f, 1f, game.VectorToAngle(dir), 0f);
			}
		}

		// streaks starting dist away from pos and falling toward it
		public void CreateStreakWell(Vector2 pos, int count, float dist, float speed_min, float speed_max, Color c1, Color c2, float growth_min, float growth_max,
			Vector2 scale, float fade, float alpha)
		{
			for (int i = 0; i < count; i++)
			{
				Vector2 dir = game.RandomUnitVector();
				// The velocity points inward, toward pos, and the particle is marked to die at its
				// well.
				int p = Create(pos + dir * dist, dir * -Random.Range(speed_min, speed_max), c1, c2, scale, Random.Range(growth_min, growth_max), fade, alpha, game.VectorToAngle(dir), 0f);
				particle[p].falling = true;
				particle[p].well = pos;
			}
		}

		// a particle grows along its length (y), its width keeping the proportion;
		// dies when faded or shrunk away, or when it reaches its well
		public void Update()
		{
			// Per-frame amounts (movement, spin, growth) scale by FRAMETIME_RATIO; fade is per
			// second and uses FRAMETIME.
			float ratio = RGame.FRAMETIME_RATIO;
			num_particles = 0;
			for (int i = 0; i < max_particles; i++)
			{
				if (!particle[i].alive)
					continue;
				Vector2 step = particle[i].velocity * ratio;
				// A falling particle dies once its well is no farther than one step away, so it
				// never passes through the well.
				if (particle[i].falling && (particle[i].well - particle[i].position).sqrMagnitude <= step.sqrMagnitude)
				{
					particle[i].alive = false;
					continue;
				}
				particle[i].position += step;
				particle[i].rotation += particle[i].rot_speed * ratio;
				particle[i].alpha -= particle[i].fade * RGame.FRAMETIME;
				float grow = particle[i].growth * ratio;
				// Example: a start scale of (2, 1) and a grow of 0.1 add (0.2, 0.1), keeping the
				// 2:1 shape.
				particle[i].scale += new Vector2(grow * particle[i].start_scale.x / particle[i].start_scale.y, grow);
				// With fade below 0 the alpha rises and never ends the particle; only a height
				// shrunk to zero does.
				if ((particle[i].fade > 0f && particle[i].alpha <= 0f) || particle[i].scale.y <= 0f)
					particle[i].alive = false;
				else
					num_particles++;
			}
		}

		public void Draw()
		{
			int tex = texture_pt[(int)type];
			for (int i = 0; i < max_particles; i++)
			{
				if (particle[i].alive)
				{
					// life runs from 0 to 1 and blends color1 into color2. It is the share of
					// alpha lost, or, when fade is 0 or below, the share of height lost.
					float life = particle[i].fade > 0f ? 1f - particle[i].alpha / particle[i].start_alpha : 1f - particle[i].scale.y / particle[i].start_scale.y;
					Color c = Color.Lerp(particle[i].color1, particle[i].color2, life);
					// Only the drawn alpha is clamped to 0..1; the particle keeps its own value.
					c.a = Mathf.Clamp(particle[i].alpha, 0f, 1f);
					game.DrawSpriteRotated(particle[i].position, particle[i].scale, particle[i].rotation, c, tex);
				}
			}
		}
	}
}
