/*
 * Drives each game script with PlayerLoop.Step at 60 frames a second, then checks what it leaves
 * in the level, on the clock and in the static fields of the scripts. The engine state is static,
 * so the constructor empties the level and resets the Game, Dead and sonar flags before each test,
 * and the test runs are kept serial. Helpers build what a script reads. Builder wires a
 * GameBuilder to a pool of four enemies, Enemy builds an EnemyAI with collider, sprite and sounds,
 * Touching places a tagged collider for triggers, and Triangle gives a deformer a one-triangle
 * mesh.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// One test a job of ../shared/JOBS.md, each through the script on the engine stand-in, then the
// branches the jobs rest on. The engine's state is static, so each test starts from an empty level.
public class JobTests
{
	/// <summary>
	/// xUnit makes a new instance for each test, so this runs before every one. PlayerPrefs,
	/// GameBuilder.MineActive, GameBuilder.Begin and MineCarrierMove.direction are not reset here,
	/// so the tests that depend on them set them themselves.
	/// </summary>
	public JobTests()
	{
		PlayerLoop.Clear();
		GameBuilder.Game = false;
		GameBuilder.Dead = false;
		GameBuilder.sonar = false;
	}
	
	private static void Run(float seconds)
	{
		// Seconds become a whole count of frames: 0.25 s gives 15 steps, and 3.9 s gives 234
		// steps.
		for (var i = 0; i < Math.Round(seconds * 60); i++)
		{
			PlayerLoop.Step(1 / 60f);
		}
	}
	
	private static T Add<T>(GameObject owner = null) where T : Component, new()
	{
		return (owner ?? new GameObject()).AddComponent<T>();
	}
	
	private static GameObject[] Pool(int size)
	{
		var pool = Enumerable.Range(0, size).Select(i => new GameObject()).ToArray();
		foreach (var enemy in pool)
		{
			enemy.SetActive(false);
		}
		return pool;
	}
	
	/// <summary>
	/// The point must have y exactly 0 and lie on the grid's rim. That means either z 0 or 14 with
	/// x from -1 to 9, or x 0 or 10 with z from -1 to 13. For example, (10, 0, 5) passes and (5, 0,
	/// 7) fails. The exact comparisons only accept whole-number spawn points.
	/// </summary>
	private static bool OnEdge(Vector3 p)
	{
		return p.y == 0 && ((p.z == 0 || p.z == 14) && p.x >= -1 && p.x <= 9 || (p.x == 0 || p.x == 10) && p.z >= -1 && p.z <= 13);
	}
	
	private static GameBuilder Builder()
	{
		// The end screen starts inactive so that a test can see the builder switch it on.
		var builder = Add<GameBuilder>();
		builder.bestScoreText = Add<TextMesh>();
		builder.Enemies = Pool(4);
		builder.StartScreen = new GameObject();
		builder.EndScreen = new GameObject();
		builder.EndScreen.SetActive(false);
		builder.MineSound = Add<AudioSource>();
		builder.BaseTrack = new[] { Add<AudioSource>() };
		return builder;
	}
	
	/// <summary>
	/// Every call builds a new enemy. The sprite lives on an object of its own, which Alpha reads,
	/// and MineBlow starts inactive.
	/// </summary>
	private static EnemyAI Enemy(Vector3 at)
	{
		var ai = Add<EnemyAI>();
		ai.transform.position = at;
		Add<Collider>(ai.gameObject);
		ai.Sprite = Add<SpriteRenderer>().gameObject;
		ai.SoundEnemyWalk = new[] { Add<AudioSource>(), Add<AudioSource>() };
		ai.MineBlow = Pool(1)[0];
		return ai;
	}
	
	/// <summary>
	/// The collider touches any other live collider less than 1 away. The trigger is sent on the
	/// next Step, once, when the touch begins.
	/// </summary>
	private static GameObject Touching(string tag, Vector3 at)
	{
		var other = Add<Collider>().gameObject;
		other.tag = tag;
		other.transform.position = at;
		return other;
	}
	
	/// <summary>
	/// GetComponent finds a SpriteRenderer here too, because it is a Renderer.
	/// </summary>
	private static float Alpha(Component c)
	{
		return c.GetComponent<Renderer>().material.color.a;
	}
	
	[Fact]
	public void LevelLoaderLoadsSonarAfterFourSeconds()
	{
		var loaded = false;
		Application.levels["sonar"] = () => loaded = true;
		Add<LevelLoader>();
		Run(3.9f);
		Assert.Equal(0, QualitySettings.vSyncCount);
		Assert.Equal(60, Application.targetFrameRate);
		Assert.False(loaded);
		Run(0.2f);
		Assert.True(loaded);
	}
	
	[Fact]
	public void GameBuilderStartShowsBestScoreAndWaitsToBegin()
	{
		// PlayerPrefs survive from other tests, so they are cleared first. The first builder takes
		// its first frame before the score is stored and shows 0. The second takes its first frame
		// after the store and shows 7, so the text is set once, on the builder's first frame.
		PlayerPrefs.DeleteAll();
		var none = Builder();
		PlayerLoop.Step(1 / 60f);
		PlayerPrefs.SetInt("BestScore", 7);
		var stored = Builder();
		PlayerLoop.Step(1 / 60f);
		Assert.Equal("0", none.bestScoreText.text);
		Assert.Equal("7", stored.bestScoreText.text);
		Assert.True(GameBuilder.Begin);
		Assert.False(GameBuilder.Game);
		Assert.False(GameBuilder.Dead);
		Assert.Equal(4, stored.MaxNumberOfEnemies);
	}
	
	[Fact]
	public void GameBuilderSpawnsTheFirstInactiveEnemyOnAnEdge()
	{
		// No enemy is active after one frame, but the first one stands on the rim by 0.25 s.
		var builder = Builder();
		PlayerLoop.Step(1 / 60f);
		Assert.DoesNotContain(builder.Enemies, e => e.activeSelf);
		Run(0.25f);
		Assert.True(builder.Enemies[0].activeSelf);
		Assert.True(OnEdge(builder.Enemies[0].transform.position));
	}
	
	[Fact]
	public void GameBuilderSpawnsNoneWhileAllFourAreActive()
	{
		// All four are placed within 2 s. Another second leaves every position unchanged, so
		// nothing respawns while the pool is full.
		var builder = Builder();
		Run(2);
		Vector3[] placed = builder.Enemies.Select(e => e.transform.position).ToArray();
		Assert.All(placed, p => Assert.True(OnEdge(p)));
		Run(1);
		Assert.Equal(placed, builder.Enemies.Select(e => e.transform.position));
	}
	
	[Fact]
	public void GameBuilderBeginsOnATapAndEndsWhenAnEnemyReachesTheStation()
	{
		// MineActive is static, so it is set here. Before the tap the mine sound keeps its 0.5.
		// The tap registers on the next Step, which starts the game and hides the start screen.
		// Three seconds without a mine leave the volume at 0, and a second with one brings it part
		// way up. An enemy on the station's own point then ends the game within 6 frames, with the
		// base track slightly down.
		GameBuilder builder = Builder();
		builder.MineSound.volume = 0.5f;
		GameBuilder.MineActive = false;
		Run(1);
		Assert.False(GameBuilder.Game);
		Assert.Equal(0.5f, builder.MineSound.volume);
		Input.Press(0);
		PlayerLoop.Step(1 / 60f);
		Assert.False(GameBuilder.Begin);
		Assert.True(GameBuilder.Game);
		Assert.False(builder.StartScreen.activeSelf);
		Run(3);
		Assert.Equal(0, builder.MineSound.volume);
		GameBuilder.MineActive = true;
		Run(1);
		Assert.InRange(builder.MineSound.volume, 0.1f, 0.9f);
		Enemy(new Vector3(5, 0, 7));
		Touching("SonarBody", new Vector3(5, 0, 7));
		Run(0.1f);
		Assert.False(GameBuilder.Game);
		Assert.True(builder.EndScreen.activeSelf);
		Assert.InRange(builder.BaseTrack[0].volume, 0.9f, 0.99f);
	}
	
	[Fact]
	public void GameBuilder1SetsTheScreenAndSpawnsFromFive()
	{
		// After 10.1 s the screen is 600 by 1024 and full screen, and all five enemies stand on
		// the rim.
		var builder = Add<GameBuilder1>();
		builder.Enemies = Pool(5);
		Run(10.1f);
		Assert.Equal((600, 1024, true), (Screen.width, Screen.height, Screen.fullScreen));
		Assert.All(builder.Enemies, e => Assert.True(e.activeSelf && OnEdge(e.transform.position)));
	}
	
	[Fact]
	public void EnemyStepsOneTileTowardTheStationEachFireRate()
	{
		// From the origin, each step moves the enemy 1 in x and 1 in z toward the station at (5,
		// 0, 7): (0, 0, 0) goes to (1, 0, 1), then (2, 0, 2). The first step comes on the first
		// frame. The second comes after about 0.42 s but by about 0.62 s. An enemy already at the
		// station stays there with no walk sound playing.
		GameBuilder.Game = true;
		var enemy = Enemy(new Vector3(0, 0, 0));
		PlayerLoop.Step(1 / 60f);
		Assert.Equal(new Vector3(1, 0, 1), enemy.transform.position);
		Assert.Contains(enemy.SoundEnemyWalk, s => s.isPlaying);
		Run(0.4f);
		Assert.Equal(new Vector3(1, 0, 1), enemy.transform.position);
		Run(0.2f);
		Assert.Equal(new Vector3(2, 0, 2), enemy.transform.position);
		var arrived = Enemy(new Vector3(5, 0, 7));
		Run(1);
		Assert.Equal(new Vector3(5, 0, 7), arrived.transform.position);
		Assert.DoesNotContain(arrived.SoundEnemyWalk, s => s.isPlaying);
	}
	
	[Fact]
	public void EnemyStandsStillWhileTheGameIsOff()
	{
		// Game is false from the constructor, so the enemy never moves.
		var enemy = Enemy(new Vector3(0, 0, 0));
		Run(1);
		Assert.Equal(new Vector3(0, 0, 0), enemy.transform.position);
	}
	
	[Fact]
	public void EnemyIsHiddenUntilASonarWaveThenFades()
	{
		// The sprite is invisible after the first frame. A SonarWave 0.5 away triggers, the alpha
		// is fully up 15 frames later, and it is part way down 6 frames after that.
		var enemy = Enemy(new Vector3(0, 0, 0));
		PlayerLoop.Step(1 / 60f);
		Assert.Equal(0, Alpha(enemy.Sprite.transform));
		Touching("SonarWave", new Vector3(0, 0, 0.5f));
		Run(0.25f);
		Assert.Equal(1, Alpha(enemy.Sprite.transform));
		Run(0.1f);
		Assert.InRange(Alpha(enemy.Sprite.transform), 0.01f, 0.99f);
	}
	
	[Fact]
	public void EnemyContactEndsTheGameAtTheStationAndBlowsUpOnAMine()
	{
		// Game is off here, so neither enemy moves. A single frame on an active mine sets the
		// blast at the enemy, removes the mine, turns MineActive off and schedules the next mine
		// at the current time plus mineRate, all without killing the player. Touching the station
		// then sets Dead and parks both enemies inactive at (15, 0, 15).
		var mined = Enemy(new Vector3(2, 0, 2));
		GameObject mine = Touching("Mine", new Vector3(2, 0, 2));
		GameBuilder.MineActive = true;
		PlayerLoop.Step(1 / 60f);
		Assert.True(mined.MineBlow.activeSelf);
		Assert.Equal(new Vector3(2, 0, 2), mined.MineBlow.transform.position);
		Assert.False(mine.activeSelf);
		Assert.False(GameBuilder.MineActive);
		Assert.Equal(Time.time + GameBuilder.mineRate, GameBuilder.nextMine);
		Assert.False(GameBuilder.Dead);
		var arriving = Enemy(new Vector3(5, 0, 7));
		Touching("SonarBody", new Vector3(5, 0, 7));
		PlayerLoop.Step(1 / 60f);
		Assert.True(GameBuilder.Dead);
		Assert.All(new[] { mined, arriving }, e => Assert.False(e.gameObject.activeSelf));
		Assert.All(new[] { mined, arriving }, e => Assert.Equal(new Vector3(15, 0, 15), e.transform.position));
	}
	
	/// <summary>
	/// The child renderer at index 0 is the one whose alpha the tests read.
	/// </summary>
	private static BurnMarkMove BurnMark()
	{
		var mark = Add<BurnMarkMove>();
		mark.Tile = Add<SpriteRenderer>();
		mark.Burn01 = new Sprite();
		mark.Burn02 = new Sprite();
		mark.Burn03 = new Sprite();
		Add<Renderer>().transform.SetParent(mark.transform);
		return mark;
	}
	
	[Fact]
	public void BurnMarkTurnsAndFadesWhileTheGameRuns()
	{
		// The size, scale and sprite are already chosen on the first frame, while Game is still
		// off, and the alpha stays at 1. Then 0.6 s of play turns the mark, fades it a little and
		// sets z to -2 times random.
		BurnMarkMove mark = BurnMark();
		PlayerLoop.Step(1 / 60f);
		Assert.Equal(1, Alpha(mark.transform.GetChild(0)));
		GameBuilder.Game = true;
		Quaternion turn = mark.transform.localRotation;
		Assert.InRange(mark.rndS, 1, 2);
		Assert.Equal(new Vector3(mark.rndS, mark.rndS, mark.rndS), mark.transform.localScale);
		Assert.Contains(mark.Tile.sprite, new[] { mark.Burn01, mark.Burn02, mark.Burn03 });
		Run(0.6f);
		Assert.NotEqual(turn, mark.transform.localRotation);
		Assert.InRange(Alpha(mark.transform.GetChild(0)), 0.9f, 0.99f);
		Assert.Equal(-2 * mark.random, mark.transform.position.z, 5);
	}
	
	[Fact]
	public void BurnMarkIsParkedBelowAlphaPointTwo()
	{
		// An alpha of 0.19 is under 0.2, so one frame is enough to park the mark inactive at (15,
		// 0, 15).
		GameBuilder.Game = true;
		BurnMarkMove mark = BurnMark();
		mark.transform.GetChild(0).GetComponent<Renderer>().material.color = new Color(1, 1, 1, 0.19f);
		PlayerLoop.Step(1 / 60f);
		Assert.False(mark.gameObject.activeSelf);
		Assert.Equal(new Vector3(15, 0, 15), mark.transform.position);
	}
	
	[Fact]
	public void MineCarrierMovesItsWayAndLeavesPastTheEdge()
	{
		// Direction is static and not reset between tests, so it is set here. With direction 0,
		// one frame moves the carrier from x 29.97 to 30.02 and z 0.005, which takes it past the
		// edge and deactivates it. With direction 1, a carrier starting at the origin ends 0.6 s
		// later at x -0.1 and z -0.01.
		GameBuilder.Game = true;
		MineCarrierMove.direction = 0;
		var carrier = Add<MineCarrierMove>();
		carrier.transform.position = new Vector3(29.97f, 0, 0);
		PlayerLoop.Step(1 / 60f);
		Assert.Equal(30.02f, carrier.transform.position.x, 4);
		Assert.Equal(0.005f, carrier.transform.position.z, 4);
		Assert.False(carrier.gameObject.activeSelf);
		MineCarrierMove.direction = 1;
		carrier = Add<MineCarrierMove>();
		Run(0.6f);
		Assert.Equal(-0.1f, carrier.transform.position.x, 4);
		Assert.Equal(-0.01f, carrier.transform.position.z, 4);
	}
	
	[Fact]
	public void TileShowsItsSonarByTypeAndResyncsWhileSonarIsOn()
	{
		// On its first frame, each tile shows its sonar by type: type 0 hides it and type 1 shows
		// it. A later change of type shows nothing until GameBuilder.sonar is set.
		var hiding = Add<TileController>();
		hiding.Sonar = new GameObject();
		var showing = Add<TileController>();
		showing.type = 1;
		showing.Sonar = Pool(1)[0];
		PlayerLoop.Step(1 / 60f);
		Assert.False(hiding.Sonar.activeSelf);
		Assert.True(showing.Sonar.activeSelf);
		hiding.type = 1;
		PlayerLoop.Step(1 / 60f);
		Assert.False(hiding.Sonar.activeSelf);
		GameBuilder.sonar = true;
		PlayerLoop.Step(1 / 60f);
		Assert.True(hiding.Sonar.activeSelf);
	}
	
	[Fact]
	public void TileShadowsStepEachOnItsOwnTimerAndLoopBack()
	{
		// The shadow at the origin steps to z -0.01 on its first frame, and one at z -30 jumps
		// back to 5. The next step does not come within 0.4 s but has come by 0.6 s.
		var first = Add<TileShadowMove>();
		var looping = Add<TileShadowMove>();
		looping.transform.position = new Vector3(0, 0, -30);
		PlayerLoop.Step(1 / 60f);
		Assert.Equal(-0.01f, first.transform.position.z);
		Assert.Equal(5, looping.transform.position.z);
		Run(0.4f);
		Assert.Equal(-0.01f, first.transform.position.z);
		Run(0.2f);
		Assert.Equal(-0.02f, first.transform.position.z, 4);
	}
	
	[Fact]
	public void ColorChangerBlendsRingsAndBackgroundsAndAdvances()
	{
		// After 1 s both blends are halfway, going from red to green for the rings and from black
		// to white for the backgrounds. By 2.5 s the index has moved on to 1.
		var changer = Add<ColorChanger>();
		changer.colors = new[] { new Color(1, 0, 0), new Color(0, 1, 0) };
		changer.BGcolors = new[] { new Color(0, 0, 0), new Color(1, 1, 1), new Color(0.5f, 0.5f, 0.5f) };
		changer.Sonar01 = Add<Renderer>().gameObject;
		changer.Sonar02 = Add<Renderer>().gameObject;
		changer.Sonar03 = Add<Renderer>().gameObject;
		changer.Sonar04 = Add<Renderer>().gameObject;
		changer.BG01 = Add<Renderer>().gameObject;
		changer.BG02 = Add<Renderer>().gameObject;
		Run(1);
		Assert.Equal(0.5f, changer.Sonar04.GetComponent<Renderer>().material.color.g, 2);
		Assert.Equal(0.5f, changer.BG02.GetComponent<Renderer>().material.color.r, 2);
		Run(1.5f);
		Assert.Equal(1, changer.currentIndex);
		Assert.Equal(0.25f, changer.Sonar01.GetComponent<Renderer>().material.color.r, 1);
		Assert.Equal(0.875f, changer.BG01.GetComponent<Renderer>().material.color.r, 1);
	}
	
	[Fact]
	public void CamShakeJittersWithinAmountAndHalfOfItInX()
	{
		// A shaker with amount 1 moves every frame, by at most 0.5 in x and 1 in z. One left at
		// its default amount stays at the origin.
		var still = Add<CamShake>();
		var shaking = Add<CamShake>();
		shaking.amount = 1;
		for (var i = 0; i < 60; i++)
		{
			Vector3 before = shaking.transform.position;
			PlayerLoop.Step(1 / 60f);
			Assert.InRange(shaking.transform.position.x - before.x, -0.5f, 0.5f);
			Assert.InRange(shaking.transform.position.z - before.z, -1, 1);
			Assert.NotEqual(before, shaking.transform.position);
		}
		Assert.Equal(new Vector3(0, 0, 0), still.transform.position);
	}
	
	/// <summary>
	/// Builds one triangle in the x-z plane. The mesh copies the vertex array it is given.
	/// </summary>
	private static Mesh Triangle<T>(T deformer) where T : Component
	{
		Mesh mesh = Add<MeshFilter>(deformer.gameObject).mesh;
		mesh.vertices = new[] { new Vector3(0, 0, 0), new Vector3(1, 0, 0), new Vector3(0, 0, 1) };
		mesh.triangles = new[] { 0, 2, 1 };
		return mesh;
	}
	
	[Fact]
	public void CrumpleMeshMovesTheOriginalVerticesByNoiseEachFrame()
	{
		// Since vertices hands out copies, original keeps the starting points. The crumpled mesh
		// changes every frame and strays from the start by between 0.03 and 0.1. Its bounds follow
		// the moved points, and its normals come out unit length. A crumple left at its defaults
		// gets bounds but no normals.
		var crumpling = Add<CrumpleMesh>();
		crumpling.scale = 0.1f;
		crumpling.recalculateNormals = true;
		Mesh mesh = Triangle(crumpling);
		Vector3[] original = mesh.vertices;
		Mesh plain = Triangle(Add<CrumpleMesh>());
		var largest = 0f;
		Vector3[] later = original;
		for (var frame = 0; frame < 120; frame++)
		{
			PlayerLoop.Step(1 / 60f);
			Assert.NotEqual(later, mesh.vertices);
			later = mesh.vertices;
			Vector3[] moves = later.Select((v, i) => v - original[i]).ToArray();
			largest = Math.Max(largest, moves.Max(m => Math.Max(Math.Abs(m.x), Math.Max(Math.Abs(m.y), Math.Abs(m.z)))));
		}
		Assert.InRange(largest, 0.03f, 0.1f);
		Assert.Equal(later.Min(v => v.x), mesh.bounds.min.x);
		Assert.Equal(later.Max(v => v.z), mesh.bounds.max.z);
		Assert.Equal(1, mesh.normals[0].magnitude, 4);
		Assert.Empty(plain.normals);
		Assert.NotEqual(0, plain.bounds.max.x);
	}
	
	[Fact]
	public void SinusCurveModifierRaisesEachVertexFromItsOriginalY()
	{
		// After 30 frames, Time.time is 0.5. Both vertices, (1, 0, 0) and (0, 0, 1), start with y
		// 0 and end at sin(0.5 × 3 + 1) × 2.
		var wave = Add<SinusCurveModifier>();
		wave.scale = 2;
		wave.speed = 3;
		Mesh mesh = Triangle(wave);
		Run(0.5f);
		Assert.Equal(Math.Sin(Time.time * 3 + 1) * 2, mesh.vertices[1].y, 4);
		Assert.Equal(Math.Sin(Time.time * 3 + 1) * 2, mesh.vertices[2].y, 4);
	}
	
	[Fact]
	public void SmoothRandomPositionWandersAroundItsStart()
	{
		// The noise is read again at the same Time.time, so it equals the script's last offset.
		// Because range z is 0, z stays at 5.
		var wanderer = Add<SmoothRandomPosition>();
		wanderer.transform.position = new Vector3(3, 4, 5);
		wanderer.range = new Vector3(1, 2, 0);
		Run(1);
		Vector3 offset = SmoothRandom.GetVector3(wanderer.speed);
		Assert.Equal(new Vector3(3, 4, 5) + Vector3.Scale(offset, wanderer.range), wanderer.transform.position);
		Assert.NotEqual(offset, new Vector3(0, 0, 0));
		Assert.All(new[] { offset.x, offset.y, offset.z }, part => Assert.InRange(part, -1, 1));
	}
	
	[Fact]
	public void DestroyDisablesHalfASecondAfterStartAndEachActivation()
	{
		// The object is still active at 0.45 s but off by 0.55 s. Activating it again restarts the
		// same half-second.
		GameObject blast = Add<Destroy>().gameObject;
		Run(0.45f);
		Assert.True(blast.activeSelf);
		Run(0.1f);
		Assert.False(blast.activeSelf);
		blast.SetActive(true);
		Run(0.45f);
		Assert.True(blast.activeSelf);
		Run(0.1f);
		Assert.False(blast.activeSelf);
	}
	
	[Fact]
	public void BlinkAlternatesAlphaEveryPointThreeSeconds()
	{
		// The alpha is 1 at 0.2 s, 0 at 0.45 s and 1 again at 0.75 s.
		var text = Add<blink>();
		Add<Renderer>(text.gameObject);
		Run(0.2f);
		Assert.Equal(1, Alpha(text));
		Run(0.25f);
		Assert.Equal(0, Alpha(text));
		Run(0.3f);
		Assert.Equal(1, Alpha(text));
	}
}
