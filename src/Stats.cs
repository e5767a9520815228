/*
 * Holds lifetime score, the highest unlocked wave and per-scoreboard local top-ten tables. Board
 * sb occupies indices sb*MAX_LOCALS through sb*MAX_LOCALS+9 of two flat parallel arrays, one for
 * scores and one for the combo value stored with each score.
 */
using UnityEngine;

namespace Ralvelia {
	public class Stats {

		public const int MAX_LOCALS = 10;

		public int high_wave_unlocked;			// Highest wave unlocked for local survival
		public long lifetime_score;				// Lifetime score counter
		public long composite_countdown;	// Total score over all local trials
		public long composite_survival;		// Total score over all local trials

		public long[] local_scores;		// all the scoreboards
		public int [] local_extras;		// all the local bests


		public Stats () {
			high_wave_unlocked = 0;
			lifetime_score = 0;
			composite_countdown = 0;
			composite_survival = 0;
			local_scores = new long[RGame.SCOREBOARDS*MAX_LOCALS];
			local_extras = new int[RGame.SCOREBOARDS*MAX_LOCALS];
			for (int i = 0; i < RGame.SCOREBOARDS*MAX_LOCALS; i++) {
				local_scores[i] = 0;
				local_extras[i] = 0;
			}
		}

		public void AddToLifetimeScore(long score)
		{
			if (lifetime_score < 999999999999L){
				lifetime_score += score;
			}
		}

		/// <summary>
		/// Inserts into a descending board: the first entry the score strictly beats gives its
		/// rank, lower entries shift down and the last falls off. Example: on [500, 300, 0…] a
		/// score of 400 lands at index 1 and returns 1. Ties rank below the existing entry, and -1
		/// means the score did not place.
		/// </summary>
		public int AddLocalScore (long score, int combo, int sb) {
			
			int base_index = sb*MAX_LOCALS;

			for (int i = 0; i < MAX_LOCALS; i++) {
				if (score > local_scores[i + base_index]) {
					for (int j = (MAX_LOCALS-1); j > i; j--) {
						local_scores[j + base_index] =local_scores[j + base_index - 1];
						local_extras[j + base_index] = local_extras[j + base_index - 1];
					}
					local_scores[i + base_index] = score;
					local_extras[i + base_index] = combo;

					return i;
				}
			}

			return -1;
		}
	
		/// <summary>
		/// Because AddLocalScore keeps each board descending, the first entry is returned as the
		/// best.
		/// </summary>
		public long GetPlayerBestScore (int sb) {
			int base_index = sb*MAX_LOCALS;

			for (int i = 0; i < MAX_LOCALS; i++) {
				return local_scores[i + base_index];
			}
			
			return 0;
		}

		/// <summary>
		/// The largest extra on the board, which need not be the one paired with the best score.
		/// </summary>
		public int GetPlayerBestExtra (int sb) {
			int base_index = sb*MAX_LOCALS;
			int best = 0;
			
			for (int i = 0; i < MAX_LOCALS; i++) {
				if (local_extras[i + base_index] > best) {
					best = local_extras[i + base_index];
				}
			}
			
			return best;
		}

		/// <summary>
		/// Index of the first zero entry, which equals the number of recorded scores, or MAX_LOCALS
		/// when the board is full.
		/// </summary>
		public int GetWorstScoreRank (int sb) {
			int base_index = sb*MAX_LOCALS;
			for (int i = 0; i < MAX_LOCALS; i++) {
				if (local_scores[i + base_index] == 0) {
					return i;
				}
			}
			
			return MAX_LOCALS;
		}
	}
}
