// Stand-in for the Unity engine: transforms, renderers, sound, camera and box-collider physics.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine{

// World position and rotation; children follow their parent's moves (not its turns).
public class Transform:Component{
	Vector3 p;
	Transform up;
	internal List<Transform> children=new List<Transform>();
	public Quaternion rotation=Quaternion.identity;

	public Vector3 position{
		get{return p;}
		set{Move(value-p);}
	}

	void Move(Vector3 d){
		p=p+d;
		foreach(Transform c in children)c.Move(d);
	}

	public Transform parent{
		get{return up;}
		set{
			if(up!=null)up.children.Remove(this);
			up=value;
			if(up!=null)up.children.Add(this);
		}
	}

	public Vector3 forward{get{return rotation*Vector3.forward;}}

	// In the object's own space.
	public void Translate(Vector3 translation){
		position=position+rotation*translation;
	}

	public void LookAt(Vector3 target){
		Vector3 d=target-position;
		if(d.magnitude>0)rotation=Quaternion.Toward(d);
	}
}

public class Material{
	public Color color=new Color(1,1,1,1);
}

public class Renderer:Component{
	public bool enabled=true;
	public Material material=new Material();
}

public class SpriteRenderer:Renderer{
	public Sprite sprite;
}

public class Sprite:Object{}

[RequireComponent(typeof(Renderer))]
public class TextMesh:Component{
	public string text="";
}

public class AudioClip:Object{}

// The device: a sound played is a line on the console.
public class AudioSource:Component{
	public void PlayOneShot(AudioClip clip){
		Console.WriteLine("sound: "+clip.name);
	}
}

// Orthographic, looking along +z; a screen point in pixels from the bottom left.
public class Camera:Component{
	public float orthographicSize=5;
	public int pixelWidth=480,pixelHeight=800;

	public Ray ScreenPointToRay(Vector3 position){
		float h=orthographicSize,w=h*pixelWidth/pixelHeight;
		Vector3 c=transform.position;
		return new Ray{origin=new Vector3(c.x+(position.x*2/pixelWidth-1)*w,c.y+(position.y*2/pixelHeight-1)*h,c.z),direction=Vector3.forward};
	}
}

public struct Ray{
	internal Vector3 origin,direction;
}

public struct RaycastHit{
	public Vector3 point;
	public Transform transform;
	internal float distance;
}

public struct LayerMask{
	int value;
	public static implicit operator int(LayerMask mask){return mask.value;}
	public static implicit operator LayerMask(int value){return new LayerMask{value=value};}
}

// Axis-aligned at the object's position plus center.
public class BoxCollider:Component{
	public Vector3 center;
	public Vector3 size=new Vector3(1,1,1);
}

public static class Physics{
	public static RaycastHit[] RaycastAll(Vector3 origin,Vector3 direction,float maxDistance){
		return Hits(origin,direction,maxDistance,-1).ToArray();
	}

	// The nearest hit on the layers of the mask.
	public static bool Raycast(Ray ray,out RaycastHit hitInfo,float maxDistance,int layerMask){
		hitInfo=Hits(ray.origin,ray.direction,maxDistance,layerMask).OrderBy(h=>h.distance).FirstOrDefault();
		return hitInfo.transform!=null;
	}

	// Like the engine, a ray that starts inside a box does not hit it.
	static IEnumerable<RaycastHit> Hits(Vector3 o,Vector3 d,float max,int mask){
		foreach(GameObject g in Engine.objects.ToArray()){
			if(!g.Active||(mask&(1<<g.layer))==0)continue;
			foreach(BoxCollider b in g.components.OfType<BoxCollider>()){
				Vector3 c=g.transform.position+b.center,e=b.size*.5f;
				float near=float.NegativeInfinity,far=max;
				if(Slab(o.x,d.x,c.x,e.x,ref near,ref far)&&Slab(o.y,d.y,c.y,e.y,ref near,ref far)&&Slab(o.z,d.z,c.z,e.z,ref near,ref far)&&near>=0){
					yield return new RaycastHit{point=o+d*near,transform=g.transform,distance=near};
				}
			}
		}
	}

	static bool Slab(float o,float d,float c,float e,ref float near,ref float far){
		if(d==0)return Math.Abs(o-c)<=e;
		float t1=(c-e-o)/d,t2=(c+e-o)/d;
		near=Math.Max(near,Math.Min(t1,t2));
		far=Math.Min(far,Math.Max(t1,t2));
		return near<=far;
	}
}
}
