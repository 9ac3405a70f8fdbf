/*
 * Plays the Main scene through scripted commands and checks what the game does: song start and
 * note timing, hits, scoring, visualizers and scenery that spawn and recycle along the path, the
 * day cycle, resets and engine settings. Each test sends commands such as waits, keys, buttons and
 * hits through Run. It then reads components found with One and Live, or counts and times lines in
 * Log.
 */
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

public class MainSceneTests : Scene {
	public MainSceneTests() : base("Main") {
	}

	/// <summary>
	/// Returns the seconds of the first log entry that reads bracketed time, a space, then this
	/// exact text. Regex.Escape keeps characters such as parentheses literal. For example, "[4.50]
	/// Starting Game" gives 4.5. If the text is absent the group is empty and float.Parse throws.
	/// </summary>
	float TimeOf(string line) {
		return float.Parse(Regex.Match(Log, @"\[([\d.]+)\] " + Regex.Escape(line)).Groups[1].Value);
	}

	/// <summary>
	/// The hindmost of these is recycled, or spawned again further on, once the player is
	/// that far past it.
	/// </summary>
	void AssertRecycledOncePassed(Component[] live, float distance) {
		// The remaining distance is passed as seconds, which assumes the player advances one unit
		// per second. With firstZ 10, distance 50.5 and the player at 6, it waits 54.5. Either
		// deactivation or a larger z counts as recycling.
		Component first = live.OrderBy(c => c.transform.position.z).First();
		float firstZ = first.transform.position.z;
		Run("wait " + (firstZ + distance - Player.Instance.transform.position.z));
		Assert.True(!first.gameObject.activeInHierarchy || first.transform.position.z > firstZ);
	}

	[Fact]
	public void SpaceStartsTheSongAndEachNoteSpawnsAWavePairAtItsTime() {
		Run("wait 0.5", "key space", "wait 2");
		SongStructure song = One<SongStructure>();
		Assert.Equal(0f, GameGUI.Instance.instructionsGroup.alpha);
		// Space comes half a second in, so a z of 1.9 to 2.1 means the player covered about 2
		// units in the 2 seconds since.
		Assert.InRange(Player.Instance.transform.position.z, 1.9f, 2.1f);
		Assert.Equal(new[] { song.segment1Color, song.segment1Color }, Live<Wave>().Select(w => w.trail.startColor));
		Assert.All(Live<Wave>(), w => Assert.True(w.totalBalls > 3 && w.lastBall != null));

		Run("wait 2.5");
		Assert.Equal(new[] { 0f, 0f, 0f, 1f }, Live<Wave>().Select(w => w.phase));
		AssertNear(new Vector3(0, 2, 5), GameGUI.Instance.titleTransform.position);

		Run("wait 4.5");
		Assert.Equal(new[] { 0f, 0f, 1f }, new[] { GameGUI.Instance.credits1, GameGUI.Instance.credits2, GameGUI.Instance.credits3 }.Select(c => c.alpha));
		Assert.False(GameGUI.Instance.credits1.gameObject.activeSelf);

		Run("wait 28");
		float start = TimeOf("Starting Game");
		// The \w+ stops at the space before "at volume", and each time is taken relative to
		// Starting Game. Copies carry the (Clone) suffix that Instantiate gives them.
		var plays = Regex.Matches(Log, @"\[([\d.]+)\] NoteSource\(Clone\) plays (\w+)").Select(m => (m.Groups[2].Value, float.Parse(m.Groups[1].Value) - start)).ToArray();
		var expected = new[] { ("bass1", 0f), ("drums1", 4f), ("guitar1", 8f), ("triple1", 12f), ("arp1", 16f), ("bass2", 20f), ("arp2", 24f), ("drums2", 28f), ("guitar2", 32f), ("triple2", 34f), ("bass3", 36f) };
		Assert.Equal(expected.Select(e => e.Item1), plays.Select(p => p.Item1));
		// The name check above already fixes the count, so Zip pairs every play with its nominal
		// time. Each play must lag by 0.5 to 0.55 s: drums1 logged at 4.52 s passes, while 4.6 s
		// fails.
		Assert.All(plays.Zip(expected), p => Assert.InRange(p.First.Item2 - p.Second.Item2, 0.5f, 0.55f));
	}

