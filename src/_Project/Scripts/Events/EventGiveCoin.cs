/// <summary>
/// Event step that adds _coin to the player's Coin, then completes.
/// </summary>
public class EventGiveCoin : BaseEventLogic
{
	[UnityEngine.SerializeField]
	private int		_coin;


	protected override void		EventStart()
	{
		PlayerManager.Player.Coin += _coin;
		eventManager.EventComplete();
	}
}
