public enum UV2GenerationMode
{
	/// <summary>
	/// Chooses the UV2 source, FromUV or FromUV2, implicitly valued zero and one.
	/// </summary>
	FromUV,
	FromUV2
}
