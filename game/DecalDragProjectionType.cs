public enum DecalDragProjectionType
{
	/// <summary>
	/// Two decal drag projection choices, implicitly valued zero and one.
	/// </summary>
	AlongEditorCameraRay,
	AlongSurfaceNormal
}
