/*
 * A colored segment with a lifetime in seconds.
 */
using UnityEngine;

public class Line {
	public Vector3 start;
	public Vector3 end;
	public Color color;
	public float time;
	
	public Line(Vector3 _start, Vector3 _end, Color _color, float _time) {
		start = _start;
		end = _end;
		color = _color;
		time = _time;
	}

	/// <summary>
	/// Each call spends one frame's delta, so call it once per frame.
	/// </summary>
	public bool Expired() {
		time -= Time.deltaTime;
		return time <= 0;
	}
}
