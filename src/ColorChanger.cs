/*
 * Turns song time into a repeating 0..1 phase and drives skybox thickness, exposure and tint, fog
 * density and colour, and light colour from curves and gradients each frame. Start records the
 * starting values and quitting restores them.
 */
using UnityEngine;

public class ColorChanger : LittleMissBehaviour {
	public AnimationCurve atmosThicknessCurve;
	public AnimationCurve exposureCurve;
	public AnimationCurve fogDensity;

	public Gradient skyColors;
	public Gradient lightColors;
	public Gradient fogColors;
	
	/** seconds per rotation */
	public float cycleTime = 60;

	public SongStructure songStructure;
	
	float defaultAtmosThickness;
	float defaultExposure;
	float defaultFogDensity;
	Color defaultSkyTint;
	Color defaultLightColor;
	Color defaultFogColor;

	public Light light;
	
	/// <summary>
	/// These values are read once here and are the only values OnApplicationQuit writes back.
	/// </summary>
	void Start() {
		defaultAtmosThickness = RenderSettings.skybox.GetFloat("_AtmosphereThickness");
		defaultExposure = RenderSettings.skybox.GetFloat("_Exposure");
		defaultFogDensity = RenderSettings.fogDensity;
		defaultSkyTint = RenderSettings.skybox.GetColor("_SkyTint");
		defaultLightColor = light.color;
		defaultFogColor = RenderSettings.fogColor;
	}

	void Update () {
		var elapsed = songStructure.songTimeElapsed;
		// Example: a cycleTime of 60 and an elapsed time of 150 give a remainder of 30 and a phase
		// of 0.5; cycleTime must not be zero.
		var t = Mathf.Repeat(elapsed, cycleTime) / cycleTime;
		
		RenderSettings.skybox.SetFloat("_AtmosphereThickness", atmosThicknessCurve.Evaluate(t));
		RenderSettings.skybox.SetFloat("_Exposure", exposureCurve.Evaluate(t));
		RenderSettings.fogDensity = fogDensity.Evaluate(t);
		RenderSettings.skybox.SetColor("_SkyTint", skyColors.Evaluate(t));
		light.color = lightColors.Evaluate(t);
		RenderSettings.fogColor = fogColors.Evaluate(t);
	}
	
	/// <summary>
	/// Restores the shared skybox material, render settings and light as they were when Start ran.
	/// </summary>
	void OnApplicationQuit(){ 
		RenderSettings.skybox.SetFloat("_AtmosphereThickness", defaultAtmosThickness);
		RenderSettings.skybox.SetFloat("_Exposure", defaultExposure);
		RenderSettings.fogDensity = defaultFogDensity;
		RenderSettings.skybox.SetColor("_SkyTint", defaultSkyTint);
		light.color = defaultLightColor;
		RenderSettings.fogColor = defaultFogColor;
	}
}
