public enum DecalBoneWeightQuality
{
	/// <summary>
	/// Three bone-weight quality levels, given explicit values zero through two.
	/// </summary>
	Bone_1 = 0,
	Bone_2 = 1,
	Bone_4 = 2
}
