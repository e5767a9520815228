/*
 * Tracks progress toward a fixed set of achievements. The data sits in four parallel arrays
 * indexed by achievement number: display name, goal, current value and a completed flag. The
 * constructor fills goals and names by hard-coded index. The update methods change a value and
 * then test it, and they report through game.NewAchievement only while the entry's completed flag
 * is still false. Two five-slot flag arrays record which countdown and survival variants have been
 * marked, and the variety methods recount those slots into a value.
 */
using UnityEngine;

namespace Ralvelia
{
	public class Achievements
	{
		public string[] achieve_names;
		public long[] achieve_goal;
		public long[] achieve_value;
		public bool[] achieve_complete;
		private RGame game;
		/// <summary>
		/// One flag per countdown variant. AchieveVariety sets a slot and AchVCountdownScore counts
		/// the set slots, so a variety index must be 0 to 4.
		/// </summary>
		public bool[] variety_countdown_score = new bool[5];
		
		public bool[] variety_survival_score = new bool[5];
		
		public Achievements(RGame gm)
		{
			for (int i = 0; i < variety_countdown_score.Length; i++)
			{
				variety_countdown_score[i] = false;
			}
			for (int j = 0; j < variety_survival_score.Length; j++)
			{
				variety_survival_score[j] = false;
			}
			game = gm;
			achieve_names = new string[(int)AchieveType.NUM_ACHIEVEMENTS];
			achieve_goal = new long[(int)AchieveType.NUM_ACHIEVEMENTS];
			achieve_value = new long[(int)AchieveType.NUM_ACHIEVEMENTS];
			achieve_complete = new bool[(int)AchieveType.NUM_ACHIEVEMENTS];
			for (int k = 0; k < (int)AchieveType.NUM_ACHIEVEMENTS; k++)
			{
				achieve_value[k] = 0;
				achieve_complete[k] = false;
			}
			// Goals and names are assigned by raw index, so these numbers must line up with the
			// type numbers that callers pass in.
			achieve_goal[14] = 10000000;
			achieve_names[14] = "SCORE " + game.ConvertToScore(achieve_goal[14]) + " - ANY COUNTDOWN";
			achieve_goal[15] = 30000000;
			achieve_names[15] = "SCORE " + game.ConvertToScore(achieve_goal[15]) + " - ALL COUNTDOWNS";
			achieve_goal[16] = 3;
			achieve_names[16] = "DEFEAT " + game.ConvertToScore(achieve_goal[16]) + " COUNTDOWNS";
			// If this entry is fed by AchieveVariety, a goal of 5 is met only when all five slots
			// are marked, since the recount tops out at the array length.
			achieve_goal[13] = 5;
			achieve_names[13] = "SCORE 3,000,000 - EACH COUNTDOWN";
			achieve_goal[11] = 3000000;
			achieve_names[11] = "SCORE " + game.ConvertToScore(achieve_goal[11]) + " - ANY SURVIVAL";
			achieve_goal[12] = 10000000;
			achieve_names[12] = "SCORE " + game.ConvertToScore(achieve_goal[12]) + " - ALL SURVIVALS";
			achieve_goal[10] = 5;
			achieve_names[10] = "SCORE 1,000,000 - EACH SURVIVAL";
			achieve_goal[17] = 8;
			achieve_names[17] = "DEFEAT ALL 8 WAVES";
			achieve_goal[18] = 15000000;
			achieve_names[18] = "SCORE " + game.ConvertToScore(achieve_goal[18]) + " - WAVES";
			achieve_goal[5] = 25;
			achieve_names[5] = "DIE " + game.ConvertToScore(achieve_goal[5]) + " TIMES";
			achieve_goal[4] = 50;
			achieve_names[4] = "ACTIVATE " + game.ConvertToScore(achieve_goal[4]) + " NOVAS - TOTAL";
			achieve_goal[2] = 20000;
			achieve_names[2] = "KILL " + game.ConvertToScore(achieve_goal[2]) + " ENEMIES - TOTAL";
			achieve_goal[3] = 5000;
			achieve_names[3] = "COLLECT " + game.ConvertToScore(achieve_goal[3]) + " SPARKS - TOTAL";
			achieve_goal[1] = 3600;
			achieve_names[1] = "PLAY FOR 1 HOUR - TOTAL";
			achieve_goal[0] = 100000000;
			achieve_names[0] = "SCORE " + game.ConvertToScore(achieve_goal[0]) + " - TOTAL";
			achieve_goal[6] = 200;
			achieve_names[6] = game.ConvertToScore(achieve_goal[6]) + " COMBOS OF 50-99";
			achieve_goal[7] = 50;
			achieve_names[7] = game.ConvertToScore(achieve_goal[7]) + " COMBOS OF 100-199";
			achieve_goal[8] = 5;
			achieve_names[8] = game.ConvertToScore(achieve_goal[8]) + " COMBOS OF 200 OR MORE";
			achieve_goal[9] = 250;
			achieve_names[9] = "HIGHEST COMBO - " + game.ConvertToScore(achieve_goal[9]) + " OR MORE";
		}
		
