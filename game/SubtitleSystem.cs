using UnityEngine;

/// <summary>
/// While enabled, shows its lines one after another, each for lineLength seconds, in the language
/// chosen in the options. With no subtitles nothing is drawn, but the time still runs.
/// </summary>
public class SubtitleSystem : MonoBehaviour {

	public string[] englishLines;
	public string[] danishLines;
	public float lineLength = 4f;
	public float heightPercentage = 85f; //from 0 to 100, percentage of screen from top

	private int currentLine;
	private float shownFor;

	void Update () {
		if (!isSubtitleFinished()) {
			shownFor += Time.deltaTime;
			if (shownFor >= lineLength) {
				currentLine++;
				shownFor = 0f;
			}
		}
	}

	void OnGUI () {
		if (isSubtitleFinished() || GameManager.LanguageGame == GameManager.Language.NONE)
			return;

		string[] lines = GameManager.LanguageGame == GameManager.Language.DA ? danishLines : englishLines;
		GUI.Label(new Rect(0, Screen.height * heightPercentage / 100, Screen.width, 50), lines[currentLine]);
	}

	public bool isSubtitleFinished() {
		return currentLine >= englishLines.Length;
	}

	public void reset() {
		currentLine = 0;
		shownFor = 0f;
	}
}
