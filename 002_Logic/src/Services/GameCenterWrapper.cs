/// <summary>
/// The player's sign-in and leaderboard, through the sign-in plug-in.
/// </summary>
public class GameCenterWrapper
{
	public void GameCenterAuthenticateLocalPlayer()
	{
		SignInPlugin.SignIn();
	}

	public bool GameCenterIsPlayerAuthenticated()
	{
		return SignInPlugin.IsSignedIn;
	}

	public void GameCenterReportScore(long score, string leaderboardId)
	{
		SignInPlugin.ReportScore(score, leaderboardId);
	}
}
