/*
 * Holds a per-scene float array, hFloors, set in the inspector.
 */
using UnityEngine;

public class Dados : MonoBehaviour {
	public float[] hFloors;
}
