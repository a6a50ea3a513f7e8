/*
 * Runs the game's scripts in the stub engine under xUnit and checks what can be observed: sprite
 * names, positions, score, saved preferences and the sound lines printed to the console. Each test
 * class builds its scene in its constructor, after SceneTest has cleared the engine, the saved
 * preferences and the static flags, and has redirected the console into a StringWriter. Time moves
 * only through Engine.Step, in 1/60 s frames or in the larger steps a test names. A tap is a touch
 * that lasts a single step. Tests run one at a time because the engine and the scripts keep their
 * state in static fields.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization=true)]

// The scripts share static state: each test starts from an empty scene and cleared flags.
public class SceneTest{
	/// <summary>
	/// Sounds are console lines, so capturing the console lets a test count them.
	/// </summary>
	protected readonly StringWriter console=new StringWriter();

	/// <summary>
	/// xUnit makes a new instance per test, so this reset runs before every test.
	/// </summary>
	public SceneTest(){
		Engine.Clear();
		PlayerPrefs.DeleteAll();
		StaticVariables.PAUSED=false;
		StaticVariables.CANDIE=true;
		StaticVariables.PLAYSOUND=true;
		PlayerMoveToPoint.go=false;
		Console.SetOut(console);
	}

	protected static void Frames(int n,float dt=1/60f){
		for(int i=0;i<n;i++)Engine.Step(dt);
	}

	/// <summary>
	/// The touch lasts only this one step, because Engine.Step clears the touches when it ends.
	/// </summary>
	protected static void Tap(float x,float y,float dt=1/60f){
		Input.touches=new[]{new Touch{position=new Vector2(x,y),phase=TouchPhase.Began}};
		Engine.Step(dt);
	}

	protected static T Find<T>(string name) where T:Component{
		return GameObject.Find(name).GetComponent<T>();
	}

	protected static string Sprite(string name){
		return Find<SpriteRenderer>(name).sprite.name;
	}

	/// <summary>
	/// Trimming each line drops a trailing carriage return before the comparison.
	/// </summary>
	protected int Said(string line){
		return console.ToString().Split('\n').Count(l=>l.Trim()==line);
	}
}

public class PlayerTests:SceneTest{
	const string noServer="http://127.0.0.1:1/lb/";
	PlayerMoveToPoint player;

	public PlayerTests(){
		DashScene.Build(noServer);
		player=Find<PlayerMoveToPoint>("Player");
	}

	[Fact]
	public void TapDashesThroughTheNinjasInItsPathAndKillsThem(){
		// 66 frames is 1.1 s, past the start cooldown, so the tap in the 67th frame starts a dash.
		Frames(66);
		Tap(440,400);
		Assert.True(player.IsDashing());
		Assert.False(StaticVariables.CANDIE);
		Assert.Equal("playerDashRight",Sprite("PlayerSprite"));
		Frames(3);
		Assert.Null(GameObject.Find("Ninja1"));
		Assert.Null(GameObject.Find("Ninja2"));
		Assert.Equal(new[]{"Ninja3"},Find<EnemyManager>("Enemy_Manager").enemies.Select(e=>e.name));
		// 100 for the first kill of the dash, 200 for the second.
		Assert.Equal(300,Score.instance.score);
		Assert.Equal(2,Score.instance.kills);
		Assert.Equal(3,Score.instance.combo);
		Assert.Equal(1,Said("sound: playerSlice"));
		Assert.Equal(2,Said("sound: die"));
		Assert.Equal("playerStanding",Sprite("PlayerSprite"));
		// A tap at screen x 440 maps to world x 2.5, and the player ends exactly there.
		Assert.Equal(2.5f,player.transform.position.x,3);
		Assert.False(player.IsDashing());
		// Counting the tap frame, CANDIE stays false for twelve frames and is true again after the
		// thirteenth.
		Frames(8);
		Assert.False(StaticVariables.CANDIE);
		Frames(1);
		Assert.True(StaticVariables.CANDIE);
	}

	[Fact]
	public void DashThatCrossesNoEnemyKillsNothing(){
		Frames(66);
		// Screen x 0 maps to world x -3, only 0.5 left of the player, yet the dash still covers 5
		// units, to -7.5.
		Tap(0,400);
		Assert.Equal("playerDashLeft",Sprite("PlayerSprite"));
		Frames(4);
		Assert.Equal(-7.5f,player.transform.position.x,3);
		Assert.Equal(0,Score.instance.kills+Score.instance.score);
		Assert.Equal(3,Find<EnemyManager>("Enemy_Manager").enemies.Count);
		Assert.Equal(0,Said("sound: die"));
	}

	[Fact]
	public void TapsInsideTheCooldownAreIgnored(){
		// The tap in frame 31 is ignored. The one in frame 68, after 36 more frames, is accepted.
		Frames(30);
		Tap(440,400);
		Assert.False(player.IsDashing());
		Frames(36);
		Tap(0,400);
		Assert.True(player.IsDashing());
		Frames(15);
		// Reset sets a cooldown of 1.2 s.
		player.Reset();
		// After Reset, 66 frames plus the tap frame is about 1.117 s, under the cooldown. Six more
		// frames plus the tap reach about 1.233 s.
		Frames(66);
		Tap(440,400);
		Assert.False(player.IsDashing());
		Frames(6);
		Tap(440,400);
		Assert.True(player.IsDashing());
		Assert.Equal(2,Said("sound: playerSlice"));
	}

	[Fact]
	public void PausedFreezesTheDash(){
		Frames(66);
		Tap(440,400);
		StaticVariables.PAUSED=true;
		Frames(60);
		// In the tap frame the player covers about a third of the 5 units, from -2.5 to -0.83,
		// then holds still while paused.
		Assert.Equal(-.83f,player.transform.position.x,2);
		Assert.Equal("playerDashRight",Sprite("PlayerSprite"));
		Assert.Equal(0,Score.instance.kills);
		StaticVariables.PAUSED=false;
		Frames(3);
		Assert.Equal(2,Score.instance.kills);
		Assert.Equal("playerStanding",Sprite("PlayerSprite"));
	}

	[Fact]
	public void NinjaKillLengthensOnlyNearTheEndOfTheDash(){
		Frames(66);
		// With 1 ms steps, the two NinjaKill calls come at the start and 34 ms in. The range
		// around 5 shows neither stretched the dash much.
		Tap(0,400,.001f);
		player.NinjaKill();
		Frames(33,.001f);
		player.NinjaKill();
		while(player.IsDashing())Engine.Step(.001f);
		float travelled=-2.5f-player.transform.position.x;
		Assert.InRange(travelled,4.3f,5.2f);
	}

	[Fact]
	public void LoadScreenPlayerDashesRightAtStart(){
		player.delay=0;
		DashScene.Make("LoadPlayer",player.transform.position,player.transform).AddComponent<MoveLoadPlayer>();
		Frames(2);
		Assert.True(player.IsDashing());
		Assert.Equal("playerDashRight",Sprite("PlayerSprite"));
		Assert.True(player.transform.position.x>-1);
	}

	[Fact]
	public void PlayerSpriteFollowsItsStates(){
		Frames(1);
		Player_Animator anim=Find<Player_Animator>("PlayerSprite");
		foreach(var (state,sprite) in new[]{("left","playerDashLeft"),("right","playerDashRight"),("jump","playerDashRight"),("stand","playerStanding")}){
			anim.Play(state);
			Assert.Equal(sprite,Sprite("PlayerSprite"));
		}
		anim.Play("die");
		Assert.Equal("playerDie",Sprite("PlayerSprite"));
		Transform blood=GameObject.Find("BloodFountain(Clone)").transform;
		// The blood appears 0.4 below the player at z -3. Forward y of 1 means its rotation turns
		// +z onto +y.
		Assert.Equal("(-2.50, -0.40, -3.00)",blood.position.ToString());
		Assert.Equal(1,blood.forward.y,4);
		// While paused, Play leaves the sprite as it is, but Restart still resets it.
		StaticVariables.PAUSED=true;
		anim.Play("left");
		Assert.Equal("playerDie",Sprite("PlayerSprite"));
		anim.Restart();
		Assert.Equal("playerStanding",Sprite("PlayerSprite"));
	}

	[Fact]
	public void NinjaLoopsTwoFramesByDirection(){
		// The first step starts all three ninjas, and each plays one smokePoof.
		Engine.Step(.1f);
		Assert.Equal(3,Said("sound: smokePoof"));
		Ninja_Animator ninja=Find<Ninja_Animator>("NinjaSprite3");
		Assert.Equal("walk_Down0",Sprite("NinjaSprite3"));
		// The second frame shows 0.25 s in, and the first returns at 0.45 s.
		Engine.Step(.15f);
		Assert.Equal("walk_Down1",Sprite("NinjaSprite3"));
		Engine.Step(.2f);
		Assert.Equal("walk_Down0",Sprite("NinjaSprite3"));
		// After charge, the unknown direction 7 keeps Left, and dance with direction 2 still shows
		// charge_Left0. Attack has a single sprite without a frame number, and -1 keeps Right.
		foreach(var (anim,direction,sprite) in new[]{("walk",0,"walk_Up0"),("walk",1,"walk_Right0"),("charge",3,"charge_Left0"),("charge",7,"charge_Left0"),("dance",2,"charge_Left0"),("attack",1,"attack_Right"),("attack",-1,"attack_Right")}){
			ninja.Play(anim);
			ninja.SetDirection(direction);
			Engine.Step(.01f);
			Assert.Equal(sprite,Sprite("NinjaSprite3"));
		}
	}

	[Fact]
	public void NinjaDiesBleedsAndFadesAway(){
		Engine.Step(.1f);
		Ninja_Animator ninja=Find<Ninja_Animator>("NinjaSprite3");
		ninja.Play("die");
		Frames(3,.1f);
		Assert.Equal("die",Sprite("NinjaSprite3"));
		// Ninja3's position (0, 3) less 0.4 in y, at z -3.
		Assert.Equal("(0.00, 2.60, -3.00)",UnityEngine.Object.FindObjectsOfType<DestroyOnPerformance>().Single().transform.position.ToString());
		Frames(19,.1f);
		Assert.StartsWith("dead_",Sprite("NinjaSprite3"));
		Assert.Null(ninja.GetComponent<SortYonZ>());
		Assert.Equal(2,GameObject.Find("Ninja3").transform.position.z);
		Frames(8,.1f);
		// 2.3 equals the root's z of 2 plus the 0.3 that SortYonZ gives a sprite at y 3.
		Assert.Equal(2.3f,ninja.transform.position.z,3);
		Frames(76,.1f);
		// 10.6 s after die, alpha is half. The root is gone 1.1 s later.
		Assert.Equal(.5f,Find<SpriteRenderer>("NinjaSprite3").material.color.a,2);
		Frames(11,.1f);
		Assert.Null(GameObject.Find("Ninja3"));
		// Destroy with no delay makes the object dead at once, and Find skips dead objects before
		// the end of the frame.
		Find<Ninja_Animator>("NinjaSprite1").DestroyMe();
		Assert.Null(GameObject.Find("Ninja1"));
	}
}

public class EffectTests:SceneTest{
	[Theory]
	[InlineData(700,4)]
	[InlineData(1000,2)]
	[InlineData(2000,1)]
	public void EffectLivesLongerOnSmallerMemory(int memory,float seconds){
		SystemInfo.systemMemorySize=memory;
		new GameObject("Blood").AddComponent<DestroyOnPerformance>();
		// The first step wakes and starts the effect. The next two steps bracket its lifetime
		// within ±0.05 s.
		Engine.Step(.01f);
		Engine.Step(seconds-.05f);
		Assert.NotNull(GameObject.Find("Blood"));
		Engine.Step(.1f);
		Assert.Null(GameObject.Find("Blood"));
	}

	[Fact]
	public void DepthFollowsHeight(){
		GameObject obj=new GameObject("Sprite");
		obj.AddComponent<SortYonZ>();
		obj.transform.position=new Vector3(1,5,0);
		Engine.Step(.02f);
		// z becomes a tenth of y, whatever x or the earlier z were: y 5 gives 0.5 and y -3 gives
		// -0.3.
		Assert.Equal(.5f,obj.transform.position.z);
		obj.transform.position=new Vector3(1,-3,7);
		Engine.Step(.02f);
		Assert.Equal(-.3f,obj.transform.position.z,4);
	}

	[Fact]
	public void SoundsPlayWhileSoundIsOnAndRestartKeepsThatSetting(){
		SoundControl sound=DashScene.Placeholders(new GameObject("Sound").AddComponent<SoundControl>());
		sound.sourceAudio=sound.gameObject.AddComponent<AudioSource>();
		// "boom" prints nothing, so only three lines appear.
		foreach(string name in new[]{"poof","slice","die","boom"})sound.Play(name);
		Assert.Equal("sound: smokePoof\nsound: playerSlice\nsound: die\n",console.ToString().Replace("\r",""));
		StaticVariables.PLAYSOUND=false;
		StaticVariables.PAUSED=true;
		StaticVariables.CANDIE=false;
		// Restart puts PAUSED and CANDIE back, but sound stays off, so the die below adds no line.
		StaticVariables.Restart();
		sound.Play("die");
		Assert.Equal(1,Said("sound: die"));
		Assert.False(StaticVariables.PAUSED);
		Assert.True(StaticVariables.CANDIE);
		Assert.False(StaticVariables.PLAYSOUND);
	}

	[Fact]
	public void GuiStaysHiddenWhileItsObjectLives(){
		GameObject[] elements={new GameObject("Button"),new GameObject("Label")};
		foreach(GameObject e in elements)e.AddComponent<Renderer>();
		GUIShow show=new GameObject("Intro").AddComponent<GUIShow>();
		show.guiElements=elements;
		Engine.Step(.02f);
		Assert.All(elements,e=>Assert.False(e.GetComponent<Renderer>().enabled));
		UnityEngine.Object.Destroy(show.gameObject);
		Engine.Step(.02f);
		Assert.All(elements,e=>Assert.True(e.GetComponent<Renderer>().enabled));
	}
}

public class AchievementTests:SceneTest{
	/// <summary>
	/// The preferences are written first, because the manager's Awake runs inside AddComponent and
	/// its Start runs in the step below.
	/// </summary>
	AchievementManager Manager(int highscore,float playtime){
		PlayerPrefs.SetInt("highscore",highscore);
		PlayerPrefs.SetFloat("playtime",playtime);
		AchievementManager manager=new GameObject("Achievements").AddComponent<AchievementManager>();
		manager.image=DashScene.Make("Banner",new Vector3(0,8,-12),null).transform;
		Engine.Step(.1f);
		return manager;
	}

	[Fact]
	public void CheckKeepsTheHighScoreAndSlidesTheBannerForAnEarnedAchievement(){
		AchievementManager manager=Manager(500,10);
		// 400 is under the stored 500, so the high score stays. killTwentyFive is set, and
		// playtime gains the 0.1 s that has run.
		manager.Check(400,2,30);
		Assert.Equal(500,PlayerPrefs.GetInt("highscore"));
		Assert.Equal(1,PlayerPrefs.GetInt("killTwentyFive"));
		Assert.Equal(0,PlayerPrefs.GetInt("killSeventyFive")+PlayerPrefs.GetInt("comboThree"));
		Assert.Equal(10.1f,PlayerPrefs.GetFloat("playtime"),3);
		Frames(28,.1f);
		// 2.8 s later the banner has come down from 8 to 4.3, and by 4.8 s it is back at 8.
		Assert.Equal(4.3f,manager.image.position.y,2);
		Frames(20,.1f);
		Assert.Equal(8,manager.image.position.y,2);
		manager.Check(600,3,30);
		Assert.Equal(600,manager.highscore);
		Assert.Equal(600,PlayerPrefs.GetInt("highscore"));
		Assert.Equal(1,PlayerPrefs.GetInt("comboThree"));
	}

	[Fact]
	public void TimeTiersUnlockOnePerCallWithoutTheBanner(){
		// 7300 s of playtime unlocks timeOne on the first call and timeTwo on a later one, but not
		// timeThree.
		AchievementManager manager=Manager(0,7300);
		manager.Check(0,1,0);
		Assert.Equal(new[]{1,0,0},new[]{"timeOne","timeTwo","timeThree"}.Select(PlayerPrefs.GetInt));
		manager.Check(0,1,0);
		manager.Check(0,1,0);
		Assert.Equal(new[]{1,1,0},new[]{"timeOne","timeTwo","timeThree"}.Select(PlayerPrefs.GetInt));
		Frames(10,.1f);
		Assert.Equal(8,manager.image.position.y,2);
	}
}