	[Fact]
	public void ButtonOneStartsTooAndASecondStartIsIgnored() {
		Run("button right 1", "wait 1", "key space", "button left 1", "wait 1");
		Assert.Equal(1, Count("Starting Game"));
		Assert.True(One<SongStructure>().songPlaying);
	}

	[Fact]
	public void TheSongPlaysToItsEndThenTheLevelLoadsAfresh() {
		Run("key space", "wait 51");
		SongStructure song = One<SongStructure>();
		// The w component is the cosine of half the turn, so 0 to 0.5 means each spinner has
		// turned 120 to 180 degrees. A w of 0.5 gives 120 degrees and a w of 0 gives 180.
		Assert.InRange(song.spinnerRight.localRotation.w, 0f, 0.5f);
		Assert.InRange(song.spinnerLeft.localRotation.w, 0f, 0.5f);

		Run("wait 11");
		Assert.Equal(2, Count("plays final "));
		Assert.True(Log.IndexOf("plays endMelody") < Log.IndexOf("plays endSound") && Log.IndexOf("plays endSound") < Log.IndexOf("Resetting Game"));
		// With nothing recorded every replay ends at once, silent, and the song goes on.
		Assert.Equal(6, Count("ArgumentOutOfRangeException"));
		Assert.Equal(0, Count("MusicSource plays"));
		// The old SongStructure compares equal to null once the reload has destroyed it, while One
		// finds the new one.
		Assert.True(song == null);
		Assert.False(One<SongStructure>().songPlaying);

		Run("key space");
		Assert.Equal(2, Count("Starting Game"));
	}

	[Fact]
	public void HittingABallPlaysItsNoteBurstsBuzzesScoresAndDespawnsLater() {
		Run("key space", "wait 2.2");
		SphereHelper ball = Live<SphereHelper>()[0];
		AudioSource wind = GameObject.Find("WindSource").GetComponent<AudioSource>();
		Assert.Equal(0.3f, wind.volume);
		// An empty reply means the hit found a ball, unlike the "no ball to hit" reply before the
		// song starts.
		Assert.Equal("", Run("hit left"));
		Assert.Contains("Left controller haptic event: frequency 0, amplitude 0.5, duration 0.2", Log);
		Assert.True(ball.smallBurstEffect.IsAlive());
		Assert.False(ball.largeBurstEffect.IsAlive());
		Assert.InRange(Player.Instance.score, 0.19f, 0.2f);

		Run("wait 1.1");
		Assert.Equal(1f, ball.myWave.myAudioSource.volume);
		Assert.Equal(0f, wind.volume);
		Assert.False(wind.isPlaying);
		Assert.True(ball.gameObject.activeInHierarchy);
		Run("wait 7");
		Assert.False(ball.gameObject.activeInHierarchy);
	}

	[Fact]
	public void TheFinalBallBurstsLargeAnyOtherStickBuzzesRightAndNoBallIsSaid() {
		Assert.Equal("no ball to hit", Run("hit left"));
		Run("key space", "wait 2.5");
		SphereHelper last = Live<Wave>()[0].lastBall;
		// Sending the right stick's collider straight to the last ball tests the large burst and
		// the right-hand pulse without aiming.
		last.gameObject.SendMessage("OnTriggerEnter", GameObject.Find("RightStick").GetComponent<Collider>());
		Assert.Contains("Right controller haptic event: frequency 1, amplitude 1, duration 0.5", Log);
		Assert.True(last.largeBurstEffect.IsAlive());
		Assert.False(last.smallBurstEffect.IsAlive());
	}

	[Fact]
	public void ANoteHitTwoThirdsJoinsTheLoopOnceAndReplaysFromSegmentTwo() {
		Run("key space", "wait 2");
		for (int i = 0; i < 13; i++) Run("hit left");
		Assert.Equal(1, Count("Last Balls Bursting"));
		Assert.Single(One<SongStructure>().playersLoop);

		Run("wait 40");
		// Count takes a regular expression here, hence the escaped dots. bass1 must play four
		// times at half volume and once at full volume.
		Assert.Equal(4, Count(@"MusicSource plays bass1 at volume 0\.50"));
		Assert.Equal(1, Count(@"MusicSource plays bass1 at volume 1\.00"));
	}

