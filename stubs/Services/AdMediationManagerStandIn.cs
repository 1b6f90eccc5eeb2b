// Stand-in for the rewarded-video ad network: the video "plays" for a moment and is reported watched.
public class AdMediationManagerStandIn : AdMediationManagerBase
{
	private const float VIDEO_SECONDS = 1f;

	public override void PlayIncentivizedVideo(System.Action<bool> done)
	{
		this.CallActionDelayed(() => done(true), VIDEO_SECONDS);
	}
}
