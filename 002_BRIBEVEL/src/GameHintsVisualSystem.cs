/*
 * Runs two hint visuals, tap-to-move and swipe-to-serve, through a per-entity cycle: unscheduled,
 * then Scheduled with a TicksCooldown countdown, then Showing with a TicksRemaining countdown,
 * then unscheduled again. Counts drop by one per Execute call for each matching local server
 * entity. After the tutorial, TotalMatches picks the schedule. A count of 1 or 2 alternates tap
 * and swipe hints, and any other count shows the swipe hint once the server's TimesTried is above
 * zero. During the onboarding full match the swipe hint repeats with a longer cooldown. Losing the
 * Server flag resets every hint, and a start-rally state hides the swipe hint.
 */
using UnityEngine;
using Entitas;

public class GameHintsVisualSystem : IExecuteSystem {

	/// <summary>
	/// Scheduled groups exclude Showing, so an entity leaves them as soon as it is turned on; the
	/// unscheduled groups exclude both flags.
	/// </summary>
	IGroup<GameEntity> _allScheduledTapToMoveGroup;
	IGroup<GameEntity> _allScheduledSwipeToServeGroup;
	IGroup<GameEntity> _allTapToMoveGroup;
	IGroup<GameEntity> _allSwipeToServeGroup;
	IGroup<GameEntity> _visibleTapToMoveGroup;
	IGroup<GameEntity> _unscheduledTapToMoveGroup;
	IGroup<GameEntity> _unscheduledSwipeToServeGroup;
	IGroup<GameEntity> _visibleSwipeToServeGroup;
	IGroup<GameEntity> _serverGroup;
	IGroup<GameEntity> _notServerGroup;
	IGroup<GameStateEntity> _gameStateStartRallyGroup;
	IGroup<GameStateEntity> _gameStateOnboard;
	IMetagamePlayerCacheReadonly _playerCache;
	PlayerHighscore _playerHighscore;
	/// <summary>
	/// Read once from the tutorial cache in the constructor and not changed afterwards.
	/// </summary>
	bool _finishedTutorial;

	public GameHintsVisualSystem(GameContext context, InputContext inputContext, GameStateContext gameStateContext, IMetagamePlayerCacheReadonly playerCache, IPlayerTutorialCacheReadonly tutorialCache) {
		_allTapToMoveGroup = context.GetGroup(GameMatcher.AllOf(GameMatcher.TapToMoveVisual));
		_allSwipeToServeGroup = context.GetGroup(GameMatcher.AllOf(GameMatcher.SwipeToServeVisual));
		_allScheduledTapToMoveGroup = context.GetGroup(GameMatcher.AllOf(GameMatcher.TapToMoveVisual, GameMatcher.Scheduled).NoneOf(GameMatcher.Showing));
		_allScheduledSwipeToServeGroup = context.GetGroup(GameMatcher.AllOf(GameMatcher.SwipeToServeVisual, GameMatcher.Scheduled).NoneOf(GameMatcher.Showing));
		_unscheduledTapToMoveGroup = context.GetGroup(GameMatcher.AllOf(GameMatcher.TapToMoveVisual).NoneOf(GameMatcher.Scheduled, GameMatcher.Showing));
		_visibleTapToMoveGroup = context.GetGroup(GameMatcher.AllOf(GameMatcher.TapToMoveVisual, GameMatcher.Showing));
		_unscheduledSwipeToServeGroup = context.GetGroup(GameMatcher.AllOf(GameMatcher.SwipeToServeVisual).NoneOf(GameMatcher.Scheduled, GameMatcher.Showing));
		_visibleSwipeToServeGroup = context.GetGroup(GameMatcher.AllOf(GameMatcher.SwipeToServeVisual, GameMatcher.Showing));
		// Server entities must be local and have a Position, whose axis signs place the hints; the
		// not-server group triggers the full reset.
		_serverGroup = context.GetGroup(GameMatcher.AllOf(GameMatcher.LocalPlayer, GameMatcher.Server, GameMatcher.Position));
		_notServerGroup = context.GetGroup(GameMatcher.AllOf(GameMatcher.LocalPlayer).NoneOf(GameMatcher.Server));

		_playerCache = playerCache;
		_finishedTutorial = !tutorialCache.ShouldPlayOnboard();

		_gameStateStartRallyGroup = gameStateContext.GetGroup(GameStateMatcher.AllOf(GameStateMatcher.StartRally));

		_gameStateOnboard = gameStateContext.GetGroup(GameStateMatcher.OnboardFullMatch);

		_playerHighscore = new PlayerHighscore();
	}

