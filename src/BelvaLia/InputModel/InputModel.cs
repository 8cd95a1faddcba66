/*
 * Declares the two input modes and a base input component that stores the current mode, Keyboard
 * by default. Its ProcessingInput returns an empty list unless a subclass overrides it.
 */
using System.Collections.Generic;

using UnityEngine;

public enum InputModelType
{
    Mobile,
    Keyboard
}

namespace BelvaLia.InputModel
{
    public class InputModel : MonoBehaviour
    {
        protected InputModelType inputModelType = InputModelType.Keyboard;

        public virtual void SetModelType(InputModelType type)
        {
            this.inputModelType = type;
        }

        public virtual InputModelType GetModelType()
        {
            return inputModelType;
        }

        public virtual List<ActionCode> ProcessingInput()
        {
            return new List<ActionCode>();
        }
    } 
}
