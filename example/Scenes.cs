// The example's scenes, built in code from the game's classes with field values as an editor
// would set them. Art, sounds and meshes are blank placeholders.
using System;
using System.Collections.Generic;
using OvrTouch.Services;
using PathologicalGames;
using UnityEngine;
using UnityEngine.UI;

public static class Scenes {
	/// <summary>
	/// The inactive holder for the current scene's prefabs. Each builder clears it first, because
	/// loading a scene destroys every root object, including the old holder, and Prefab then makes
	/// a new one.
	/// </summary>
	static Transform prefabs;

	/// <summary>
	/// The keys are the names Application.LoadLevel takes; Host.Start registers them before loading
	/// its first scene.
	/// </summary>
	public static void Register() {
		Application.scenes["Main"] = BuildMain;
		Application.scenes["PoolExamples"] = BuildPoolExamples;
		Application.scenes["PoolDestroyExample"] = BuildPoolDestroyExample;
	}

	/// <summary>
	/// The position is local and is set after parenting without keeping world position. With no
	/// parent the object is a root, so the position is also its world position.
	/// </summary>
	static GameObject Make(string name, Transform parent = null, float x = 0, float y = 0, float z = 0) {
		var g = new GameObject(name);
		g.transform.SetParent(parent, false);
		g.transform.localPosition = new Vector3(x, y, z);
		return g;
	}

	/// <summary>
	/// Puts one component of type T on a new object made by Make.
	/// </summary>
	static T Add<T>(string name, Transform parent = null, float x = 0, float y = 0, float z = 0) where T : Component, new() {
		return Make(name, parent, x, y, z).AddComponent<T>();
	}

	/// <summary>
	/// Prefabs live under an inactive holder: they get no messages, and their copies are live.
	/// </summary>
	static T Prefab<T>(string name) where T : Component, new() {
		if (prefabs == null) {
			prefabs = Make("Prefabs").transform;
			// An inactive holder makes every child inactive in hierarchy, so the scene load wakes
			// none of them and frame steps skip them.
			prefabs.gameObject.SetActive(false);
		}
		return Add<T>(name, prefabs);
	}

	static AudioClip Clip(string name, float seconds) {
		// Mono clips at 44100 Hz, not streamed: 0.5 seconds gives 22050 samples, and 600 seconds
		// gives 26460000.
		return AudioClip.Create(name, (int)(seconds * 44100), 1, 44100, false);
	}

	static ParticleSystem Particles(string name, Transform parent, bool playOnAwake) {
		ParticleSystem system = Add<ParticleSystem>(name, parent);
		system.playOnAwake = playOnAwake;
		return system;
	}

	static MusicNote Note(MusicNote.WavePattern pattern, MusicNote.SoundType type, float playTime) {
		return new MusicNote { pattern = pattern, type = type, playTime = playTime };
	}

	/// <summary>
	/// Each ball is its own prefab under the holder, with both burst effects as children that do
	/// not play on waking.
	/// </summary>
	static SphereHelper Ball(string name, bool first, bool last) {
		SphereHelper ball = Prefab<SphereHelper>(name);
		ball.gameObject.AddComponent<Collider>();
		ball.firstBall = first;
		ball.lastBall = last;
		ball.smallBurstEffect = Particles("SmallBurst", ball.transform, false);
		ball.largeBurstEffect = Particles("LargeBurst", ball.transform, false);
		return ball;
	}

	static Gradient Colors(Color from, Color middle, Color to) {
		// Keys at times 0, 0.5 and 1, so each gradient runs from its first color through the
		// middle one. Where the two ends match, it comes back again.
		return new Gradient { colorKeys = new[] { new GradientColorKey(from, 0), new GradientColorKey(middle, 0.5f), new GradientColorKey(to, 1) } };
	}

