/*
 * Plain data for one scheduled note: which wave pattern to spawn, which sound to use, when in its
 * segment it plays, and a frequency handed to the spawned waves.
 */
using UnityEngine;

[System.Serializable]
public class MusicNote {
	public enum WavePattern {upSync, upPhased, sideSwish, sidePhased, overhead, overheadFlat};
	/// <summary>
	/// Each value is cast to an index into SongStructure.sounds, so that list must follow this
	/// order; final is index 39, which needs 40 clips.
	/// </summary>
	public enum SoundType {bass1, bass2, bass3, bass4,bass5,bass6,bass7, 
		drums1,drums2,drums3,drums4,drums5,drums6,drums7,drums8,
		guitar1,guitar2,guitar3,guitar4,guitar5,guitar6,guitar7,guitar8,
		triple1,triple2,triple3,triple4,triple5,triple6,triple7,triple8,
		arp1,arp2,arp3,arp4,arp5,arp6,arp7,arp8,
		final
	};

	public WavePattern pattern;
	public SoundType type;
	public float playTime;
	public float frequency = 4f;
}
