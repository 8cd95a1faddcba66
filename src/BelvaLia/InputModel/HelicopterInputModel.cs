/*
 * Turns the current axis and button state into a list of ActionCode values on each ProcessingInput
 * call. The inherited inputModelType, set through SetModelType, picks the branch: Mobile reads the
 * on-screen controls through CnInputManager, and any other mode reads Unity's Input. The mobile
 * branch ignores small stick values and adds SlowTransform by itself when both stick axes sit near
 * the centre. The keyboard branch takes SlowTransform from its own "Slow" axis and also reports
 * fire and scroll-wheel weapon actions.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace BelvaLia.InputModel
{
    public class HelicopterInputModel : InputModel
    {
        /// <summary>
        /// If both the Vertical and Horizontal stick magnitudes are below this value, SlowTransform
        /// is added. For example, forward 0.3 and turn 0.1 give SlowTransform plus ForwardPressed,
        /// because 0.3 is also above MinSensitive.
        /// </summary>
        private float SlowBoarder = 0.5f;
        /// <summary>
        /// Dead zone for the mobile stick. A value of 0.15 on an axis adds no direction, though it
        /// still counts toward SlowTransform.
        /// </summary>
        private float MinSensitive = 0.2f;

        public override List<ActionCode> ProcessingInput()
        {
            // A new list is built on every call and stays empty when nothing is held.
            List<ActionCode> pressedKeys = new List<ActionCode>();
            if (inputModelType == InputModelType.Mobile)
            {
                MobileBehavior(pressedKeys);
            }
            else
            {
                KeyboardBehavior(pressedKeys);
            }
            return pressedKeys;
        }

        private void MobileBehavior(List<ActionCode> pressedKeys)
        {
            float turnForce = CnControls.CnInputManager.GetAxis("TurnForce");
            float boost = CnControls.CnInputManager.GetAxis("Shift");
            float energy = CnControls.CnInputManager.GetAxis("Energy");
            float forward = CnControls.CnInputManager.GetAxis("Vertical");
            float turnRate = CnControls.CnInputManager.GetAxis("Horizontal");

            // Uses a strict less-than, so a stick at exactly 0.5 on either axis does not trigger
            // slow mode.
            if (Math.Abs(turnRate) < SlowBoarder && Math.Abs(forward) < SlowBoarder)
            {
                pressedKeys.Add(ActionCode.SlowTransform);
            }

            if (Math.Abs(forward) > MinSensitive)
            {
                if (forward > 0)
                {
                    pressedKeys.Add(ActionCode.ForwardPressed);
                }
                else if (forward < 0)
                {
                    pressedKeys.Add(ActionCode.BackPressed);
                }
            }

            if (Math.Abs(turnRate) > MinSensitive)
            {
                if (turnRate > 0)
                {
                    pressedKeys.Add(ActionCode.RightPressed);
                }
                else if (turnRate < 0)
                {
                    pressedKeys.Add(ActionCode.LeftPressed);
                }
            }

            // Energy, Shift and TurnForce have no dead zone here: any nonzero value adds its
            // action.
            if (energy > 0)
            {
                pressedKeys.Add(ActionCode.EngineUpSpeedPressed);
            }
            else if (energy < 0)
            {
                pressedKeys.Add(ActionCode.EngineDownSpeedPressed);
            }

            if (boost > 0)
            {
                pressedKeys.Add(ActionCode.SpeedUpPressed);
            }
            else if (boost < 0)
            {
                pressedKeys.Add(ActionCode.SpeedDownPressed);
            }

            // The sign is inverted compared with Horizontal: a negative TurnForce means turn right
            // and a positive one means turn left. The keyboard branch uses the same mapping.
            if (turnForce < 0)
            {
                pressedKeys.Add(ActionCode.TurnRightPressed);
            }
            else if (turnForce > 0)
            {
                pressedKeys.Add(ActionCode.TurnLeftPressed);
            }
        }

        /// <summary>
        /// Keyboard axes have no dead zone: any nonzero value from GetAxis adds its action.
        /// </summary>
        private void KeyboardBehavior(List<ActionCode> pressedKeys)
        {
            float boost = Input.GetAxis("Shift");
            float turnForce = Input.GetAxis("TurnForce");
            float energy = Input.GetAxis("Energy");
            float forward = Input.GetAxis("Vertical");
            float turnRate = Input.GetAxis("Horizontal");
            float slow = Input.GetAxis("Slow");
            if (boost > 0)
            {
                pressedKeys.Add(ActionCode.SpeedUpPressed);
            }
            else if (boost < 0)
            {
                pressedKeys.Add(ActionCode.SpeedDownPressed);
            }

            if (forward > 0)
            {
                pressedKeys.Add(ActionCode.ForwardPressed);
            }
            else if (forward < 0)
            {
                pressedKeys.Add(ActionCode.BackPressed);
            }

            if (turnRate > 0)
            {
                pressedKeys.Add(ActionCode.RightPressed);
            }
            else if (turnRate < 0)
            {
                pressedKeys.Add(ActionCode.LeftPressed);
            }

            if (energy > 0)
            {
                pressedKeys.Add(ActionCode.EngineUpSpeedPressed);
            }
            else if (energy < 0)
            {
                pressedKeys.Add(ActionCode.EngineDownSpeedPressed);
            }
            
            if (turnForce < 0)
            {
                pressedKeys.Add(ActionCode.TurnRightPressed);
            }
            else if (turnForce > 0)
            {
                pressedKeys.Add(ActionCode.TurnLeftPressed);
            }

            if (slow != 0)
            {
                pressedKeys.Add(ActionCode.SlowTransform);
            }
            if (Input.GetButton("Fire1"))
            {
                pressedKeys.Add(ActionCode.WeaponFire);
            }
            // The scroll wheel is read twice, but only one of the two branches can match, so at
            // most one switch action is added.
            if (Input.GetAxis("Mouse ScrollWheel") < 0)
            {
                pressedKeys.Add(ActionCode.WeaponSwitchDown);
            }
            if (Input.GetAxis("Mouse ScrollWheel") > 0)
            {
                pressedKeys.Add(ActionCode.WeaponSwitchUp);
            }
        }
    }
}
