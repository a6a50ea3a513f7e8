// Stand-in for the Unity engine: vectors, rotations, colours and random numbers.
using System;

namespace UnityEngine{

public struct Vector2{
	public float x,y;

	public Vector2(float x,float y){
		this.x=x;
		this.y=y;
	}

	public static implicit operator Vector3(Vector2 v){
		return new Vector3(v.x,v.y,0);
	}
}

public struct Vector3{
	public float x,y,z;

	public Vector3(float x,float y,float z){
		this.x=x;
		this.y=y;
		this.z=z;
	}

	public static Vector3 forward{get{return new Vector3(0,0,1);}}
	internal float magnitude{get{return MathF.Sqrt(x*x+y*y+z*z);}}

	public static Vector3 operator+(Vector3 a,Vector3 b){return new Vector3(a.x+b.x,a.y+b.y,a.z+b.z);}
	public static Vector3 operator-(Vector3 a,Vector3 b){return new Vector3(a.x-b.x,a.y-b.y,a.z-b.z);}
	public static Vector3 operator-(Vector3 a){return new Vector3(-a.x,-a.y,-a.z);}
	public static Vector3 operator*(Vector3 a,float d){return new Vector3(a.x*d,a.y*d,a.z*d);}

	public static float Distance(Vector3 a,Vector3 b){
		return (a-b).magnitude;
	}

	public static Vector3 Lerp(Vector3 a,Vector3 b,float t){
		return a+(b-a)*Math.Clamp(t,0,1);
	}

	internal static Vector3 Cross(Vector3 a,Vector3 b){
		return new Vector3(a.y*b.z-a.z*b.y,a.z*b.x-a.x*b.z,a.x*b.y-a.y*b.x);
	}

	public override string ToString(){
		return FormattableString.Invariant($"({x:0.00}, {y:0.00}, {z:0.00})");
	}
}

public struct Quaternion{
	internal float x,y,z,w;

	/// <summary>
	/// Scales the four parts to unit length, unlike Unity's constructor, which stores them as
	/// given.
	/// </summary>
	internal Quaternion(float x,float y,float z,float w){
		float n=MathF.Sqrt(x*x+y*y+z*z+w*w);
		this.x=x/n;
		this.y=y/n;
		this.z=z/n;
		this.w=w/n;
	}

	internal static readonly Quaternion identity=new Quaternion(0,0,0,1);

	// Degrees, turned about z, then x, then y.
	public static Quaternion Euler(Vector3 euler){
		return Axis(euler.y,new Vector3(0,1,0))*Axis(euler.x,new Vector3(1,0,0))*Axis(euler.z,new Vector3(0,0,1));
	}

	static Quaternion Axis(float degrees,Vector3 axis){
		float h=degrees*MathF.PI/360;
		return new Quaternion(axis.x*MathF.Sin(h),axis.y*MathF.Sin(h),axis.z*MathF.Sin(h),MathF.Cos(h));
	}

	// The shortest turn from forward (+z) onto the direction d.
	internal static Quaternion Toward(Vector3 d){
		return new Quaternion(-d.y,d.x,0,d.magnitude+d.z);
	}

	public static Quaternion operator*(Quaternion a,Quaternion b){
		return new Quaternion(
			a.w*b.x+a.x*b.w+a.y*b.z-a.z*b.y,
			a.w*b.y-a.x*b.z+a.y*b.w+a.z*b.x,
			a.w*b.z+a.x*b.y-a.y*b.x+a.z*b.w,
			a.w*b.w-a.x*b.x-a.y*b.y-a.z*b.z);
	}

	public static Vector3 operator*(Quaternion q,Vector3 v){
		Vector3 u=new Vector3(q.x,q.y,q.z);
		Vector3 t=Vector3.Cross(u,v)*2;
		return v+t*q.w+Vector3.Cross(u,t);
	}
}

public struct Color{
	public float r,g,b,a;

	public Color(float r,float g,float b,float a){
		this.r=r;
		this.g=g;
		this.b=b;
		this.a=a;
	}
}

public static class Mathf{
	public const float Infinity=float.PositiveInfinity;
}

public static class Random{
	static System.Random random=new System.Random();

	/// <summary>
	/// Never returns max, unlike Unity's float Range, which can.
	/// </summary>
	public static float Range(float min,float max){
		return min+(float)random.NextDouble()*(max-min);
	}

	// max is left out.
	public static int Range(int min,int max){
		return random.Next(min,max);
	}
}
}
