/*
 * Small extension helpers. Vector3 and Color are structs, so each setter changes a copy and then
 * writes it back or returns it. Cointoss gives true with chance one half.
 */
using UnityEngine;

public static class Util {

	public static void SetLocalPosY(this Transform transform, float y) {
		Vector3 position = transform.localPosition;
		position.y = y;
		transform.localPosition = position;
	}

	public static void SetZ(this Transform transform, float z) {
		Vector3 position = transform.position;
		position.z = z;
		transform.position = position;
	}

	public static bool Cointoss() {
		return Random.value < 0.5f;
	}

	public static Color SetAlpha(this Color color, float alpha) {
		color.a = alpha;
		return color;
	}
}
