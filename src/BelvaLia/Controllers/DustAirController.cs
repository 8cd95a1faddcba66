/*
 * An empty Unity component that adds no behaviour of its own.
 */
using UnityEngine;

namespace BelvaLia.Controllers
{
	public class DustAirController : MonoBehaviour {
	}
}
