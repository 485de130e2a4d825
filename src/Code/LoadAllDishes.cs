/*
 * Declares an empty MonoBehaviour component with no fields or behaviour.
 */
using UnityEngine;

using GalleNo.FoodTruck;


public class LoadAllDishes : MonoBehaviour {
}
