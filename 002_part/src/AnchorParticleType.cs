/// <summary>
/// Size category for anchor particles.
/// </summary>
public enum AnchorParticleType
{
	Big,
	Small
}
