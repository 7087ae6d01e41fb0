public enum Rotate
{
	/// <summary>
	/// Four rotation directions plus None, which takes implicit value four.
	/// </summary>
	PitchUp,
	PitchDown,
	RollLeft,
	RollRight,
	None
}
