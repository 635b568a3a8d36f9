// Stand-in for the Play Games leaderboard, a sign-in service that can't be reached here: it keeps
// the best score submitted.
public static class CustomPlayGameServices
{
	public static int bestScore;

	public static void SubmitScore(int score)
	{
		if (score > bestScore) bestScore = score;
	}
}
