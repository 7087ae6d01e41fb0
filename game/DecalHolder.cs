/*
 * Maps each decal type to one game object, which callers fetch either one at a time or all at once
 * as an array.
 */
using System.Collections.Generic;
using UnityEngine;

public class DecalHolder : MonoBehaviour {
	private Dictionary<DecalType, GameObject> _decalType2DecalObject = new Dictionary<DecalType, GameObject>();

	public Dictionary<DecalType, GameObject> DecalType2DecalObject {
		get {
			return _decalType2DecalObject;
		}
	}

	public GameObject GetExpeditor(DecalType decalType) {
		GameObject ret;

		// An unmapped type leaves ret null, so the caller gets null.
		_decalType2DecalObject.TryGetValue(decalType, out ret);
		return ret;
	}

	public GameObject[] GetAllExpeditors() {
		List<GameObject> expeditors = new List<GameObject>();
		
		foreach(GameObject go in _decalType2DecalObject.Values) {
			expeditors.Add(go);
		}

		return expeditors.ToArray();
	}
}