	[Fact]
	public void ScoreIsCappedAtTwentyDecaysAfterAPulseAndStopsAtZero() {
		Run("key space");
		for (int i = 0; i < 110; i++) Run("key g");
		Assert.Equal("20.0", GameGUI.Instance.scoreText.text);
		Assert.Equal(1f, Player.Instance.GetScoreRatio(), 2);

		// One second takes the capped 20 to about 18. Ten more seconds at that rate would reach
		// -2, so an exact 0 shows that the score stops at zero.
		Run("wait 1");
		Assert.InRange(Player.Instance.score, 17.85f, 18.15f);
		Run("wait 10");
		Assert.Equal(0f, Player.Instance.score);
		Assert.Equal("0.0", GameGUI.Instance.scoreText.text);
	}

	[Fact]
	public void TheJoystickResetsAndButtonTwoRecenters() {
		Run("key space", "wait 3");
		SongStructure song = One<SongStructure>();
		Assert.NotEmpty(Live<Wave>());
		Run("button left stick");
		Assert.Contains("Resetting Game", Log);
		Assert.True(song == null);
		Assert.Empty(Live<Wave>());
		Assert.Empty(Live<SphereHelper>());
		Assert.False(One<SongStructure>().songPlaying);

		Run("button right 2");
		Assert.Contains("Tracking recentered", Log);
	}

	[Fact]
	public void VisualizersSpawnBesideTheBandFollowTheScoreAndRecycleBehind() {
		Run("key space", "wait 24");
		Transform scenery = One<VisualizerSpawner>().transform.parent;
		Visualizer[] live = Live<Visualizer>();
		Assert.All(live, v => Assert.True(v.transform.parent == scenery && System.Math.Abs(v.transform.position.x) >= 5));
		Assert.Equal(5, live.Select(v => v.GetType()).Distinct().Count());
		Assert.Equal(2, live.Select(v => v.transform.position.x > 0).Distinct().Count());
		VisualizerLight glow = live.OfType<VisualizerLight>().First();
		VisualizerEffect mist = live.OfType<VisualizerEffect>().First();
		VisualizerVertical pillar = live.OfType<VisualizerVertical>().First();
		Ocean ocean = live.OfType<Ocean>().First();
		Clouds clouds = live.OfType<Clouds>().First();
		// These are the values at score 0. After the 150 presses below, more than the 110 that
		// capped the score in the scoring test, intensity goes from 0 to 3, rate from 1 to 50 and
		// alpha from 0.2 to 1, and both frequencies grow fourfold.
		Assert.Equal(0f, glow.light.intensity, 0.01f);
		Assert.Equal(1f, mist.effect.emission.rate.constant, 0.1f);
		Assert.Equal(0.2f, mist.effect.main.startColor.color.a, 0.01f);
		Assert.Equal(0.25f, ocean.frequency, 0.01f);
		Assert.Equal(0.125f, clouds.frequency, 0.01f);
		Transform wave = Live<Transform>().First(t => t.parent == ocean.transform);
		float pillarY = pillar.transform.localPosition.y, waveY = wave.localPosition.y;

		for (int i = 0; i < 150; i++) Run("key g");
		Assert.Equal(3f, glow.light.intensity, 0.05f);
		Assert.Equal(50f, mist.effect.emission.rate.constant, 1f);
		Assert.Equal(1f, mist.effect.main.startColor.color.a, 0.02f);
		Assert.Equal(1f, ocean.frequency, 0.02f);
		Assert.Equal(0.5f, clouds.frequency, 0.02f);
		Assert.InRange(pillar.transform.localPosition.y - pillarY, 0.9f, 3.1f);
		Assert.NotEqual(waveY, wave.localPosition.y);

		AssertRecycledOncePassed(live, 40.5f);
	}

	[Fact]
	public void EnvObjectsSpawnAtRandomAndRecycleFiftyBehind() {
		Run("key space", "wait 6");
		EnvObject[] live = Live<EnvObject>();
		Assert.True(live.Length > 1);
		Assert.All(live, e => Assert.InRange(e.transform.position.x, -20f, 20f));
		Assert.Equal(live.Length, live.Select(e => e.transform.rotation.w).Distinct().Count());
		AssertRecycledOncePassed(live, 50.5f);
	}

