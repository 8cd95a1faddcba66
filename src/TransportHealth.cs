/*
 * When the vehicle dies, an explosion after one second pushes nearby bodies and deals
 * distance-scaled damage, and the owning or single-player instance destroys the object five
 * seconds later. Damage goes through an RPC to all clients online and through a direct TakeDamage
 * call offline, in both cases only from the client that owns the target.
 */
using UnityEngine;
public class TransportHealth : Health
{
	public GameObject CrashEffect;
	public float explosionRadius;
	public LayerMask ExploerMask;
	public float maxDamage;
	private float explosionForce = 100000f;

	public override void OnDeath()
	{
		Invoke("Explodable",1);
		this.isDead = true;
		if (this.photonView.isMine || Manager.Instance.single)
		{
			// Stopping first keeps a repeat death from running two destroy timers.
			StopCoroutine("DestroyTankWhenDead");
			StartCoroutine("DestroyTankWhenDead");
		}
	}


	private System.Collections.IEnumerator DestroyTankWhenDead()
	{
		yield return new WaitForSeconds(5.0f);
		if (PhotonNetwork.room != null && !PhotonNetwork.offlineMode)
		{
			PhotonNetwork.Destroy(this.gameObject);
		}
		else
		{
			Destroy(this.gameObject);
		}
	}

	private void Explodable()
	{
		
			Collider[] overlapSpheres = Physics.OverlapSphere(this.transform.position, explosionRadius, this.ExploerMask);
			// A body with several colliders in the radius is hit once.
			var hitBodies = new System.Collections.Generic.List<Rigidbody>();
			for (int i = 0; i < overlapSpheres.Length; i++)
			{
				// The rigidbody is taken from the collider's topmost ancestor, falling back to the
				// collider's own.
				Rigidbody tg = GetPerent(overlapSpheres[i].transform).GetComponent<Rigidbody>();
				if (!tg)
				{
					tg = overlapSpheres[i].GetComponent<Rigidbody>();
				}

				if (!tg || hitBodies.Contains(tg))
				{
					continue;
				}
				hitBodies.Add(tg);

				Debug.Log("Target rig" + tg.transform.name);

				if (tg.tag == "Player" || tg.tag == "Car" || tg.tag == "Helicopter")
				{

					Health tgH = tg.GetComponent<Health>();
					float damage = CalculateDamage(tg.position);

					tg.AddExplosionForce(explosionForce, transform.position, explosionRadius);

					// This vehicle is pushed like any other body but takes no damage from its own
					// explosion.
					if (tg.gameObject == gameObject)
					{
						continue;
					}
					if (!Manager.Instance.single)
					{
						if (tgH.photonView.isMine && tgH.currentHP > 0f)
						{
							tgH.photonView.RPC("TakeDamage", PhotonTargets.All, new object[] {damage, tgH.transform.position});
						}
					}
					else
					{
						if (tgH.photonView.isMine && tgH.currentHP > 0f)
						{
							tgH.TakeDamage(damage, tgH.transform.position);
						}
					}
				}
				else if (tg.tag == "Item")
				{
					Debug.Log("Target rig" + tg.transform.name);
					tg.AddExplosionForce(explosionForce,transform.position,explosionRadius);
				}
			}
			GameObject go = Instantiate(CrashEffect, transform.position, this.transform.rotation);
			Destroy(go, 4);
	}

	Transform GetPerent(Transform tr)
	{
		if (tr.parent == null)
		{
			return tr;
		}

		return GetPerent(tr.parent);
	}

	float CalculateDamage(Vector3 targetPosition)
	{
		Vector3 explosionToTarget = targetPosition - transform.position;
		float explosionDistance = explosionToTarget.magnitude;

		// Damage falls off linearly: radius 10 and distance 4 give 0.6, so a maxDamage of 50
		// yields 30; beyond the radius the negative result is clamped to 0.
		float relativeDistance = (explosionRadius - explosionDistance) / explosionRadius;
		float damage = relativeDistance * maxDamage;
		damage = Mathf.Max(0f, damage);
		return damage;
	}
}
