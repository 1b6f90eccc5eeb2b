// Stand-in for the games sign-in service (leaderboards, achievements): never signed in, so nothing is shown.
public class GameCenterManagerStandIn : GameCenterManagerBase
{
	public override bool gameCenterActive { get { return false; } }
	public override void ShowLeaderboards() { }
	public override void ShowAchievements() { }
}
