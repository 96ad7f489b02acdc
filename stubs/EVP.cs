// Stand-in for the EVP vehicle camera: the camera follows its targets; here it only holds them.
using UnityEngine;

namespace EVP {
	public class VehicleCameraController : MonoBehaviour {
		public Transform target, targetFixedPosition, targetfrontPOS;
	}
}