	static void BuildMain() {
		prefabs = null;
		// The player stands 1.5 units up. The hand anchors sit 0.3 to each side of it, and each
		// stick sits 0.4 ahead of its anchor.
		Player player = Add<Player>("Player", null, 0, 1.5f);
		player.leftHandAnchor = Make("LeftHandAnchor", player.transform, -0.3f).transform;
		player.rightHandAnchor = Make("RightHandAnchor", player.transform, 0.3f).transform;
		// Host.Hit finds the sticks by these exact names with GameObject.Find.
		Add<Collider>("LeftStick", player.leftHandAnchor, 0, 0, 0.4f);
		Add<Collider>("RightStick", player.rightHandAnchor, 0, 0, 0.4f);

		GameGUI gui = Add<GameGUI>("GameGUI");
		gui.scoreText = Add<Text>("Score", gui.transform);
		gui.scoreText.text = "0.0";
		gui.instructionsGroup = Add<CanvasGroup>("Instructions", gui.transform);
		var credits = new CanvasGroup[3];
		// Each credits group starts invisible and inactive.
		for (int i = 0; i < 3; i++) {
			credits[i] = Add<CanvasGroup>("Credits" + (i + 1), gui.transform);
			credits[i].alpha = 0;
			credits[i].gameObject.SetActive(false);
		}
		gui.credits1 = credits[0];
		gui.credits2 = credits[1];
		gui.credits3 = credits[2];
		// The title gets a RectTransform on an object made directly, then parented and placed the
		// way Make does it.
		gui.titleTransform = new GameObject("Title").AddComponent<RectTransform>();
		gui.titleTransform.SetParent(gui.transform, false);
		gui.titleTransform.localPosition = new Vector3(-4, 2, 10);

		Add<AudioSource>("WindSource").clip = Clip("wind", 600);
		Add<AudioSource>("MusicSource");
		Add<Music>("Music").music = Clip("music", 120);

		// The builder sets poolName before the load wakes the pool, so the pool registers under
		// Waves, the name WaveSpawnManager looks up.
		SpawnPool waves = Add<SpawnPool>("Waves");
		waves.poolName = "Waves";
		Wave wave = Prefab<Wave>("Wave");
		wave.trail = wave.gameObject.AddComponent<TrailRenderer>();
		wave.amplitude = 0.25f;
		wave.frequency = 4;
		wave.ballDistance = 0.25f;
		// The wave holds its ball prefabs as GameObjects. Only the first is flagged first, and
		// only the final one is flagged last.
		wave.firstBall = Ball("FirstBall", true, false).gameObject;
		wave.musicBall = Ball("MusicBall", false, false).gameObject;
		wave.finalBall = Ball("FinalBall", false, true).gameObject;

		SongStructure song = Add<SongStructure>("SongStructure", null, 0, 1, 2);
		song.spinnerLeft = Make("SpinnerLeft", song.transform, -0.6f).transform;
		song.spinnerRight = Make("SpinnerRight", song.transform, 0.6f).transform;
		// Each side's manager sits under its spinner, 0.6 units left or right of the song
		// structure at (0, 1, 2).
		song.leftSide = Add<WaveSpawnManager>("WaveSpawnManagerLeft", song.spinnerLeft);
		song.rightSide = Add<WaveSpawnManager>("WaveSpawnManagerRight", song.spinnerRight);
		// Both sides spawn the same wave prefab.
		song.leftSide.wavePrefab = song.rightSide.wavePrefab = wave.gameObject;
		song.waveSpawnManagerLeft = song.leftSide.transform;
		song.waveSpawnManagerRight = song.rightSide.transform;
		song.sounds = new List<AudioClip>();
		// One two-second clip per sound type, added in the order Enum.GetValues gives, which is
		// sorted by the enum's underlying value.
		foreach (MusicNote.SoundType type in Enum.GetValues(typeof(MusicNote.SoundType))) song.sounds.Add(Clip(type.ToString(), 2));
		song.loopTime = 8;
		song.trackDelay = 0.5f;
		song.segment1 = new List<MusicNote> { Note(MusicNote.WavePattern.upPhased, MusicNote.SoundType.drums1, 4), Note(MusicNote.WavePattern.upSync, MusicNote.SoundType.bass1, 0) };
		song.segment2 = new List<MusicNote> { Note(MusicNote.WavePattern.sideSwish, MusicNote.SoundType.guitar1, 0), Note(MusicNote.WavePattern.sidePhased, MusicNote.SoundType.triple1, 4) };
		song.segment3 = new List<MusicNote> { Note(MusicNote.WavePattern.overhead, MusicNote.SoundType.arp1, 0), Note(MusicNote.WavePattern.upSync, MusicNote.SoundType.bass2, 4) };
		song.segment4 = new List<MusicNote> { Note(MusicNote.WavePattern.overheadFlat, MusicNote.SoundType.arp2, 0), Note(MusicNote.WavePattern.upPhased, MusicNote.SoundType.drums2, 4) };
		song.segment5 = new List<MusicNote> { Note(MusicNote.WavePattern.upSync, MusicNote.SoundType.guitar2, 0), Note(MusicNote.WavePattern.sideSwish, MusicNote.SoundType.triple2, 2), Note(MusicNote.WavePattern.upSync, MusicNote.SoundType.bass3, 4) };
		song.finalNote = Note(MusicNote.WavePattern.upSync, MusicNote.SoundType.final, 0);
		song.finalNote2 = Note(MusicNote.WavePattern.overhead, MusicNote.SoundType.final, 0);
		song.segment1Color = new Color(0.2f, 0.6f, 1f);
		song.segment2Color = new Color(0.4f, 1f, 0.6f);
		song.segment3Color = new Color(1f, 0.9f, 0.3f);
		song.segment4Color = new Color(1f, 0.5f, 0.2f);
		song.segment5Color = new Color(1f, 0.3f, 0.6f);
		song.finalColor = Color.white;
		song.endMelody = Clip("endMelody", 4);
		song.endSound = Clip("endSound", 2);
		song.lowerVolume = 0.5f;
		// The note source is itself a prefab, so it stays inactive in hierarchy.
		song.templateAudioSource = Prefab<AudioSource>("NoteSource").gameObject;

		var sky = new Material();
		// These are property names of Unity's procedural skybox shader. The exposure set here and
		// the fog density set below equal the first keys of their curves.
		sky.SetFloat("_AtmosphereThickness", 1);
		sky.SetFloat("_Exposure", 1.3f);
		sky.SetColor("_SkyTint", new Color(0.5f, 0.5f, 0.5f));
		RenderSettings.skybox = sky;
		RenderSettings.fogDensity = 0.01f;
		RenderSettings.fogColor = new Color(0.5f, 0.6f, 0.7f);
		ColorChanger day = Add<ColorChanger>("DayCycle");
		// The sun hangs 10 units above the day cycle object; Host.Show reports this light's color.
		day.light = Add<Light>("Sun", day.transform, 0, 10);
		day.songStructure = song;
		// Each curve returns at time 1 to its value at 0. For example, fog density rises from 0.01
		// to 0.03 halfway and falls back to 0.01.
		day.atmosThicknessCurve = new AnimationCurve(new Keyframe(0, 0.8f), new Keyframe(0.5f, 1.5f), new Keyframe(1, 0.8f));
		day.exposureCurve = new AnimationCurve(new Keyframe(0, 1.3f), new Keyframe(0.5f, 0.6f), new Keyframe(1, 1.3f));
		day.fogDensity = new AnimationCurve(new Keyframe(0, 0.01f), new Keyframe(0.5f, 0.03f), new Keyframe(1, 0.01f));
		day.skyColors = Colors(new Color(0.5f, 0.7f, 1f), new Color(1f, 0.5f, 0.3f), new Color(0.5f, 0.7f, 1f));
		day.lightColors = Colors(Color.white, new Color(1f, 0.6f, 0.4f), Color.white);
		day.fogColors = Colors(new Color(0.5f, 0.6f, 0.7f), new Color(0.3f, 0.2f, 0.3f), new Color(0.5f, 0.6f, 0.7f));

		Add<PhysicsSettings>("PhysicsSettings");
		Rotator rotator = Add<Rotator>("Rotator", null, 0, 5, 20);
		rotator.axis = Vector3.up;
		// A loose particle system that plays on waking and carries ParticleSelfDestruct.
		Particles("Sparkles", null, true).gameObject.AddComponent<ParticleSelfDestruct>();

		Transform scenery = Make("Scenery").transform;
		// Both spawners sit 5 units ahead under Scenery and carry MoveWithPlayer.
		VisualizerSpawner visualizers = Add<VisualizerSpawner>("VisualizerSpawner", scenery, 0, 0, 5);
		visualizers.gameObject.AddComponent<MoveWithPlayer>();
		// Visualizers spawn with x from -12 to 12 and height up to 5, at most 10 objects. The
		// first delay is 2 to 3 seconds, and later delays are 2 to 4.
		visualizers.maxHeight = 5;
		visualizers.minX = -12;
		visualizers.maxX = 12;
		visualizers.maxObjects = 10;
		visualizers.minInitialSpawnDelay = 2;
		visualizers.maxInitialSpawnDelay = 3;
		visualizers.minSpawnDelay = 2;
		visualizers.maxSpawnDelay = 4;
		VisualizerVertical vertical = Prefab<VisualizerVertical>("Pillar");
		vertical.minDist = 1;
		vertical.maxDist = 3;
		vertical.oscillateWithPlayer = true;
		VisualizerLight glow = Prefab<VisualizerLight>("Glow");
		glow.light = Add<Light>("Light", glow.transform);
		glow.maxIntensity = 3;
		VisualizerEffect mist = Prefab<VisualizerEffect>("Mist");
		mist.effect = Particles("Effect", mist.transform, true);
		mist.minOpacity = 0.2f;
		mist.maxOpacity = 1;
		Ocean ocean = Prefab<Ocean>("Ocean");
		// Ocean and clouds take a Renderer prefab as their particle; those prefabs also sit under
		// the holder.
		ocean.particlePrefab = Prefab<Renderer>("OceanParticle").transform;
		ocean.amplitude = 0.5f;
		ocean.frequency = 1;
		ocean.xOffset = 0.3f;
		ocean.yOffset = 0.2f;
		Clouds clouds = Prefab<Clouds>("Clouds");
		clouds.particlePrefab = Prefab<Renderer>("Cloud").transform;
		clouds.amplitude = 1;
		clouds.frequency = 0.5f;
		clouds.xOffset = 0.4f;
		clouds.yOffset = 0.3f;
		clouds.minSpacing = 1;
		clouds.maxSpacing = 3;
		clouds.minScale = 0.5f;
		clouds.maxScale = 1.5f;
		// Five prefabs of different types, each assignable to Visualizer.
		visualizers.prefabs = new Visualizer[] { vertical, glow, mist, ocean, clouds };

		EnvSpawner env = Add<EnvSpawner>("EnvSpawner", scenery, 0, 0, 5);
		env.gameObject.AddComponent<MoveWithPlayer>();
		EnvObject rock = Prefab<EnvObject>("Rock");
		rock.meshRenderer = rock.gameObject.AddComponent<Renderer>();
		// A single environment prefab: a rock with its own Renderer.
		env.prefabs = new[] { rock };
		env.maxHeight = 2;
		env.minX = -20;
		env.maxX = 20;
		env.maxRotY = 360;
		env.minInitialSpawnDelay = 1;
		env.maxInitialSpawnDelay = 2;
		env.minSpawnDelay = 1;
		env.maxSpawnDelay = 2;
		// Env objects take x from -20 to 20, a y rotation up to 360 and delays of 1 to 2 seconds,
		// with chanceToSpawn at 0.8.
		env.chanceToSpawn = 0.8f;
	}

