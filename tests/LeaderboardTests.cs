/*
 * Checks that the leaderboard components fill their labels from a dreamlo-style server. Each test
 * writes a four-row board file, serves it on a loopback port and closes the server in Dispose.
 * Tests then step the engine until labels appear and compare their text and visibility.
 */
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using UnityEngine;
using Xunit;

// Against the dreamlo stand-in on a free loopback port, with a board file written here.
public class LeaderboardTests:SceneTest,IDisposable{
	readonly HttpListener server;
	readonly string url;

	public LeaderboardTests(){
		string board=Path.GetTempFileName();
		// Rows are stored out of score order, so the expected display is Name 999, bob smith 200,
		// cid 120, ann 50, and the fifth label stays hidden.
		File.WriteAllLines(board,new[]{"ann|50|3|hi|2026","Name|999","bob smith|200|4","cid|120|1"});
		// Binding port 0 lets the OS pick an unused port, which is read and released so the server
		// can take it.
		TcpListener free=new TcpListener(IPAddress.Loopback,0);
		free.Start();
		int port=((IPEndPoint)free.LocalEndpoint).Port;
		free.Stop();
		server=DreamloServer.Start(port,board);
		url="http://127.0.0.1:"+port+"/lb/";
	}

	public void Dispose(){
		server.Close();
	}

	static TextMesh[] Labels(string name){
		return Enumerable.Range(1,5).Select(i=>DashScene.Make(name+i,new Vector3(0,0,0),null).AddComponent<TextMesh>()).ToArray();
	}

	/// <summary>
	/// Between checks of done, each pass sleeps 5 ms and steps the engine 0.02 s. It stops silently
	/// after frames passes, so callers assert afterwards.
	/// </summary>
	static void Until(Func<bool> done,int frames=500){
		for(int i=0;i<frames&&!done();i++){
			Thread.Sleep(5);
			Engine.Step(.02f);
		}
	}

	[Fact]
	public void MenuShowsTheTopRowsHighToLowThenTheOwnEntry(){
		PlayerPrefs.SetString("playerName","bob smith");
		DashScene.Build(url);
		Leaderboards board=Find<Leaderboards>("Leaderboards");
		Engine.Step(.02f);
		// After one step, no row is shown yet.
		Assert.All(board.names.Concat(board.scores),l=>Assert.False(l.GetComponent<Renderer>().enabled));
		Until(()=>Find<Renderer>("_yourname").enabled);
		Assert.Equal(new[]{"Name","bob smith","cid","ann"},board.names.Take(4).Select(l=>l.text));
		Assert.Equal(new[]{"999","200","120","50"},board.scores.Take(4).Select(l=>l.text));
		Assert.False(board.names[4].GetComponent<Renderer>().enabled);
		Assert.Equal("bob smith",Find<TextMesh>("_yourname").text);
		Assert.Equal("200",Find<TextMesh>("_yourscore").text);
	}

	[Theory]
	[InlineData("")]
	[InlineData("Name")]
	public void WorldBoardLoadsUnderItsHeaderAndAsksNoOwnEntryWithoutAName(string playerName){
		PlayerPrefs.SetString("playerName",playerName);
		WorldLB board=new GameObject("World").AddComponent<WorldLB>();
		board.dreamloWebserviceURL=url;
		board.header=DashScene.Make("Header",new Vector3(0,0,0),null).AddComponent<TextMesh>();
		board.header.text="World";
		board.yourName=Labels("yourName")[0];
		board.yourScore=Labels("yourScore")[0];
		board.names=Labels("name");
		board.scores=Labels("score");
		Engine.Step(.02f);
		Assert.Equal("Loading..",board.header.text);
		Until(()=>board.names[0].GetComponent<Renderer>().enabled);
		Assert.Equal("World",board.header.text);
		Assert.Equal("Name",board.names[0].text);
		// Running all 50 frames gives a late own-entry reply time to show its label.
		Until(()=>false,50);
		Assert.False(board.yourName.GetComponent<Renderer>().enabled);
	}
}
