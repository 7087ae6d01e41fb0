public interface IDoorState
{
	/// <summary>
	/// Contract for reading whether a door is open and opening or closing it.
	/// </summary>
	bool IsDoorOpened
	{
		get;
	}

	void CloseDoor();

	void OpenDoor();
}
