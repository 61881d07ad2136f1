/// <summary>
/// Counts time passed to Ready while active; Ready is true each time the count reaches delay,
/// which starts the count again from 0.
/// </summary>
public class TimedAction
{
	public float delay;
	public float currentTick;
	public bool active = true;

	public TimedAction()
	{
	}

	public TimedAction(float delay)
	{
		this.delay = delay;
	}

	public bool Ready(float dt)
	{
		if (!active) return false;

		currentTick += dt;
		if (currentTick < delay) return false;

		currentTick = 0;
		return true;
	}

	public void Reset(float delay)
	{
		this.delay = delay;
		currentTick = 0;
	}

	public void Refresh()
	{
		currentTick = 0;
	}
}
