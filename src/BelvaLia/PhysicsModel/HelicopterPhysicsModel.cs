/*
 * Flies a Rigidbody as a helicopter in two stages. ApplyPhysicActions turns one step's action list
 * into changes of engine force, lift target and the stored steering vector hMove, and it applies
 * slow-mode pushes and yaw torques right away. ProcessingPhysics then applies lift, forward drive
 * with a banking turn, and tilt, all from that shared state. isOnGround is refreshed only by the
 * raycast in LiftProcess, so actions see the ground state left by the latest ProcessingPhysics
 * call. InitializeModel must run first so the Rigidbody is cached.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Linq;

namespace BelvaLia.PhysicsModel
{
    public class HelicopterPhysicsModel : PlayerPhysicsModel
    {
        /// <summary>
        /// Throws on every read when PhysicSettings is null or of another type, so every method
        /// that reads settings fails until compatible settings are assigned.
        /// </summary>
        public HelicopterPhysicSettings settings
        {
            get
            {
                var set = PhysicSettings as HelicopterPhysicSettings;
                if (set == null)
                {
                    throw new Exception("No compatible type");
                }
                return set;
            }
        }

        /// <summary>
        /// Steering state that persists between steps: x is right or left and y is forward or back.
        /// It is clamped to ±1, or narrower in slow mode, and drifts back toward zero through
        /// GetStableState.
        /// </summary>
        private Vector2 hMove = Vector2.zero;
        private Vector2 hTilt = Vector2.zero;
        public float engineForce;
        /// <summary>
        /// Lift target. It resets to 10, cannot drop below 10 through SpeedDownPressed, and is
        /// capped at MaxHeigthUpForce.
        /// </summary>
        [Range(10, 100)]
        public float currentHeightForce = 10;
        private float hTurn;
        public float distanceToGround;
        public Vector3 pointToGround;
        /// <summary>
        /// Set true when the ground raycast hits closer than 2 units. While it is true, steering
        /// and turning actions are ignored.
        /// </summary>
        private bool isOnGround;
        private bool isSlowTransform;

        // Use this for initialization
        public override void InitializeModel(Transform model)
        {
            base.InitializeModel(model);
            InitStartState();
        }

        public override void InitializeModel(Transform model, PhysicSettings settings)
        {
            base.InitializeModel(model);
            if (settings != null)
            {
                // The cast gives null for settings of another type, which makes later reads of
                // settings throw.
                this.PhysicSettings = settings as HelicopterPhysicSettings;
            }
            InitStartState();
        }

        private void InitStartState()
        {
            currentHeightForce = 10;
            EngineForce = 0;
        }

        public float EngineValue
        {
            // Fraction of the engine maximum. For example, engineForce 30 with a maximum of 60
            // gives 0.5. It scales lift, forward force and the height steps.
            get { return engineForce / settings.EngineForceMax; }
        }

        public float EngineForce
        {
            get { return engineForce; }
            // Clamps only at the top; the lower bound of 0 is enforced by EngineDownSpeedPressed.
            private set { engineForce = value > settings.EngineForceMax ? settings.EngineForceMax : value; }
        }

        public float DistanceToGround
        {
            get { return distanceToGround; }
        }

        public Vector3 PointToGround
        {
            get { return pointToGround; }
        }

        public float CurrentHeightForce
        {
            get { return currentHeightForce; }
        }

        public override void ApplyPhysicActions(List<ActionCode> actionCodes)
        {
            // The decay step is computed first, and a pressed direction then overwrites that axis
            // with ±fixedDeltaTime. With hMove.y at 0.5, no forward key gives -deltaTime, while
            // holding forward replaces it with +fixedDeltaTime.
            var stableState = GetStableState();
            // Read before the loop so the slow flag applies to every action, wherever
            // SlowTransform sits in the list.
            isSlowTransform = actionCodes.Contains(ActionCode.SlowTransform);
            foreach (ActionCode action in actionCodes)
            {
                switch (action)
                {
                    case ActionCode.SpeedUpPressed:
                        // The step scales with the engine: a step of 0.2 at EngineValue 0.5 adds
                        // 0.1 per action.
                        currentHeightForce += settings.HeightForceUpStep * EngineValue;
                        currentHeightForce = Math.Min(currentHeightForce, settings.MaxHeigthUpForce);
                        break;
                    case ActionCode.SpeedDownPressed:
                        currentHeightForce -= settings.HeightForceDownStep*EngineValue;
                        if (currentHeightForce < 10)
                        {
                            currentHeightForce = 10;
                        }
                        break;
                    case ActionCode.ForwardPressed:
                        // On the ground the action neither pushes nor changes stableState, so that
                        // axis keeps decaying.
                        if (isOnGround)
                        {
                            break;
                        }
                        if (isSlowTransform)
                        {
                            // In slow mode the model is pushed directly. Mathf.Max(0, …) keeps
                            // this push from pointing backward.
                            Model.AddRelativeForce(Vector3.forward* Mathf.Max(0, settings.SlowFBForce*Model.mass * EngineValue));
                        }
                        stableState.y = Time.fixedDeltaTime;
                        break;
                    case ActionCode.BackPressed:
                        if (isOnGround)
                        {
                            break;
                        }
                        if (isSlowTransform)
                        {
                            Model.AddRelativeForce(Vector3.back* Mathf.Max(0, settings.SlowFBForce*Model.mass * EngineValue));
                        }
                        stableState.y = -Time.fixedDeltaTime;
                        break;
                    case ActionCode.LeftPressed:
                        if (isOnGround)
                        {
                            break;
                        }
                        if (isSlowTransform)
                        {
                            Model.AddRelativeForce(Vector3.left * settings.SlowLRForce * EngineValue*Model.mass);
                        }
                        stableState.x = -Time.fixedDeltaTime;
                        break;
                    case ActionCode.RightPressed:
                        if (isOnGround)
                        {
                            break;
                        }
                        if (isSlowTransform)
                        {
                            Model.AddRelativeForce(Vector3.right * settings.SlowLRForce * EngineValue * Model.mass);
                        }
                        stableState.x = Time.fixedDeltaTime;
                        break;
                    case ActionCode.EngineUpSpeedPressed:
                        EngineForce += settings.EngineUpStep;
                        break;
                    case ActionCode.EngineDownSpeedPressed:
                        EngineForce -= settings.EngineDownStep;
                        if (EngineForce < 0)
                        {
                            EngineForce = 0;
                        }
                        break;
                    case ActionCode.TurnRightPressed:
                        if (isOnGround) break;
                        float forceRight = settings.RotateForceSensitivity*Model.mass;
                        // Yaw torque per action is RotateForceSensitivity × mass × 5. The left
                        // turn uses the negated value.
                        Model.AddRelativeTorque(0, forceRight * 5, 0);
                        break;
                    case ActionCode.TurnLeftPressed:
                        if(isOnGround) break;
                        float forceLeft = -settings.RotateForceSensitivity * Model.mass;
                        Model.AddRelativeTorque(0, forceLeft*5, 0);
                        break;
                }
            }
            ProcessingStableState(stableState);
        }

        /// <summary>
        /// Returns, for each nonzero hMove axis, a step of deltaTime against its sign, so hMove
        /// drifts toward zero. It can step slightly past zero: hMove.y 0.01 with deltaTime 0.02
        /// becomes -0.01.
        /// </summary>
        private Vector2 GetStableState()
        {
            Vector2 state = Vector2.zero;
            if (hMove.y > 0)
            {
                state.y = -Time.deltaTime;
            }
            else if (hMove.y < 0)
            {
                state.y = Time.deltaTime;
            }

            if (hMove.x > 0)
            {
                state.x = -Time.deltaTime;
            }
            else if (hMove.x < 0)
            {
                state.x = Time.deltaTime;
            }
            return state;
        }

        /// <summary>
        /// In slow mode both axes are clamped to ±SlowLRAngleSensitive. For example, hMove.y of 0.8
        /// is cut to 0.1 on entering slow mode with the default of 0.1.
        /// </summary>
        private void ProcessingStableState(Vector2 stableState)
        {
            if (!isSlowTransform)
            {
                hMove.x += stableState.x;
                hMove.x = Mathf.Clamp(hMove.x, -1, 1);
                hMove.y += stableState.y;
                hMove.y = Mathf.Clamp(hMove.y, -1, 1);
            }
            else
            {
                hMove.x += stableState.x;
                hMove.x = Mathf.Clamp(hMove.x, -1 * settings.SlowLRAngleSensitive, 1 * settings.SlowLRAngleSensitive);
                hMove.y += stableState.y;
                hMove.y = Mathf.Clamp(hMove.y, -1 * settings.SlowLRAngleSensitive, 1 * settings.SlowLRAngleSensitive);
            }

        }

        /// <summary>
        /// Lift runs first because its raycast refreshes isOnGround and the ground distance.
        /// </summary>
        public override void ProcessingPhysics()
        {
            LiftProcess();
            MoveProcess();
            TiltProcess();
        }

        private void LiftProcess()
        {
            Vector3 dwn = transform.TransformDirection(Vector3.down);
            Ray ray = new Ray(transform.position, dwn);
            RaycastHit hit;
            // Casts up to 300 units along the model's local down. On a miss, the previous
            // distance, point and isOnGround are kept.
            if (Physics.Raycast(ray, out hit, 300, settings.GroundLayerMask))
            {
                Debug.DrawLine(transform.position, hit.point, Color.cyan);
                distanceToGround = hit.distance;
                pointToGround = hit.point;
                isOnGround = hit.distance < 2;
            }

            // Lift falls linearly with world height: currentHeightForce × (1 − y /
            // currentHeightForce), and it is 0 at or above that height. With a target of 100 and
            // EngineValue 1, the lift per unit mass is 100 − y against 9.8, so it balances near y
            // = 90.2. At EngineValue 0 the net added force is −9.8 × mass.
            float upForce = Mathf.Clamp01(transform.position.y / currentHeightForce);
            float liftForce = Mathf.Lerp(0, currentHeightForce, 1 - upForce);

            liftForce = liftForce * Model.mass * EngineValue - Model.mass * 9.8f;
            // Applied along the model's local up, so a tilted body is pushed along its tilt.
            Model.AddRelativeForce(Vector3.up * liftForce);
        }


        private void TiltProcess()
        {
            // Each call closes a deltaTime fraction of the gap to the target angle, for example
            // hMove.x 1 × LRTiltAngle 30 = 30 degrees. Rotation is then rebuilt from pitch
            // hTilt.y, the current yaw and roll −hTilt.x, which overwrites pitch and roll each
            // call.
            hTilt.x = Mathf.Lerp(hTilt.x, hMove.x * settings.LRTiltAngle, Time.deltaTime);
            hTilt.y = Mathf.Lerp(hTilt.y, hMove.y * settings.FBTiltAngle, Time.deltaTime);
            transform.localRotation = Quaternion.Euler(
                hTilt.y,
                transform.localEulerAngles.y,
                -hTilt.x);
        }



        private void MoveProcess()
        {
            // Slow mode skips the turn and forward drive and relies on the direct pushes in
            // ApplyPhysicActions.
            if (isSlowTransform)
            {
                return;
            }
            // Forward steering reduces the turn factor. With TurnForce 3, TurnForceSensitivity
            // 1.5, hMove.x 1 and hMove.y 0.5, the factor is Lerp(1.5, 1.0, 0.5) = 1.25, which
            // gives 3.75. A backward hMove.y uses t = 0, so the factor stays 1.5.
            float _tf = hMove.x * settings.TurnForce *
                        Mathf.Lerp(settings.TurnForceSensitivity,
                            settings.TurnForceSensitivity - Mathf.Abs(hMove.y), Mathf.Max(0, hMove.y));
            hTurn = Mathf.Lerp(hTurn, _tf, Time.deltaTime * settings.TurnForce);
            Model.AddRelativeTorque(0, hTurn * Model.mass, 0);

            // Mathf.Max(0, …) means a negative hMove.y adds no force here; backward steering only
            // affects tilt and the turn factor.
            Model.AddRelativeForce(Vector3.forward * Mathf.Max(0, hMove.y * settings.ForwardForce*EngineValue * Model.mass));
        }
    }
}
