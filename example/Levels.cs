/*
 * Builds each level's objects in code and puts the builders in Host.levels, which Register must
 * fill before Host.Boot loads level 0. Host.Load runs a builder with Host.building set, then gives
 * Awake and OnEnable to the objects still active, so an object switched off here wakes only when
 * something turns it on later. Every helper starts from make, which sets local position and scale;
 * the others add sprites, colliders and behaviours on top.
 */
using UnityEngine;

/// <summary>
/// The game's three levels, built in code as the scenes would hold them. Art is blank; every
/// script keeps its own defaults, and only what the scripts leave unset is set here.
/// </summary>
public static class Levels {
	
	public static void Register () {
		// Keys are the level indices that Host.Boot and Application.LoadLevel take.
		Host.levels[0] = menu;
		Host.levels[1] = pond;
		Host.levels[2] = highscores;
	}
	
	// The camera shows 16 x 10 world units; the pond fills them, 0.08 units to a texel.
	static void menu () {
		camera();
		GameObject music = make("Music", null, 0, 0, 0);
		music.AddComponent<AudioSource>();
		music.AddComponent<AudioSource>();
		music.AddComponent<Music>();
		// A z of -1 puts the buttons in front: among overlapping colliders the mouse goes to the
		// lowest z.
		button("Start", null, 0, 1, -1, 4, 1.2f).AddComponent<ButtonStart>();
		button("Highscores", null, 0, -1, -1, 4, 1.2f).AddComponent<HighscoreButton>();
	}
	
	static void pond () {
		camera();
		GameObject pond = make("Pond", null, 0, 0, 0, 16, 16);
		sprite(pond, 200, 125);
		// 16 times 1 by 0.625 gives the 16 x 10 world units the default camera shows at 960 x 600;
		// 0.625 is 125 / 200, the texture's shape.
		pond.AddComponent<Collider2D>().size = new Vector2(1, 0.625f);
		Terrain terrain = pond.AddComponent<Terrain>();
		terrain.lowColor = new Color(0.0f, 0.1f, 0.3f, 1.0f);
		terrain.highColor = new Color(0.7f, 0.9f, 1.0f, 1.0f);
		terrain.colorSteps = new float[] { 0.0f, 0.3f, 0.45f, 0.5f, 0.55f, 0.7f, 1.0f };
		
		// Oscillators and the first generator sit on texel centres.
		float[,] oscillators = { { -3.96f, 2.0f }, { -3.64f, 2.0f }, { -3.96f, 2.32f }, { -3.64f, 2.32f } };
		for (int i = 0; i < oscillators.GetLength(0); i++) {
			GameObject oscillomatic = make("Oscillomatic", null, oscillators[i, 0], oscillators[i, 1], -1);
			oscillomatic.AddComponent<Oscillomatic>();
			sprite(make("Oscillator", oscillomatic.transform, 0, 0, 0, 0.3f, 0.3f));
			blocker(oscillators[i, 0], oscillators[i, 1], 0.12f, 0.12f);
		}
		generator(oscillators[0, 0], oscillators[0, 1]);
		
		GameObject winScreen = make("WinScreen", null, 0, 0, -5);
		sprite(winScreen);
		GameObject winScore = make("WinScore", winScreen.transform, 0.5f, 0.55f, 0);
		winScore.AddComponent<GUIText>().fontSize = 40;
		winScore.AddComponent<WinScoreText>();
		button("Post", winScreen.transform, 0, -1.5f, -1, 3, 1).AddComponent<HighscoreButton>().showPostForm = true;
		// Switched off while building, so Load does not wake it; it gets Awake and OnEnable once
		// SetActive(true) is called.
		winScreen.SetActive(false);
		
		GameObject powerBar = make("PowerBar", null, 0, 4.8f, -1, 16, 0.4f);
		sprite(powerBar);
		powerBar.AddComponent<PowerBar>().winScreen = winScreen;
		text("Power", 0.1f, 0.9f).AddComponent<PowerText>();
		text("Charges", 0.1f, 0.83f).AddComponent<Charges>();
		text("Timer", 0.5f, 0.9f).AddComponent<Timer>();
		GameObject price = text("Price", 0.9f, 0.2f);
		
		GameObject prefab = generator(0, 0);
		// Once it is out of the scene, the template and its spinner get no messages and are not
		// found; it is handed to ShopPlacer below.
		Host.KeepOutOfScene(prefab);
		GameObject shopPlacer = make("ShopPlacer", null, 0, 0, -2, 16, 16);
		// The same 16 x 10 box as the pond, but at z -2 it takes the mouse ahead of the pond while
		// active.
		shopPlacer.AddComponent<Collider2D>().size = new Vector2(1, 0.625f);
		shopPlacer.AddComponent<ShopPlacer>().placedObjectPrefab = prefab.transform;
		shopPlacer.SetActive(false);
		
		GameObject shop = make("Buy", null, 6.8f, -4.0f, -3, 2, 1.4f);
		sprite(shop);
		shop.AddComponent<Collider2D>();
		Buy buy = shop.AddComponent<Buy>();
		buy.cost = new int[] { 10, 20, 40, 60, 80, 100 };
		buy.overlay = make("Overlay", shop.transform, 0, 0, -0.1f);
		sprite(buy.overlay);
		buy.priceText = price.guiText;
		buy.shopPlacer = shopPlacer;
		blocker(6.8f, -4.0f, 2.6f, 2.0f);
		
		sprite(make("Buoy", null, 2.0f, -3.0f, -1, 0.4f, 0.4f)).gameObject.AddComponent<Wobbler>();
		button("Quit", null, -7.2f, -4.4f, -3, 1.4f, 0.9f).AddComponent<ButtonQuit>();
	}
	
