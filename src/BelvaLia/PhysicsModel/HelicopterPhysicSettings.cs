/*
 * Holds tunable values read by HelicopterPhysicsModel: turn and forward force scales, tilt angles,
 * lift and engine limits with their per-action steps, slow-mode forces and limits, and the layer
 * mask for the ground raycast.
 */
using UnityEngine;

namespace BelvaLia.PhysicsModel
{
    public class HelicopterPhysicSettings : PhysicSettings
    {
        public float TurnForce = 3f;
        public float ForwardForce = 15f;
        [Range(1, 3)]
        public float TurnForceSensitivity = 1.5f;
        [Range(1, 10)]
        public float RotateForceSensitivity = 1.3f;
        public float FBTiltAngle = 20.0f;
        public float LRTiltAngle = 30.0f;
        public float MaxHeigthUpForce = 100;
        public float MinHeightUpForce = 10;
        public float EngineForceMax = 60;
        public float HeightForceUpStep = 0.2f;
        public float HeightForceDownStep = 0.22f;
        public float EngineUpStep = 0.2f;
        public float EngineDownStep = 0.5f;
        public float SlowFBAngleSensitive = 0.1f;
        public float SlowLRAngleSensitive = 0.1f;
        public float SlowFBForce = 8;
        public float SlowLRForce = 3;
        /// <summary>
        /// A mask value of 1 selects only layer 0.
        /// </summary>
        public LayerMask GroundLayerMask = 1;
    }
}
