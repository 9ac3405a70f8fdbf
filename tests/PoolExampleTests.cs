/*
 * Tests for the pool example scenes: each class loads its scene, advances it with "wait" commands
 * and checks the timestamped log, the live objects and the PoolManager registry. Times pulls out
 * the timestamps of one log line, and AssertGaps checks the spacing between them.
 */
using System.Linq;
using System.Text.RegularExpressions;
using PathologicalGames;
using UnityEngine;
using Xunit;

public class PoolExampleTests : Scene {
	public PoolExampleTests() : base("PoolExamples") {
	}

	/// <summary>
	/// Returns the bracketed timestamp before each occurrence of the escaped line, in log order;
	/// "[1.5] X" then "[2.5] X" gives {1.5, 2.5}.
	/// </summary>
	float[] Times(string line) {
		return Regex.Matches(Log, @"\[([\d.]+)\] " + Regex.Escape(line)).Select(m => float.Parse(m.Groups[1].Value)).ToArray();
	}

	/// <summary>
	/// Pairs each expected gap with the next and previous timestamp, allowing 0.03 either way;
	/// times {0, 3, 5} passes expected {3, 2}.
	/// </summary>
	static void AssertGaps(float[] expected, float[] times) {
		Assert.Equal(expected.Length, times.Length - 1);
		Assert.All(expected.Zip(times.Skip(1), times), gap => Assert.Equal(gap.First, gap.Second - gap.Third, 0.03f));
	}

	[Fact]
	public void OnSpawnedExampleLogsSpawnsAndDespawnsWithThePoolName() {
		Run("wait 3");
		Assert.Contains("OnSpawned running for 'Sparks(Clone)' in pool 'Particles'.", Log);
		Assert.Contains("OnDespawned unning for 'Sparks(Clone)' in pool 'Particles'.", Log);
	}

	[Fact]
	public void ParticleWaitTestWaitsForEachSystemThenSpawnsAndDespawnsAgain() {
		Run("wait 12");
		float[] spawns = Times("OnSpawnedExample | OnSpawned running for 'Embers(Clone)'");
		// Seven spawns give six gaps, the 3, 2, 0.25 rhythm twice over.
		AssertGaps(new[] { 3f, 2f, 0.25f, 3f, 2f, 0.25f }, spawns.Take(7).ToArray());
		// Despawn times are rounded to two decimals before the exact comparison with the second
		// spawn plus two seconds.
		Assert.Contains(spawns[1] + 2, Times("OnSpawnedExample | OnDespawned unning for 'Embers(Clone)'").Select(t => (float)System.Math.Round(t, 2)));
	}

	[Fact]
	public void ReallySimpleParticleSpawnerSpawnsEveryInterval() {
		Run("wait 4.1");
		AssertGaps(new[] { 1f, 1f, 1f, 1f }, Times("OnSpawnedExample | OnSpawned running for 'Sparks(Clone)'"));
	}

	[Fact]
	public void ReallySimpleAudioSpawnerPlaysSoundsAtFreshPitchesAndTestsItsMusic() {
		// At 0.1 seconds the first blip and the tune have both started.
		Run("wait 0.1");
		AudioSource tune = Live<AudioSource>().Single(a => a.name == "Tune(Clone)");
		Assert.True(tune.isPlaying);
		float firstPitch = Live<AudioSource>().Single(a => a.name == "Blip(Clone)").pitch;
		Run("wait 2");
		float secondPitch = Live<AudioSource>().Single(a => a.name == "Blip(Clone)").pitch;
		Assert.All(new[] { firstPitch, secondPitch }, pitch => Assert.InRange(pitch, 0.7f, 1.4f));
		Assert.NotEqual(firstPitch, secondPitch);
		AssertGaps(new[] { 2f }, Times("Blip(Clone) plays blip"));
		// By 2.1 seconds the tune's object has gone inactive.
		Assert.False(tune.gameObject.activeInHierarchy);

		// By 5.6 seconds the tune has played twice, three seconds apart, and no live copy is still
		// playing.
		Run("wait 3.5");
		AssertGaps(new[] { 3f }, Times("Tune(Clone) plays tune"));
		Assert.DoesNotContain(Live<AudioSource>(), a => a.name == "Tune(Clone)" && a.isPlaying);
	}
}

public class PoolDestroyExampleTests : Scene {
	public PoolDestroyExampleTests() : base("PoolDestroyExample") {
	}

	[Fact]
	public void DeleteAndCreateInSameFrameReplacesThePoolOverAndOver() {
		Run("wait 1");
		SpawnPool before = PoolManager.Pools["Shapes"];
		for (int i = 0; i < 3; i++) {
			Run("wait 2");
			SpawnPool after = PoolManager.Pools["Shapes"];
			// Unity's == reports a destroyed object as null, so the old pool is gone and a new one
			// is registered under the same name.
			Assert.True(before == null && after != null);
			Assert.Same(after, One<SpawnPool>());
			before = after;
		}
	}

	[Fact]
	public void OnCreatedDelegateExampleRunsForEachPoolOfItsName() {
		Run("wait 4.5");
		// Lines with the same timestamp count once, so this checks three separate times.
		Assert.Equal(3, Regex.Matches(Log, @"\[([\d.]+)\] OnCreatedDelegateExample RunMe ran for pool Shapes").Select(m => m.Groups[1].Value).Distinct().Count());
	}
}
