// Stand-in for EasyTouch, the touch-gesture library: from one raw finger touch it raises the two
// events that the game listens to.
using System;
using UnityEngine;

public class Gesture
{
	public Vector2 position;
	public EasyTouch.SwipeType swipe;
}

public class EasyTouch
{
	public enum SwipeType
	{
		None,
		Left,
		Right,
		Up,
		Down
	}

	public static event Action<Gesture> On_TouchStart;
	public static event Action<Gesture> On_SwipeEnd;

	/// <summary>
	/// A finger went down at one point and up at another, in screen pixels. A finger that moved
	/// ends in a swipe along the larger axis.
	/// </summary>
	public static void Touch(Vector2 down, Vector2 up)
	{
		if (On_TouchStart != null)
		{
			On_TouchStart(new Gesture { position = down });
		}
		float dx = up.x - down.x;
		float dy = up.y - down.y;
		if ((dx != 0f || dy != 0f) && On_SwipeEnd != null)
		{
			SwipeType swipe;
			if (Math.Abs(dx) >= Math.Abs(dy))
			{
				swipe = dx < 0f ? SwipeType.Left : SwipeType.Right;
			}
			else
			{
				swipe = dy < 0f ? SwipeType.Down : SwipeType.Up;
			}
			On_SwipeEnd(new Gesture { position = up, swipe = swipe });
		}
	}
}
