// The start: does the host's part for one scene. Taps come as arguments, each x,y a screen point in pixels.
using System;
using System.Reflection;
using System.Threading;
using UnityEngine;

public static class Program{
	public static void Main(string[] args){
		DashScene.Build(Environment.GetEnvironmentVariable("DREAMLO_URL")??"http://127.0.0.1:8000/lb/");
		// 1.1 s is the same 66 frames the tests wait before their first tap counts. A tap after
		// only 30 frames is ignored.
		DashScene.Run(1.1f);
		foreach(string tap in args){
			string[] xy=tap.Split(',');
			// Engine.Step empties Input.touches after each frame, so the tap is seen only in the
			// first frame of the Run below. With the camera's 480x800 pixels and orthographic size
			// 5, the half-width is 3. So "440,400" maps to world x (440*2/480-1)*3 = 2.5 and y 0.
			Input.touches=new[]{new Touch{position=new Vector2(float.Parse(xy[0]),float.Parse(xy[1])),phase=TouchPhase.Began}};
			// Two seconds of frames pass after each tap before the next tap is set.
			DashScene.Run(2);
		}
		Console.WriteLine("score "+Score.instance.score+", kills "+Score.instance.kills+", combo "+Score.instance.combo);
		// FindObjectsOfType skips inactive objects, so the hidden BloodFountain prefab is not
		// listed.
		foreach(Renderer r in UnityEngine.Object.FindObjectsOfType<Renderer>()){
			// A non-sprite renderer is read through its TextMesh. The leaderboard text objects get
			// their plain Renderer from TextMesh's RequireComponent.
			if(r.enabled)Console.WriteLine(r.gameObject.name+" "+r.transform.position+" "+(r is SpriteRenderer s?s.sprite.name:r.GetComponent<TextMesh>().text));
		}
	}
}

/// <summary>
/// One scene of the game, built in code: camera over the ground, player, three ninjas, menu leaderboard.
/// </summary>
public static class DashScene{
	/// <summary>
	/// Used as the mask 1&lt;&lt;8 = 256, so touch raycasts hit only the ground. Ninja colliders
	/// stay on layer 0 and are missed.
	/// </summary>
	public const int groundLayer=8;

	public static void Build(string dreamloUrl){
		// A ray from this z of -10 travels along +z and meets the ground box's near face at z 4.5,
		// 14.5 away. It starts outside the box, so it counts as a hit.
		GameObject cam=Make("Camera",new Vector3(0,0,-10),null);
		cam.AddComponent<Camera>();
		cam.AddComponent<TouchPointToPlayer>().colliderLayer=1<<groundLayer;
		GameObject ground=Make("Ground",new Vector3(0,0,5),null);
		ground.layer=groundLayer;
		// 100 by 100 covers the whole view, which spans x ±3 and y ±5 around the camera.
		ground.AddComponent<BoxCollider>().size=new Vector3(100,100,1);
		Make("StaticVariables",new Vector3(0,0,0),null).AddComponent<StaticVariables>();
		Make("Score",new Vector3(0,0,0),null).AddComponent<Score>();
		SoundControl sound=Placeholders(Make("SoundControl",new Vector3(0,0,0),null).AddComponent<SoundControl>());
		sound.sourceAudio=sound.gameObject.AddComponent<AudioSource>();
		// AddComponent wakes a script only on an active object. The prefab is deactivated here, so
		// its script stays asleep until TrashMan.spawn activates a copy.
		GameObject blood=Make("BloodFountain",new Vector3(0,0,0),null);
		blood.AddComponent<DestroyOnPerformance>();
		blood.SetActive(false);
		Make("TrashMan",new Vector3(0,0,0),null).AddComponent<TrashMan>().prefabs=new[]{blood};

		// The player is a child of PlayerRoot, and its own child PlayerSprite follows each move of
		// the player.
		GameObject player=Make("Player",new Vector3(-2.5f,0,0),Make("PlayerRoot",new Vector3(-2.5f,0,0),null).transform);
		player.tag="Player";
		player.AddComponent<PlayerMoveToPoint>();
		Placeholders(Make("PlayerSprite",new Vector3(-2.5f,0,0),player.transform).AddComponent<Player_Animator>());

		EnemyManager manager=Make("Enemy_Manager",new Vector3(0,0,0),null).AddComponent<EnemyManager>();
		// The first two ninjas lie on y 0 between the player at x -2.5 and x 2.5. The third, at y
		// 3, is off that line.
		Vector3[] ninjas={new Vector3(-.5f,0,0),new Vector3(1.5f,0,0),new Vector3(0,3,0)};
		for(int i=0;i<ninjas.Length;i++){
			GameObject enemy=Make("Ninja"+(i+1),ninjas[i],null);
			GameObject body=Make("NinjaSprite"+(i+1),ninjas[i],enemy.transform);
			Placeholders(body.AddComponent<Ninja_Animator>());
			body.AddComponent<SortYonZ>();
			body.AddComponent<BoxCollider>().size=new Vector3(.6f,.6f,2);
			// The manager lists the root objects, while the colliders sit on the sprite children.
			manager.enemies.Add(enemy);
		}

		Leaderboards board=Make("Leaderboards",new Vector3(0,0,0),null).AddComponent<Leaderboards>();
		board.dreamloWebserviceURL=dreamloUrl;
		board.publicCode="public";
		board.names=new TextMesh[10];
		board.scores=new TextMesh[10];
		// Ten rows step down 0.3 from y -1, so the last is at -3.7 and the player's own row at
		// -4.3 falls below it.
		for(int i=0;i<10;i++){
			board.names[i]=Make("name"+(i+1),new Vector3(-1,-1-i*.3f,-1),null).AddComponent<TextMesh>();
			board.scores[i]=Make("score"+(i+1),new Vector3(1,-1-i*.3f,-1),null).AddComponent<TextMesh>();
		}
		Make("_yourname",new Vector3(-1,-4.3f,-1),null).AddComponent<TextMesh>();
		Make("_yourscore",new Vector3(1,-4.3f,-1),null).AddComponent<TextMesh>();
	}

	public static GameObject Make(string name,Vector3 position,Transform parent){
		GameObject obj=new GameObject(name);
		obj.transform.position=position;
		obj.transform.parent=parent;
		return obj;
	}

	// Blank sprites and clips named after their fields; two frames for each animation.
	public static T Placeholders<T>(T script){
		// Only the public fields of T are read. For example, a Sprite[] field walk_Down gets
		// sprites walk_Down0 and walk_Down1.
		foreach(FieldInfo f in typeof(T).GetFields()){
			if(f.FieldType==typeof(Sprite))f.SetValue(script,new Sprite{name=f.Name});
			if(f.FieldType==typeof(Sprite[]))f.SetValue(script,new[]{new Sprite{name=f.Name+"0"},new Sprite{name=f.Name+"1"}});
			if(f.FieldType==typeof(AudioClip))f.SetValue(script,new AudioClip{name=f.Name});
		}
		return script;
	}

	// Frames of 1/60 s, in real time so that replies from the web come in.
	public static void Run(float seconds){
		// The sleep keeps the frames close to real time, so that web requests running beside the
		// loop can finish.
		for(float t=0;t<seconds;t+=1/60f){
			Engine.Step(1/60f);
			Thread.Sleep(16);
		}
	}
}