	/// <summary>
	/// Durations and cooldowns are counted in Execute calls, not seconds: a tap hint waits 118
	/// calls and then shows for 118.
	/// </summary>
	int TapToMoveTicksDuration = 118;
	int SwipeToServeTicksDuration = 46;
	int SwipeToServeTicksCooldown = 30;
	int TapToMoveTicksCooldown = 118;

	public void Execute(){
		if (_finishedTutorial){
			ScheduleHintsForSecondAndThirdMatch();
			ScheduleHinstForAnyOtherMatch();
			TurnOnTapWhenServing();
		}
		// Onboarding is checked on every call, unlike the tutorial flag.
		bool inOnboard = _gameStateOnboard.count > 0;
		if (inOnboard){
			ScheduleHinstForServeOnboard();
		}

		// Turning hints on runs before positioning, and both turn-off steps run last, so a reset
		// or rally start in the same call overrides a hint that was just turned on.
		if (_finishedTutorial || inOnboard){
			TurnOnSwipeWhenServing();
			SetSwipeToServePosition();
			TurnOffHintsWhenNotServing();
			TurnOffHintsAtStartRally();
		}
	}

	private void SetSwipeToServePosition(){
		// Re-applied on every call while the hint is visible, so the hint follows the server if
		// the server's side of the court changes.
		foreach (GameEntity swipeToServeEntity in _visibleSwipeToServeGroup.GetEntities()){
			foreach (GameEntity serverEntity in _serverGroup){
				// Mathf.Sign returns 1 for zero. A server at (2, 0, -10) puts the hint at (-0.1,
				// 0, -7) with yaw -15; one at (-2, 0, 10) gives (0.1, 0, 7) with yaw -15 * -1 * -1
				// + 180 = 165.
				swipeToServeEntity.swipeToServeVisual.transform.position = new Vector3(-0.1f * Mathf.Sign(serverEntity.position.Position.x), 0.0f, 7.0f * Mathf.Sign(serverEntity.position.Position.z));
				swipeToServeEntity.swipeToServeVisual.transform.eulerAngles = new Vector3(0.0f, 
					-15f * Mathf.Sign(serverEntity.position.Position.x) * (Mathf.Sign(serverEntity.position.Position.z) < 0f ? 1 : -1) + 180f * (Mathf.Sign(serverEntity.position.Position.z) < 0f ? 0 : 1),
					0.0f);
			}
		}
	}

	private void ScheduleHintsForSecondAndThirdMatch(){
		// Tap hints are scheduled only when no swipe hint is waiting. An expiring tap hint
		// schedules a swipe hint, and once that swipe hint shows and leaves the scheduled group,
		// the tap hint is scheduled again, so the two alternate.
		if (_playerCache.TotalMatches == 1 || _playerCache.TotalMatches == 2){
			foreach (GameEntity serverEntity in _serverGroup){
				// These loops read GetEntities() arrays because they change Scheduled and Showing,
				// which moves entities between the groups being read.
				foreach (GameEntity tapToMove in _unscheduledTapToMoveGroup.GetEntities())
				{
					if (_allScheduledSwipeToServeGroup.GetEntities().Length == 0){	// Balance against the second hint.
						ScheduleTapToMove(tapToMove, TapToMoveTicksDuration, TapToMoveTicksCooldown);
					}
				}
				foreach (GameEntity visibleTapToMoveEntity in _visibleTapToMoveGroup.GetEntities()){
					visibleTapToMoveEntity.tapToMoveVisual.TicksRemaining--;
					if (visibleTapToMoveEntity.tapToMoveVisual.TicksRemaining <= 0){
						visibleTapToMoveEntity.isShowing = false;
						visibleTapToMoveEntity.isScheduled = false;
						visibleTapToMoveEntity.tapToMoveVisual.Visual.SetActive(false);

						foreach (GameEntity swipeToServeEntity in _unscheduledSwipeToServeGroup.GetEntities()){
							// Shows for 92 calls, twice the usual 46, after a 30-call cooldown.
							ScheduleSwipeToServe(swipeToServeEntity, SwipeToServeTicksDuration * 2, SwipeToServeTicksCooldown);			// Longer
						}
					}
				}

				foreach (GameEntity visibleSwipeToServeEntity in _visibleSwipeToServeGroup.GetEntities()){
					visibleSwipeToServeEntity.swipeToServeVisual.TicksRemaining--;
					if (visibleSwipeToServeEntity.swipeToServeVisual.TicksRemaining <= 0){
						TurnOffSwipeToServe(visibleSwipeToServeEntity);
					}
				}
			}
		}
	}

