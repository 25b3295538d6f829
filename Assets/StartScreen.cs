/*
 * Empty component with no fields or methods of its own.
 */
using UnityEngine;

[System.Serializable]
public class StartScreen : MonoBehaviour {
}
