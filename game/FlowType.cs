public enum FlowType
{
	/// <summary>
	/// Two flow kinds with fixed values: Drop zero, Spread one.
	/// </summary>
	Drop = 0,
	Spread = 1
}
