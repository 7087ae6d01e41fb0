using UnityEngine;

/// <summary>
/// The boss, on the object tagged Tonantzin.
/// </summary>
public class BossFight : MonoBehaviour {

	/// <summary>
	/// Ends the fight: the boss is removed and the credits are loaded.
	/// </summary>
	public void die() {
		Destroy(gameObject);
		GameManager.Singleton.changeLevel(GameManager.Levels.Credits);
	}
}