	static void highscores () {
		camera();
		// A GUITexture's position and scale are in viewport units: this one fills the screen.
		GameObject form = make("PostForm", null, 0.5f, 0.5f, 0);
		form.AddComponent<GUITexture>().color = new Color(1, 1, 1, 1);
		form.AddComponent<Scale1610>();
		make("Highscore", null, 0, 0, 0).AddComponent<Highscore>();
		button("Back", null, -6.8f, -4.3f, -1, 2, 1).AddComponent<ButtonQuit>();
	}
	
	static void camera () {
		// Each level makes one camera; Camera.main returns the first enabled camera in the scene.
		make("Main Camera", null, 0, 0, -10).AddComponent<Camera>();
	}
	
	static GameObject make (string name, Transform parent, float x, float y, float z, float scaleX = 1, float scaleY = 1) {
		GameObject go = new GameObject(name);
		go.transform.parent = parent;
		go.transform.localPosition = new Vector3(x, y, z);
		go.transform.localScale = new Vector3(scaleX, scaleY, 1);
		return go;
	}
	
	static SpriteRenderer sprite (GameObject go, int width = 4, int height = 4) {
		SpriteRenderer renderer = go.AddComponent<SpriteRenderer>();
		// Each sprite gets its own blank texture, every pixel clear; look prints a sprite only
		// while its renderer is enabled.
		renderer.sprite = Sprite.Create(new Texture2D(width, height), new Rect(0, 0, width, height), new Vector2(0.5f, 0.5f), 200.0f);
		return renderer;
	}
	
	// A button's sprite is its hover graphic, hidden until the mouse is over it.
	static GameObject button (string name, Transform parent, float x, float y, float z, float scaleX, float scaleY) {
		GameObject go = make(name, parent, x, y, z, scaleX, scaleY);
		// The collider stays on, so the hidden button still takes the mouse.
		sprite(go).enabled = false;
		go.AddComponent<Collider2D>();
		go.AddComponent<Button>();
		return go;
	}
	
	static void blocker (float x, float y, float scaleX, float scaleY) {
		GameObject go = make("Blocker", null, x, y, -1, scaleX, scaleY);
		sprite(go).enabled = false;
		// Both parts start off: a disabled collider never holds the mouse point.
		go.AddComponent<Collider2D>().enabled = false;
		go.AddComponent<Blocker>();
	}
	
	static GameObject generator (float x, float y) {
		GameObject go = make("Generator", null, x, y, -1.5f, 0.3f, 0.3f);
		sprite(go);
		// The spinner's local z of -0.1 puts it at world z -1.6, in front of its generator.
		GameObject spinner = make("Spinner", go.transform, 0, 0, -0.1f);
		sprite(spinner);
		go.AddComponent<Generator>().spinner = spinner.transform;
		return go;
	}
	
	// A GUIText's position is in viewport units.
	static GameObject text (string name, float x, float y) {
		GameObject go = make(name, null, x, y, 0);
		go.AddComponent<GUIText>().fontSize = 24;
		go.AddComponent<TextScaler>();
		return go;
	}
}
