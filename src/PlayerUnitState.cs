using UnityEngine;

/// <summary>
/// Empty state hooks; moveSpeed is not read in this class.
/// </summary>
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
