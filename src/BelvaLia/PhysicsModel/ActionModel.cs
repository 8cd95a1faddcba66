/*
 * Base component whose ApplyPhysicActions accepts a list of action codes and does nothing unless
 * it is overridden.
 */
using System.Collections.Generic;
using UnityEngine;

namespace BelvaLia.PhysicsModel
{

    public class ActionModel : MonoBehaviour
    {
        public virtual void ApplyPhysicActions(List<ActionCode> actions)
        {

        }
    }
}