	[Fact]
	public void AnEnvSpawnerNotStartedOnOnlyMakesItsPools() {
		One<EnvSpawner>().startOn = false;
		Run("key space", "wait 6");
		Assert.Empty(Live<EnvObject>());
		Assert.NotNull(GameObject.Find("Rock Pool"));
	}

	[Fact]
	public void TheDayCycleFollowsTheSongAndIsRestoredOnQuit() {
		Run("key space", "wait 30");
		Light sun = One<ColorChanger>().light;
		// The last argument here is a count of decimal places, not a tolerance.
		Assert.Equal(0.03f, RenderSettings.fogDensity, 3);
		Assert.Equal(0.6f, sun.color.g, 2);
		Assert.Equal(1.5f, RenderSettings.skybox.GetFloat("_AtmosphereThickness"), 2);

		Assert.Null(Host.Run("quit"));
		Assert.Equal(0.01f, RenderSettings.fogDensity);
		Assert.Equal(Color.white, sun.color);
		Assert.Equal(1f, RenderSettings.skybox.GetFloat("_AtmosphereThickness"));
	}

	[Fact]
	public void SpawnersKeepTheirGapToThePlayer() {
		Run("key space", "wait 10");
		Assert.Equal(5f, One<VisualizerSpawner>().transform.position.z - Player.Instance.transform.position.z, 3);
	}

	[Fact]
	public void TheRotatorTurnsOncePerRevolutionPausesAndSlowsForAFrame() {
		Rotator rotator = One<Rotator>();
		// Forward mapped to +x is a quarter turn about y. With the 5 s revolution checked below,
		// 1.25 s is 1.25 / 5 * 360 = 90 degrees.
		Run("wait 1.25");
		AssertNear(new Vector3(1, 0, 0), rotator.transform.rotation * Vector3.forward);
		rotator.Pause();
		Run("wait 1");
		AssertNear(new Vector3(1, 0, 0), rotator.transform.rotation * Vector3.forward);
		rotator.Unpause();
		rotator.Slow(0.5f);
		// Slow(0.5) doubles the revolution time to 10 for one 1/60 s frame, and the next frame
		// restores 5.
		Host.Wait(1 / 60f);
		Assert.Equal(10f, rotator.revolutionTime);
		Host.Wait(1 / 60f);
		Assert.Equal(5f, rotator.revolutionTime);
	}

	[Fact]
	public void MusicLivesThroughLevelLoadsAndALaterDuplicateDropsItsComponent() {
		Music music = Music.Instance;
		Run("button left stick");
		// The kept Music must be the only Music component, while the Music object loaded again
		// with the scene remains beside it.
		Assert.Same(music, One<Music>());
		Assert.Equal(2, Live<Transform>().Count(t => t.name == "Music"));
	}

	[Fact]
	public void PhysicsSettingsApplyAtStart() {
		// The scene replaces the Physics stub's defaults of -9.81 and 2 within the first 0.1 s.
		Run("wait 0.1");
		Assert.Equal(-6.8f, Physics.gravity.y);
		Assert.Equal(1.02f, Physics.bounceThreshold, 3);
	}

	[Fact]
	public void AParticleSystemRecyclesAfterDurationAndLifetime() {
		// The two checks bracket 2 s, which is the ParticleSystem stub's default duration plus
		// startLifetime, 1 + 1. GameObject.Find sees only active objects.
		Run("wait 1.9");
		Assert.NotNull(GameObject.Find("Sparkles"));
		Run("wait 0.2");
		Assert.Null(GameObject.Find("Sparkles"));
	}

	[Fact]
	public void ALineExpiresWhenItsFramesUseUpItsTime() {
		// With 0.04 s to live, two frames of 1/60 s use 0.033 s and leave the line alive. The
		// third frame reaches 0.05 s, so it expires.
		var line = new Line(Vector3.zero, Vector3.one, Color.white, 0.04f);
		Host.Wait(1 / 60f);
		Assert.False(line.Expired());
		Host.Wait(1 / 60f);
		Assert.False(line.Expired());
		Host.Wait(1 / 60f);
		Assert.True(line.Expired());
	}
}
