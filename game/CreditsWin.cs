/*
 * Scrolls a credits texture up from just below the screen over a full-screen background and
 * returns to the main menu once it has passed the top.
 */
using UnityEngine;

/// <summary>
/// Credits win.
/// </summary>
public class CreditsWin : MonoBehaviour {

    public GUITexture credits;
    public GUITexture bg;
    public float speed;
    public float space;
    
	void Reset () {
        credits.pixelInset = new Rect(Camera.mainCamera.GetScreenWidth() / 2 - credits.pixelInset.width / 2, -30 - credits.pixelInset.height, credits.pixelInset.width, credits.pixelInset.height);
	}

    void Start() {
        Reset();
    }

	void Update () {
        // Rises speed pixels per second; with a 600-pixel texture, a 768-pixel screen and speed 50
        // it starts at -630 and leaves after (768+630)/50, about 28 seconds.
        credits.pixelInset = new Rect(Camera.mainCamera.GetScreenWidth() / 2 - credits.pixelInset.width / 2, credits.pixelInset.y + Time.deltaTime * speed, credits.pixelInset.width, credits.pixelInset.height);
        if (credits.pixelInset.y > Camera.mainCamera.GetScreenHeight() ) {
            GameManager.Singleton.changeLevel(GameManager.Levels.MainMenu);
        }

        bg.pixelInset = new Rect(0f, 0f, Camera.mainCamera.GetScreenWidth(), Camera.mainCamera.GetScreenHeight());
	}
}
