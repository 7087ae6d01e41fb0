public enum RandomMode
{
	/// <summary>
	/// Three randomization choices, None through PerComponent, implicitly valued zero to two.
	/// </summary>
	None,
	Evenly,
	PerComponent
}
