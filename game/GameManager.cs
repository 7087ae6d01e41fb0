using UnityEngine;

/// <summary>
/// Holds the game's settings and the level's player. There is one GameManager: Singleton makes it
/// on first use when the scene has none, and it is kept across level loads.
/// </summary>
public class GameManager : MonoBehaviour {

	public enum Levels { MainMenu, Tutorial, Puzzle01, Puzzle02, Puzzle04, Puzzle05, Puzzle06, TheVoid, Credits }

	public enum Language { DA, EN, NONE }

	/// <summary>
	/// The subtitles' language.
	/// </summary>
	public static Language LanguageGame = Language.EN;

	private static GameManager singleton;

	public static GameManager Singleton {
		get {
			if (singleton == null) {
				singleton = FindObjectOfType(typeof(GameManager)) as GameManager;
				if (singleton == null)
					singleton = new GameObject("GameManager").AddComponent<GameManager>();
				DontDestroyOnLoad(singleton.gameObject);
			}
			return singleton;
		}
	}

	public bool hasGravityRayPower;
	public bool InvertYAxisMouse;
	public bool InvertYAxisRotateKB;

	/// <summary>
	/// Handed over by the level's PlayerController in its Awake.
	/// </summary>
	public PlayerController player;
	public AudioSource playerAudioSrc;

	private bool isMuted;

	/// <summary>
	/// True silences all sound, false gives it back.
	/// </summary>
	public bool muted {
		get { return isMuted; }
		set {
			isMuted = value;
			AudioListener.volume = value ? 0f : 1f;
		}
	}

	public void changeLevel(Levels level) {
		Application.LoadLevel(level.ToString());
	}
}
