/*
 * Destroys its object once the current layer-0 animator state has played through its length.
 */
using UnityEngine;

namespace GalleNo.FoodTruck
{
	public class AnimationAutoDestroy : MonoBehaviour 
	{
		void Start () 
		{
			Animator anim = GetComponent<Animator>();
			Destroy(gameObject, anim.GetCurrentAnimatorStateInfo(0).length);
		}
	}
}
