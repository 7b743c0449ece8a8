/*
 * Declares a two-method player state interface and three states, normal, wait and stun, whose
 * update and run bodies are all empty.
 */
using UnityEngine;

public interface PlayerUnitState {
	void update();
	void run();
}

public class PlayerUnitStateNormal : PlayerUnitState
{
	const float moveSpeed = 5.3333335f;

	public void update()
	{
	}

	public void run()
	{
	}
}

public class PlayerUnitStateWait : PlayerUnitState
{
	public void update()
	{
	}

	public void run()
	{
	}
}

public class PlayerUnitStateStun : PlayerUnitState
{
	public void update()
	{

	}

	public void run()
	{

	}
}
