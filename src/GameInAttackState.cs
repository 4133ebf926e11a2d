using UnityEngine;

/// <summary>
/// Aiming state. Forwards all four state transitions to the scene object named by Key; Resume and
/// Suspend reuse Enter and Exit.
/// </summary>
public class GameInAttackState : Dorvotra.UI.UINormalState {
	private string rootObjectName = "GamInAttackObject";
	
	public override string Key(){
		return "GamInAttackObject";
	}
	
	public override void Enter(Dorvotra.UI.UIState state, params object[] objects)
	{
		SingletonUnity<UIOjectManager>.Instance.FindComponent<UIObject>(rootObjectName).Enter(state,objects);
	}
	
	public override void Exit(Dorvotra.UI.UIState state, params object[] objects)
	{
		SingletonUnity<UIOjectManager>.Instance.FindComponent<UIObject>(rootObjectName).Exit(state,objects);
	}
	
	public override void Resume (Dorvotra.UI.UIState state, params object[] objects)
	{
		SingletonUnity<UIOjectManager>.Instance.FindComponent<UIObject>(rootObjectName).Enter(state,objects);
	}
	
	public override void Suspend(Dorvotra.UI.UIState state, params object[] objects)
	{
		SingletonUnity<UIOjectManager>.Instance.FindComponent<UIObject>(rootObjectName).Exit(state,objects);
	}
}
