/*
 * Moves the left and right glow objects to the world x of the camera view's left and right screen
 * edges, keeping this object's y and z.
 */
using UnityEngine;
using GalleNo.TimeManagers;

namespace GalleNo.FoodTruck
{
	public class FullTableGlow : MonoBehaviour
	{
		public GameObject leftGlow;
		public GameObject rightGlow;
		
		void Start ()
		{
			leftGlow.transform.position = new Vector3(Camera.main.ScreenToWorldPoint(Vector3.zero).x, transform.position.y, transform.position.z);
			rightGlow.transform.position = new Vector3(Camera.main.ScreenToWorldPoint(Camera.main.pixelRect.max.x * Vector3.right).x, transform.position.y, transform.position.z);
		}
	}
}
