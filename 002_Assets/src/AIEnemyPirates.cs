using UnityEngine;

[System.Serializable]
public class AIEnemyPirates : MonoBehaviour {
	public int id;
}
