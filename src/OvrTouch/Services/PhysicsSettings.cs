/*
 * Applies the configured gravity at Start and sets the bounce threshold to 15% of gravity's
 * magnitude, with a floor of 1; the default gives 1.02.
 */
using UnityEngine;

namespace OvrTouch.Services
{
	public class PhysicsSettings : MonoBehaviour
	{
		[SerializeField]
		Vector3 m_gravity = new Vector3(0.0f, -6.8f, 0f);

		void Start()
		{
			Physics.gravity = this.m_gravity;
			Physics.bounceThreshold = Mathf.Max(1f, this.m_gravity.magnitude * 0.15f);
		}
	}
}
