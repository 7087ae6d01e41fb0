/*
 * Stores a decal's tangent, binormal and normal axes, UV parameters and a random vector as a value
 * type; the axis setters keep unit length.
 */
using UnityEngine;

public struct DecalBasis {
	private Vector3 _tangent;
	private Vector3 _binormal;
	private Vector3 _normal;
	private Vector4 _uvParams;
	private Vector3 _rand;
	
	public Vector3 Tangent {
		get {
			return _tangent;
		}

		set {
			_tangent = value.normalized;
		}
	}

	public Vector3 Binormal {
		get {
			return _binormal;
		}

		set {
			_binormal = value.normalized;
		}
	}

	public Vector3 Normal {
		get {
			return _normal;
		}

		set {
			_normal = value.normalized;
		}
	}

	public Vector4 UVParams {
		get {
			// A fresh struct holds all zeros here, which reads as (1, 1, 0, 0) instead.
			if(_uvParams == new Vector4(0f, 0f, 0f, 0f)) {
				return new Vector4(1f, 1f, 0f, 0f);
			}
			else {
				return _uvParams;
			}
		}

		set {
			_uvParams = value;
		}
	}

	public Vector3 Rand {
		get {
			return _rand;
		}

		set {
			_rand = value;
		}
	}
}
