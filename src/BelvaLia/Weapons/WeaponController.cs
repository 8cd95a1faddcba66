/*
 * An empty weapon class that only inherits what ActionModel provides.
 */
using BelvaLia.PhysicsModel;

namespace BelvaLia.Weapons
{
    public class WeaponController : ActionModel
    {
    }
}
