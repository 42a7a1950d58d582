// Stands in for the third-party "Detonator" explosion framework's main script: it only keeps the detail
// level the game sets on each spawned explosion (no particles are drawn here).
using UnityEngine;

public class Detonator : MonoBehaviour
{
	public float detail = 1f;
}
