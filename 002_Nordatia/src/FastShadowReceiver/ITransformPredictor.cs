/*
 * Predicts how far position and Euler angles will change over the next frame, returning each as a
 * Bounds.
 */
using UnityEngine;

namespace FastShadowReceiver {
	public interface ITransformPredictor {
		Bounds PredictNextFramePositionChanges ();

		Bounds PredictNextFrameEulerAngleChanges ();
	}
}