	private void ScheduleHinstForAnyOtherMatch(){
		// Exactly the TotalMatches values that the second-and-third-match schedule leaves out, so
		// one of the two schedules runs on each call.
		if ((_playerCache.TotalMatches == 0 || _playerCache.TotalMatches >= 3)){
			ScheduleSwipeForSecondServe();
		}
	}

	private void ScheduleSwipeForSecondServe(){
		foreach (GameEntity serverEntity in _serverGroup){
			foreach (GameEntity unscheduledSwipeToServeEntity in _unscheduledSwipeToServeGroup.GetEntities()){
				// Until the server's TimesTried is above zero, no swipe hint is scheduled in these
				// matches.
				if (serverEntity.server.TimesTried > 0){
					ScheduleSwipeToServe(unscheduledSwipeToServeEntity, SwipeToServeTicksDuration, SwipeToServeTicksCooldown);
				}
			}
			foreach (GameEntity visibleSwipeToServeEntity in _visibleSwipeToServeGroup.GetEntities()){
				// Counts down the showing time; at zero the hint is hidden and becomes
				// unscheduled, ready to be scheduled again.
				visibleSwipeToServeEntity.swipeToServeVisual.TicksRemaining--;
				if (visibleSwipeToServeEntity.swipeToServeVisual.TicksRemaining <= 0){
					TurnOffSwipeToServe(visibleSwipeToServeEntity);
				}
			}
		}
	}

	private void ScheduleHinstForServeOnboard(){
		foreach (GameEntity serverEntity in _serverGroup){
			foreach (GameEntity unscheduledSwipeToServeEntity in _unscheduledSwipeToServeGroup.GetEntities()){
				// There is no condition here: whenever the swipe hint is unscheduled it is
				// scheduled again with a 90-call cooldown, so during onboarding it keeps repeating
				// while the local player serves.
				ScheduleSwipeToServe(unscheduledSwipeToServeEntity, SwipeToServeTicksDuration, SwipeToServeTicksCooldown * 3);
			}
			foreach (GameEntity visibleSwipeToServeEntity in _visibleSwipeToServeGroup.GetEntities()){
				visibleSwipeToServeEntity.swipeToServeVisual.TicksRemaining--;
				if (visibleSwipeToServeEntity.swipeToServeVisual.TicksRemaining <= 0){
					TurnOffSwipeToServe(visibleSwipeToServeEntity);
				}
			}
		}
	}

	private void TurnOnSwipeWhenServing(){
		foreach (GameEntity serverEntity in _serverGroup){
			foreach (GameEntity swipeToServeEntity in _allScheduledSwipeToServeGroup.GetEntities()){
				// At zero the hint turns on and leaves the scheduled group, so this countdown
				// stops.
				swipeToServeEntity.swipeToServeVisual.TicksCooldown--;
				if (swipeToServeEntity.swipeToServeVisual.TicksCooldown <= 0){
					TurnOnSwipeToServe(swipeToServeEntity, serverEntity);
				}
			}
		}
	}

	private void TurnOnTapWhenServing(){
		foreach (GameEntity serverEntity in _serverGroup){
			foreach (GameEntity tapToMove in _allScheduledTapToMoveGroup.GetEntities()){
				tapToMove.tapToMoveVisual.TicksCooldown--;
				if (tapToMove.tapToMoveVisual.TicksCooldown <= 0){
					TurnOnTapToMove(tapToMove, serverEntity);
				}
			}
		}
	}

