// Stand-in for the Unity engine: time, input, logging, the device, saved preferences, the web and attributes.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine{

public static class Time{
	public static float deltaTime;
	internal static float time;
}

// The host sets the touches of a frame; they last that frame.
public static class Input{
	public static Touch[] touches=new Touch[0];
	public static int touchCount{get{return touches.Length;}}
}

public struct Touch{
	public Vector2 position;
	public TouchPhase phase;
}

public enum TouchPhase{Began}

public static class Debug{
	public static void Log(object message){
		Console.WriteLine(message);
	}
}

// The machine's memory in MB; a host may set a smaller device.
public static class SystemInfo{
	public static int systemMemorySize=(int)(GC.GetGCMemoryInfo().TotalAvailableMemoryBytes>>20);
}

// Kept as key=value lines in a file in the working directory.
public static class PlayerPrefs{
	const string file="PlayerPrefs.txt";
	static Dictionary<string,string> prefs;

	static Dictionary<string,string> Prefs{
		get{
			if(prefs==null){
				prefs=new Dictionary<string,string>();
				if(File.Exists(file)){
					foreach(string line in File.ReadAllLines(file)){
						int i=line.IndexOf('=');
						if(i>0)prefs[line.Substring(0,i)]=line.Substring(i+1);
					}
				}
			}
			return prefs;
		}
	}

	static void Set(string key,string value){
		Prefs[key]=value;
		File.WriteAllLines(file,prefs.Select(p=>p.Key+"="+p.Value));
	}

	static string Get(string key){
		string value;
		return Prefs.TryGetValue(key,out value)?value:null;
	}

	public static int GetInt(string key){return int.Parse(Get(key)??"0");}
	public static float GetFloat(string key){return float.Parse(Get(key)??"0",CultureInfo.InvariantCulture);}
	public static string GetString(string key){return Get(key)??"";}
	public static void SetInt(string key,int value){Set(key,value.ToString());}
	public static void SetFloat(string key,float value){Set(key,value.ToString(CultureInfo.InvariantCulture));}
	public static void SetString(string key,string value){Set(key,value);}

	public static void DeleteAll(){
		Prefs.Clear();
		File.Delete(file);
	}
}

// An HTTP GET that runs beside the frame loop; a coroutine that yields it waits until it is done.
public class WWW:YieldInstruction{
	static readonly HttpClient client=new HttpClient();
	readonly Task<string> get;

	public WWW(string url){
		get=client.GetStringAsync(url);
	}

	internal override bool Waiting{get{return !get.IsCompleted;}}

	// The body, or empty when the request failed.
	public string text{get{return get.IsCompletedSuccessfully?get.Result:"";}}

	public static string EscapeURL(string s){
		return WebUtility.UrlEncode(s);
	}
}

public enum SendMessageOptions{DontRequireReceiver}

[AttributeUsage(AttributeTargets.Class,AllowMultiple=true)]
public class RequireComponent:Attribute{
	internal Type type;

	public RequireComponent(Type requiredComponent){
		type=requiredComponent;
	}
}

public class HideInInspector:Attribute{}
}
