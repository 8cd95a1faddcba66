/*
 * Base physics component that caches the Rigidbody of a given Transform. InitializeModel must run
 * before Model or transform is used, and a null settings argument keeps the PhysicSettings already
 * assigned.
 */
using UnityEngine;

namespace BelvaLia.PhysicsModel
{
    public class PlayerPhysicsModel : ActionModel
    {
        public PhysicSettings PhysicSettings; 
        protected Rigidbody Model;

        // Use this for initialization
        public virtual void InitializeModel(Transform model)
        {
            Model = model.GetComponent<Rigidbody>();
        }
        
        public virtual void InitializeModel(Transform model, PhysicSettings physicSettings)
        {
            InitializeModel(model);
            if (physicSettings != null)
            {
                this.PhysicSettings = physicSettings;
            }
            
        }

        /// <summary>
        /// Hides Component.transform, so in subclasses transform refers to the Rigidbody's
        /// Transform rather than this component's.
        /// </summary>
        protected Transform transform { get { return Model.transform; } }

        public virtual void ProcessingPhysics()
        {
        }
    }
}
