using UnityEngine;

/// <summary>
/// A state used by a player unit, providing per-frame update and run entry points.
/// </summary>
public interface PlayerUnitState {
	void update();
	void run();
}
