// Stand-in for CloudOnce's generated leaderboards: submitting a score prints it.
using UnityEngine;

namespace CloudOnce
{
	public class UnifiedLeaderboard
	{
		readonly string id;
		public UnifiedLeaderboard(string id) { this.id = id; }
		public void SubmitScore(long score) => Host.Print("Leaderboard " + id + ": SubmitScore " + score);
	}

	public static class Leaderboards
	{
		public static readonly UnifiedLeaderboard purpleDiverHighscores = new UnifiedLeaderboard("purpleDiverHighscores");
	}
}
