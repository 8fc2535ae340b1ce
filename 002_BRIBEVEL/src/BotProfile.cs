/// <summary>
/// Immutable description of a bot: an id plus the stroke and movement decision modes it uses. All
/// three are fixed by the constructor and exposed only through read-only properties.
/// </summary>
public class BotProfile 
{


	private string _botId;
	private StrokeDecisionType _strokeDecisionType;
	private MoveDecisionType _moveDecisionType;

	public string BotId
	{
		get { return _botId; }
	}

	public StrokeDecisionType StrokeType 
	{
		get { return _strokeDecisionType; }
	}

	public MoveDecisionType MoveType
	{
		get	{ return _moveDecisionType; }
	}

	/// <summary>
	/// Each member has an explicit integer value, so reordering the members does not change what
	/// each one converts to.
	/// </summary>
	public enum StrokeDecisionType
	{
		RandomDefault = 0,
		RandomReturnBall = 1,
	}

	public enum MoveDecisionType
	{
		AutomaticWalkSlow = 0,
		AutomaticWalkFast = 1,

	}

	public BotProfile(string botId, StrokeDecisionType strokeDecisionType, MoveDecisionType moveDecisionType)
	{
		_botId = botId;
		_strokeDecisionType = strokeDecisionType;
		_moveDecisionType = moveDecisionType;
	}


}
