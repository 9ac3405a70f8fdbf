// Stand-in for the Touch controllers (OvrTouch.Controllers): the host sets the buttons for a frame,
// and a haptic event writes a log line, which is how a run feels the controllers.
using System.Collections.Generic;
using UnityEngine;

namespace OvrTouch.Controllers {
	public enum HandednessId { Left, Right }

	public class TrackedController {
		static Dictionary<HandednessId, TrackedController> controllers = new Dictionary<HandednessId, TrackedController>();

		public HandednessId Handedness { get; private set; }
		public bool Button1;
		public bool Button2;
		public bool ButtonJoystick;

		/// <summary>
		/// The one controller of that hand, made on the first call.
		/// </summary>
		public static TrackedController FindOrCreate(HandednessId handedness) {
			TrackedController controller;
			if (!controllers.TryGetValue(handedness, out controller)) controllers[handedness] = controller = new TrackedController { Handedness = handedness };
			return controller;
		}

		public void PlayHapticEvent(float frequency, float amplitude, float duration) {
			Debug.Log(Handedness + " controller haptic event: frequency " + frequency + ", amplitude " + amplitude + ", duration " + duration);
		}
	}
}
