/// <summary>
/// Six blend modes with implicit values, starting from Copy at zero.
/// </summary>
public enum BlendMode
{
	Copy,
	Multiply,
	MultiplyDouble,
	Add,
	AddSmoooth,
	Blend
}
