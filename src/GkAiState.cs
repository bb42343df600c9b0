/// <summary>
/// Values GkFlyAbility gives GoalKeeperAI.mState around a dive: PAUSE matches no state, so the
/// keeper does nothing until he has stood up and goes back to covering the goal.
/// </summary>
public class GkAiState {
	public const int PAUSE = -1;
	public const int NORMAL = GoalKeeperAI.STATE_COVER_GOAL;
}
