/// <summary>
/// Receives the events of one GameActor: its per-tick and per-frame updates, its death and target
/// changes.
/// </summary>
public interface ActorListener
{
	void onActorUpdate(GameActor actor);
	void onActorFrame(GameActor actor);
	void onDeath(GameActor actor);
	void onActorTargetChanged(GameActor actor, GameActor actorTargetPrevious);
}
