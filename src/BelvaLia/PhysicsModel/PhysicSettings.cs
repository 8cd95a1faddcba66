/*
 * Base settings component that carries only an Id string. Vehicle-specific settings extend it.
 */
using BelvaLia.InputModel;
using UnityEngine;


namespace BelvaLia.PhysicsModel
{

    public class PhysicSettings : MonoBehaviour
    {
        public string Id;
    }
}