		public int GetAchievementCount()
		{
			int count = 0;
			for (int i = 0; i < (int)AchieveType.NUM_ACHIEVEMENTS; i++)
			{
				if (achieve_complete[i])
				{
					count++;
				}
			}
			return count;
		}
		
		/// <summary>
		/// Sets the flag and notifies the game whenever value reaches goal, without checking
		/// whether the entry was already complete. Every caller therefore tests the flag first, so
		/// a completion is not reported twice.
		/// </summary>
		public bool AchieveCompare(int type)
		{
			if (achieve_value[type] >= achieve_goal[type])
			{
				achieve_complete[type] = true;
				game.NewAchievement(achieve_names[type], type);
				return true;
			}
			return false;
		}
		
		public bool AchieveAdd(int type)
		{
			achieve_value[type]++;
			// The value keeps counting after completion. The short-circuit skips AchieveCompare
			// once the flag is set.
			return !achieve_complete[type] && AchieveCompare(type);
		}
		
		public bool AchieveAddValue(int type, long new_value)
		{
			achieve_value[type] += new_value;
			return !achieve_complete[type] && AchieveCompare(type);
		}
		
		public bool AchieveMax(int type, long new_value)
		{
			// Keeps the larger of the stored and new value. For example, stored 120 with new 90
			// stays 120, and new 300 becomes 300.
			achieve_value[type] = ((new_value <= achieve_value[type]) ? achieve_value[type] : new_value);
			return !achieve_complete[type] && AchieveCompare(type);
		}
		
		public bool AchieveMin(int type, long new_value)
		{
			// A stored value of -1 or below is replaced outright. Otherwise the smaller value is
			// kept: stored 40 with new 25 becomes 25.
			if (achieve_value[type] > -1)
			{
				achieve_value[type] = ((new_value <= achieve_value[type]) ? new_value : achieve_value[type]);
			}
			else
			{
				achieve_value[type] = new_value;
			}
			// Unlike the other updates, completion here needs exact equality with the goal, so a
			// value that passes the goal without landing on it does not complete.
			if (!achieve_complete[type] && achieve_value[type] == achieve_goal[type])
			{
				achieve_complete[type] = true;
				game.NewAchievement(achieve_names[type], type);
				return true;
			}
			return false;
		}
		
		public bool AchieveVariety(int type, int variety)
		{
			// Only the two variety types are handled. Any other type returns false and leaves all
			// flags unchanged.
			if (type != (int)AchieveType.COUNTDOWN_VARIETY_SCORE)
			{
				if (type != (int)AchieveType.SURVIVAL_VARIETY_SCORE)
				{
					return false;
				}
				variety_survival_score[variety] = true;
				return AchVSurvivalScore(type);
			}
			else
			{
				variety_countdown_score[variety] = true;
				return AchVCountdownScore(type);
			}
		}
		
		public bool AchVCountdownScore(int type)
		{
			// The value is rebuilt from the flags on each call rather than incremented, so marking
			// the same slot twice does not raise it. For example, slots 0, 2 and 3 marked give 3.
			if (!achieve_complete[type])
			{
				achieve_value[type] = 0;
				for (int i = 0; i < variety_countdown_score.Length; i++)
				{
					if (variety_countdown_score[i])
					{
						achieve_value[type]++;
					}
				}
				return AchieveCompare(type);
			}
			return false;
		}
		
		public bool AchVSurvivalScore(int type)
		{
			// Mirrors AchVCountdownScore, using the survival flags.
			if (!achieve_complete[type])
			{
				achieve_value[type] = 0;
				for (int i = 0; i < variety_survival_score.Length; i++)
				{
					if (variety_survival_score[i])
					{
						achieve_value[type]++;
					}
				}
				return AchieveCompare(type);
			}
			return false;
		}
	}
}
