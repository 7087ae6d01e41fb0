/*
 * Bit flags, so Mesh and SkinedMesh can combine into value three.
 */
using System;

[Flags]
public enum MeshTypes
{
	None = 0,
	Mesh = 1,
	SkinedMesh = 2
}
