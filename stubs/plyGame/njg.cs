// Stand-in for the njg camera pack's ThirdPersonCamera: a camera component the project only finds and removes.
using UnityEngine;

namespace njg
{
	public class ThirdPersonCamera : MonoBehaviour { }
}
