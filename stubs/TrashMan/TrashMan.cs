// Stand-in for the TrashMan object pool (outside code): a small working replacement that spawns copies.
using UnityEngine;

public class TrashMan : MonoBehaviour {
	
	public GameObject[] prefabs;
	
	static TrashMan instance;
	
	void Awake(){
		instance=this;
	}
	
	/// <summary>
	/// An active copy of the prefab of that name, at that place and rotation, or null.
	/// </summary>
	public static GameObject spawn(string name,Vector3 position,Quaternion rotation){
		foreach(GameObject prefab in instance.prefabs){
			if(prefab.name==name){
				GameObject obj=Instantiate(prefab,position,rotation);
				obj.SetActive(true);
				return obj;
			}
		}
		return null;
	}
}
