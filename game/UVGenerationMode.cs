public enum UVGenerationMode
{
	/// <summary>
	/// Three UV generation choices with implicit values zero to two.
	/// </summary>
	Projective,
	Preserve,
	Normalized
}
