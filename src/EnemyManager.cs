using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Keeps the enemies in play, found by PlayerMoveToPoint as the object "Enemy_Manager".
/// </summary>
public class EnemyManager : MonoBehaviour {
	
	public List<GameObject> enemies=new List<GameObject>();
	
	public void RemoveEnemy(GameObject enemy){
		enemies.Remove(enemy);
	}
}
