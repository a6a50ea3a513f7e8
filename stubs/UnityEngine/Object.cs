// Stand-in for the Unity engine: objects, components, coroutines and the frame loop a host steps.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine{

public class Object{
	public string name;
	internal float dieAt=float.PositiveInfinity;
	internal bool Dead{get{return dieAt<=Time.time;}}

	// Destroyed at the end of the frame t seconds from now; its scripts stop at once.
	public static void Destroy(Object obj,float t=0){
		obj.dieAt=Math.Min(obj.dieAt,Time.time+t);
		if(!Engine.doomed.Contains(obj))Engine.doomed.Add(obj);
	}

	// The copy wakes and starts in the next frame.
	public static GameObject Instantiate(GameObject original,Vector3 position,Quaternion rotation){
		GameObject copy=original.Copy();
		copy.transform.position=position;
		copy.transform.rotation=rotation;
		return copy;
	}

	// The components of that type on the active objects of the scene.
	public static T[] FindObjectsOfType<T>() where T:Component{
		return Engine.objects.Where(o=>o.Active).SelectMany(o=>o.components.OfType<T>()).ToArray();
	}

	internal virtual void Remove(){
		dieAt=Math.Min(dieAt,Time.time);
	}
}

public class GameObject:Object{
	public string tag="Untagged";
	public int layer;
	public readonly Transform transform;
	internal bool activeSelf=true;
	internal List<Component> components=new List<Component>();

	public GameObject(string name){
		this.name=name;
		transform=AddComponent<Transform>();
		Engine.objects.Add(this);
	}

	internal bool Active{get{return activeSelf&&!Dead&&(transform.parent==null||transform.parent.gameObject.Active);}}

	public void SetActive(bool value){
		activeSelf=value;
	}

	// Adds the components that T requires first, and wakes T when the object is active.
	public T AddComponent<T>() where T:Component{
		return (T)AddComponent(typeof(T));
	}

	Component AddComponent(Type type){
		foreach(RequireComponent r in type.GetCustomAttributes(typeof(RequireComponent),true)){
			if(GetComponent(r.type)==null)AddComponent(r.type);
		}
		Component c=(Component)Activator.CreateInstance(type);
		c.gameObject=this;
		components.Add(c);
		c.Wake();
		return c;
	}

	public T GetComponent<T>() where T:Component{
		return (T)GetComponent(typeof(T));
	}

	public Component GetComponent(Type type){
		return components.FirstOrDefault(type.IsInstanceOfType);
	}

	// Calls the method of that name, private ones too, on every component of the object.
	public void SendMessage(string methodName,object value,SendMessageOptions options){
		foreach(Component c in components.ToArray()){
			MethodInfo m=c.GetType().GetMethod(methodName,Engine.flags);
			if(m!=null)m.Invoke(c,m.GetParameters().Length==0?null:new[]{value});
		}
	}

	public static GameObject Find(string name){
		return Engine.objects.FirstOrDefault(o=>o.name==name&&o.Active);
	}

	public static GameObject FindGameObjectWithTag(string tag){
		return Engine.objects.FirstOrDefault(o=>o.tag==tag&&o.Active);
	}

	// A copy of the object, its components' fields and its children.
	internal GameObject Copy(){
		GameObject copy=new GameObject(name+"(Clone)");
		copy.tag=tag;
		copy.layer=layer;
		copy.activeSelf=activeSelf;
		copy.transform.position=transform.position;
		copy.transform.rotation=transform.rotation;
		foreach(Component c in components.Skip(1)){
			Component clone=c.Clone();
			clone.gameObject=copy;
			copy.components.Add(clone);
		}
		foreach(Transform child in transform.children){
			child.gameObject.Copy().transform.parent=copy.transform;
		}
		return copy;
	}

	internal override void Remove(){
		if(!Engine.objects.Remove(this))return;
		base.Remove();
		foreach(Transform child in transform.children.ToArray())child.gameObject.Remove();
		foreach(Component c in components.ToArray())c.Remove();
		transform.parent=null;
	}
}

