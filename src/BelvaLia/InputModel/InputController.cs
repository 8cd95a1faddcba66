using System;
using System.Collections.Generic;
using UnityEngine;

namespace BelvaLia.InputModel
{
    /// <summary>
    /// Holds the selected input model type (mobile or keyboard) and a reference to the input model.
    /// Each physics step it asks the input model for the current actions
    /// and passes them to the AcionPressed subscribers.
    /// </summary>
    public class InputController : MonoBehaviour
    {
        /// <summary>
        /// The first instance becomes runtime. Later instances do not replace it but still poll and
        /// dispatch.
        /// </summary>
        public static InputController runtime;

        public InputModel InputModel;

        public bool isMobile = false;

        public Action<List<ActionCode>> AcionPressed;

        void Awake()
        {
            if (runtime == null)
            {
                runtime = this;
            }
            // Applies the inspector value. InputModel must be assigned before Awake, or this
            // throws a NullReferenceException.
            ChangeControllers(isMobile);
        }

        void FixedUpdate()
        {
            // Polled in FixedUpdate so actions come once per physics step. Subscribers get a fresh
            // list each time.
            List<ActionCode> pressedKeys = InputModel.ProcessingInput();
            if (AcionPressed != null)
            {
                AcionPressed.Invoke(pressedKeys);
            }
        }

        /// <summary>
        /// Each call toggles between mobile and keyboard.
        /// </summary>
        public void ChangeCotroller()
        {
            ChangeControllers(!isMobile);
        }

        /// <summary>
        /// Switches the input model between mobile and keyboard behavior.
        /// </summary>
        private void ChangeControllers(bool isSetMobile)
        {
            isMobile = isSetMobile;
            InputModel.SetModelType(isMobile ? InputModelType.Mobile : InputModelType.Keyboard);
        }
    }
}