	private void TurnOffHintsWhenNotServing(){
		// A local player without Server resets every hint of both kinds and clears Blocked. It
		// also sets the cooldown to int.MaxValue, so a leftover count is far from zero.
		foreach (GameEntity notServerEntity in _notServerGroup.GetEntities()){
			foreach (GameEntity tapToMoveEntity in _allTapToMoveGroup.GetEntities()){
				tapToMoveEntity.isBlocked = false;
				tapToMoveEntity.isShowing = false;
				tapToMoveEntity.tapToMoveVisual.Visual.SetActive(false);
				tapToMoveEntity.tapToMoveVisual.TicksCooldown = int.MaxValue;
				tapToMoveEntity.isScheduled = false;
			}
			foreach (GameEntity swipeToServeEntity in _allSwipeToServeGroup.GetEntities()){
				swipeToServeEntity.isBlocked = false;
				swipeToServeEntity.isShowing = false;
				swipeToServeEntity.swipeToServeVisual.SetActive(false);
				swipeToServeEntity.swipeToServeVisual.TicksCooldown = int.MaxValue;
				swipeToServeEntity.isScheduled = false;
			}
		}
	}

	private void TurnOffHintsAtStartRally(){
		// Any StartRally state entity hides the swipe hints; this step leaves tap hints as they
		// are.
		foreach (GameStateEntity startRallyEntity in _gameStateStartRallyGroup){
			foreach (GameEntity swipeToServeEntity in _allSwipeToServeGroup.GetEntities()){
				TurnOffSwipeToServe(swipeToServeEntity);
			}
		}
	}

	private void TurnOnSwipeToServe(GameEntity swipeToServeEntity, GameEntity serverEntity){
		// Same placement as SetSwipeToServePosition, applied once at the moment the hint turns on.
		swipeToServeEntity.swipeToServeVisual.transform.position = new Vector3(-0.1f * Mathf.Sign(serverEntity.position.Position.x), 0.0f, 7.0f * Mathf.Sign(serverEntity.position.Position.z));
		swipeToServeEntity.swipeToServeVisual.transform.eulerAngles = new Vector3(0.0f, 
			-15f * Mathf.Sign(serverEntity.position.Position.x) * (Mathf.Sign(serverEntity.position.Position.z) < 0f ? 1 : -1) + 180f * (Mathf.Sign(serverEntity.position.Position.z) < 0f ? 0 : 1),
			0.0f);

		swipeToServeEntity.isShowing = true;
		swipeToServeEntity.isScheduled = false;
		swipeToServeEntity.swipeToServeVisual.SetActive(true);
	}

	private void TurnOnTapToMove(GameEntity tapToMove, GameEntity serverEntity){
		// The tap hint sits at z = ±12 on the server's half, facing yaw 0 when z is negative and
		// 180 otherwise.
		tapToMove.tapToMoveVisual.Visual.transform.position = new Vector3(0.0f, 0.0f, 12.0f * Mathf.Sign(serverEntity.position.Position.z));
		tapToMove.tapToMoveVisual.Visual.transform.eulerAngles = new Vector3(0.0f, 180f * (Mathf.Sign(serverEntity.position.Position.z) < 0f ? 0 : 1), 0.0f);

		tapToMove.isShowing = true;
		tapToMove.isScheduled = false;
		tapToMove.tapToMoveVisual.Visual.SetActive(true);
	}

	private void TurnOffSwipeToServe(GameEntity swipeToServeEntity){
		swipeToServeEntity.isShowing = false;
		swipeToServeEntity.isScheduled = false;
		swipeToServeEntity.swipeToServeVisual.SetActive(false);
	}

	/// <summary>
	/// ticks becomes the showing time and scheduleTicks the cooldown before it shows; the visual
	/// stays hidden until then.
	/// </summary>
	private void ScheduleSwipeToServe(GameEntity swipeToServeEntity, int ticks, int scheduleTicks){
		swipeToServeEntity.swipeToServeVisual.SetActive(false);
		swipeToServeEntity.swipeToServeVisual.TicksRemaining = ticks;
		swipeToServeEntity.isScheduled = true;
		swipeToServeEntity.isShowing = false;
		swipeToServeEntity.swipeToServeVisual.TicksCooldown = scheduleTicks;
	}

	/// <summary>
	/// Same steps as ScheduleSwipeToServe, applied to the tap hint.
	/// </summary>
	private void ScheduleTapToMove(GameEntity tapToMove, int ticks, int scheduleTicks){
		tapToMove.tapToMoveVisual.Visual.SetActive(false);
		tapToMove.tapToMoveVisual.TicksRemaining = ticks;
		tapToMove.tapToMoveVisual.TicksCooldown = scheduleTicks;
		tapToMove.isShowing = false;
		tapToMove.isScheduled = true;
	}
}
