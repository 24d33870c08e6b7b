// The start: it does the engine's part on the engine stand-in. It builds the splash level, runs 60
// frames a second so that LevelLoader loads the "sonar" level built below, taps once on the start
// screen and prints a line a second until the game is over. Art is blank placeholders.
using System;
using System.Linq;
using UnityEngine;

// Stays null until BuildSonar runs, so the loop reads it as the sign that the sonar level is up.
// It also holds the four enemies for the report printed once a second.
GameObject[] enemies = null;
// Time.time when the sonar level was built. Both the tap and the one-minute limit count from it.
float shown = 0;
// LoadLevel only records this action. PlayerLoop.Step calls it at the end of a frame, after
// emptying the level, so BuildSonar always fills a fresh level.
Application.levels["sonar"] = BuildSonar;
Add<LevelLoader>(default);
while (true)
{
	PlayerLoop.Step(1 / 60f);
	// Presses only while GameBuilder.Begin holds and at least a second after the build. The press
	// shows as down on the next Step, and the loop presses again each frame until Begin drops.
	if (enemies != null && Time.time - shown >= 1 && GameBuilder.Begin)
	{
		Input.Press(0);
	}
	// At 1/60 s a step, every 60th frame comes once a simulated second.
	if (Time.frameCount % 60 == 0)
	{
		var walking = enemies == null ? "splash" : string.Join(" ", enemies.Where(e => e.activeSelf).Select(e => e.transform.position));
		Console.WriteLine($"{Time.time:F0} s  Begin {GameBuilder.Begin}  Game {GameBuilder.Game}  Dead {GameBuilder.Dead}  {walking}");
	}
	if (GameBuilder.Dead && !GameBuilder.Game)
	{
		Console.WriteLine($"Game over at {Time.time:F1} s: an enemy reached the station.");
		break;
	}
	// This is 61 s after the build, so about a minute after the tap.
	if (enemies != null && Time.time - shown > 61)
	{
		Console.WriteLine("A minute of play and the station stands.");
		break;
	}
}

// The new GameObject joins the level in its constructor. A null parent leaves it at the top of the
// hierarchy, where only its own activeSelf decides whether it is live.
T Add<T>(Vector3 at, GameObject parent = null) where T : Component, new()
{
	var added = new GameObject();
	added.transform.position = at;
	added.transform.SetParent(parent?.transform);
	return added.AddComponent<T>();
}

AudioSource Sound()
{
	return Add<AudioSource>(default);
}

GameObject Art(Vector3 at)
{
	return Add<Renderer>(at).gameObject;
}

void Shape(Component scenery)
{
	// Builds a flat unit square in the x-z plane, two triangles over four corners, for the mesh
	// scripts to deform.
	Mesh mesh = scenery.gameObject.AddComponent<MeshFilter>().mesh;
	mesh.vertices = new[] { new Vector3(0, 0, 0), new Vector3(1, 0, 0), new Vector3(0, 0, 1), new Vector3(1, 0, 1) };
	mesh.triangles = new[] { 0, 2, 1, 1, 2, 3 };
}

void BuildSonar()
{
	// Runs inside PlayerLoop.Step after the level was emptied, so everything built below is the
	// whole sonar level.
	shown = Time.time;
	var builder = Add<GameBuilder>(default);
	// One blast object serves as the MineBlow of all four enemies and stays inactive until a mine
	// goes off.
	GameObject blast = Add<Destroy>(default).gameObject;
	blast.SetActive(false);
	enemies = new GameObject[4];
	for (var i = 0; i < enemies.Length; i++)
	{
		// Enemies wait inactive at (15, 0, 15), the same spot where they are parked once the
		// station is hit. Their Collider lets them receive triggers.
		var enemy = Add<EnemyAI>(new Vector3(15, 0, 15));
		enemy.gameObject.AddComponent<Collider>();
		enemy.Sprite = Add<SpriteRenderer>(default, enemy.gameObject).gameObject;
		enemy.SoundEnemyWalk = new[] { Sound(), Sound(), Sound() };
		enemy.MineBlow = blast;
		enemies[i] = enemy.gameObject;
		enemies[i].SetActive(false);
	}
	builder.Enemies = enemies;
	builder.StartScreen = new GameObject();
	Add<blink>(default, builder.StartScreen).gameObject.AddComponent<Renderer>();
	builder.EndScreen = new GameObject();
	builder.EndScreen.SetActive(false);
	builder.bestScoreText = Add<TextMesh>(default);
	builder.BaseTrack = new[] { Sound() };
	builder.MineSound = Sound();
	builder.MineSound.volume = 0;
	// This is the station at (5, 0, 7). An enemy collider that comes within 1 of it gets
	// OnTriggerEnter with this SonarBody collider.
	Add<Collider>(new Vector3(5, 0, 7)).gameObject.tag = "SonarBody";
	var colours = Add<ColorChanger>(default);
	colours.colors = new[] { new Color(0, 1, 0.5f), new Color(0, 0.5f, 1), new Color(1, 0.5f, 0) };
	colours.BGcolors = new[] { new Color(0, 0.1f, 0.1f), new Color(0, 0, 0.2f), new Color(0.1f, 0, 0) };
	colours.Sonar01 = Art(new Vector3(5, 0, 7));
	colours.Sonar02 = Art(new Vector3(5, 0, 7));
	colours.Sonar03 = Art(new Vector3(5, 0, 7));
	colours.Sonar04 = Art(new Vector3(5, 0, 7));
	colours.BG01 = Art(new Vector3(5, -1, 7));
	colours.BG02 = Art(new Vector3(5, -1, 7));
	Add<CamShake>(new Vector3(5, 12, 7)).amount = 0.01f;
	// Builds an 11 by 15 grid, with x from 0 to 10 and z from 0 to 14, so 165 tiles. The type
	// alternates as a checkerboard: (0, 0) gets 0 and (1, 0) gets 1.
	for (var x = 0; x <= 10; x++)
	{
		for (var z = 0; z <= 14; z++)
		{
			var tile = Add<TileController>(new Vector3(x, -0.5f, z));
			tile.type = (x + z) % 2;
			tile.Sonar = Art(new Vector3(x, -0.4f, z));
			// Parenting makes the sonar live only while its tile is live.
			tile.Sonar.transform.SetParent(tile.transform);
		}
	}
	Add<TileShadowMove>(new Vector3(5, -0.6f, 5));
	var mark = Add<BurnMarkMove>(new Vector3(3, -0.3f, 4));
	mark.Tile = Add<SpriteRenderer>(default, mark.gameObject);
	mark.Burn01 = new Sprite();
	mark.Burn02 = new Sprite();
	mark.Burn03 = new Sprite();
	Add<MineCarrierMove>(new Vector3(-5, 1, 3)).CarrierSprite = Add<SpriteRenderer>(default);
	Shape(Add<CrumpleMesh>(new Vector3(-3, 0, 12)));
	Shape(Add<SinusCurveModifier>(new Vector3(12, -1, 2)));
	Shape(Add<SmoothRandomPosition>(new Vector3(-2, 2, -2)));
}