	/// <summary>
	/// The particle and sound spawners share no scene with DeleteAndCreateInSameFrame, whose
	/// DestroyAll would take their pools away.
	/// </summary>
	static void BuildPoolExamples() {
		prefabs = null;
		// The pool is named before it wakes, so the spawner and the wait test find it as
		// Particles.
		Add<SpawnPool>("Particles").poolName = "Particles";
		ParticleSystem sparks = Prefab<ParticleSystem>("Sparks");
		// OnSpawnedExample goes on both particle prefabs.
		sparks.gameObject.AddComponent<OnSpawnedExample>();

		// The spawner stands 2 units right and the wait test 2 units left.
		ReallySimpleParticleSpawner spawner = Add<ReallySimpleParticleSpawner>("ParticleSpawner", null, 2);
		spawner.poolName = "Particles";
		spawner.prefab = sparks;
		ParticleWaitTest waitTest = Add<ParticleWaitTest>("ParticleWaitTest", null, -2);
		waitTest.particlesPoolName = "Particles";
		waitTest.particleSystemPrefab = Prefab<ParticleSystem>("Embers");
		waitTest.particleSystemPrefab.gameObject.AddComponent<OnSpawnedExample>();

		// The Audio pool and its sound spawner share one object.
		GameObject audio = Make("AudioSpawner");
		audio.AddComponent<SpawnPool>().poolName = "Audio";
		ReallySimpleAudioSpawner sounds = audio.AddComponent<ReallySimpleAudioSpawner>();
		sounds.prefab = Prefab<AudioSource>("Blip");
		// The prefabs get a half-second blip and a ten-second tune.
		sounds.prefab.clip = Clip("blip", 0.5f);
		sounds.musicPrefab = Prefab<AudioSource>("Tune");
		sounds.musicPrefab.clip = Clip("tune", 10);
	}

	static void BuildPoolDestroyExample() {
		prefabs = null;
		// Built as a prefab, this pool stays inactive, so no pool named Shapes registers until
		// something wakes a copy of it.
		SpawnPool shapes = Prefab<SpawnPool>("Shapes");
		shapes.poolName = "Shapes";
		Add<DeleteAndCreateInSameFrame>("DeleteAndCreateInSameFrame").poolPrefab = shapes;
		// OnCreatedDelegateExample gets the same pool name, Shapes.
		Add<OnCreatedDelegateExample>("OnCreatedDelegateExample").poolName = "Shapes";
	}
}