public class Component:Object{
	public GameObject gameObject;
	public Transform transform{get{return gameObject.transform;}}

	public T GetComponent<T>() where T:Component{
		return gameObject.GetComponent<T>();
	}

	// This object first, then its children, depth first.
	public T GetComponentInChildren<T>() where T:Component{
		T found=GetComponent<T>();
		foreach(Transform child in transform.children){
			if(found==null)found=child.GetComponentInChildren<T>();
		}
		return found;
	}

	public void SendMessage(string methodName,object value,SendMessageOptions options){
		gameObject.SendMessage(methodName,value,options);
	}

	internal Component Clone(){
		Component c=(Component)MemberwiseClone();
		c.dieAt=float.PositiveInfinity;
		if(c is MonoBehaviour b)b.awoken=b.started=false;
		return c;
	}

	internal virtual void Wake(){}

	internal override void Remove(){
		base.Remove();
		gameObject.components.Remove(this);
	}
}

public class MonoBehaviour:Component{
	internal bool awoken,started;

	internal override void Wake(){
		if(!awoken&&gameObject.Active){
			awoken=true;
			Send("Awake");
		}
	}

	internal void Send(string message){
		MethodInfo m=GetType().GetMethod(message,Engine.flags,Type.EmptyTypes);
		if(m!=null)m.Invoke(this,null);
	}

	// Runs to the first yield now, then on in the frames after, while the object lives.
	public void StartCoroutine(IEnumerator routine){
		if(routine.MoveNext())Engine.routines.Add(new KeyValuePair<MonoBehaviour,IEnumerator>(this,routine));
	}

	public void StartCoroutine(string methodName){
		StartCoroutine((IEnumerator)GetType().GetMethod(methodName,Engine.flags).Invoke(this,null));
	}

	internal override void Remove(){
		base.Remove();
		if(awoken){
			awoken=false;
			Send("OnDestroy");
		}
	}
}

public class YieldInstruction{
	internal virtual bool Waiting{get{return false;}}
}

public class WaitForSeconds:YieldInstruction{
	float until;

	public WaitForSeconds(float seconds){
		until=Time.time+seconds;
	}

	internal override bool Waiting{get{return Time.time<until;}}
}

/// <summary>
/// The host's part: Step runs one frame of dt seconds, Clear empties the scene.
/// </summary>
public static class Engine{
	internal const BindingFlags flags=BindingFlags.Instance|BindingFlags.Public|BindingFlags.NonPublic;
	internal static List<GameObject> objects=new List<GameObject>();
	internal static List<Object> doomed=new List<Object>();
	internal static List<KeyValuePair<MonoBehaviour,IEnumerator>> routines=new List<KeyValuePair<MonoBehaviour,IEnumerator>>();

	public static void Step(float dt){
		Time.deltaTime=dt;
		Time.time+=dt;
		Call(b=>{
			b.Wake();
			if(!b.started){
				b.started=true;
				b.Send("Start");
			}
		});
		Call(b=>b.Send("FixedUpdate"));
		Call(b=>b.Send("Update"));
		foreach(var r in routines.ToArray()){
			if(r.Key.Dead||!r.Key.gameObject.Active)routines.Remove(r);
			else if(!(r.Value.Current is YieldInstruction y&&y.Waiting)&&!r.Value.MoveNext())routines.Remove(r);
		}
		foreach(Object o in doomed.ToArray()){
			if(o.Dead){
				doomed.Remove(o);
				o.Remove();
			}
		}
		Input.touches=new Touch[0];
	}

	static void Call(Action<MonoBehaviour> call){
		foreach(GameObject o in objects.ToArray()){
			foreach(MonoBehaviour b in o.components.OfType<MonoBehaviour>().ToArray()){
				if(o.Active&&!b.Dead)call(b);
			}
		}
	}

	public static void Clear(){
		objects.Clear();
		doomed.Clear();
		routines.Clear();
		Time.time=0;
		Input.touches=new Touch[0];
	}
}
}
