// Stand-in for the dreamlo leaderboard web service: serves one board file on 127.0.0.1.
// A row a line: name|score|seconds|text|date. Start it with: dotnet run --project stubs/Dreamlo -- PORT BOARD
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

public static class DreamloServer{
	public static void Main(string[] args){
		Start(int.Parse(args[0]),args[1]);
		Console.WriteLine("dreamlo stand-in on http://127.0.0.1:"+args[0]+"/lb/");
		Thread.Sleep(Timeout.Infinite);
	}

	public static HttpListener Start(int port,string board){
		HttpListener listener=new HttpListener();
		listener.Prefixes.Add("http://127.0.0.1:"+port+"/");
		listener.Start();
		Task.Run(async()=>{
			while(listener.IsListening){
				HttpListenerContext context=await listener.GetContextAsync();
				byte[] body=Encoding.UTF8.GetBytes(Answer(context.Request.RawUrl.Split('?')[0].Split('/'),File.ReadAllLines(board)));
				context.Response.OutputStream.Write(body);
				context.Response.Close();
			}
		});
		return listener;
	}

	// /lb/CODE/pipe/N: the N best rows, high to low; /lb/CODE/pipe-get/NAME: the row of that name.
	static string Answer(string[] path,string[] rows){
		rows=rows.Where(r=>r.Trim()!="").ToArray();
		if(path.Length!=5||path[1]!="lb")return "";
		if(path[3]=="pipe"){
			return string.Concat(rows.OrderByDescending(r=>long.TryParse(r.Split('|').ElementAtOrDefault(1),out long s)?s:0).Take(int.Parse(path[4])).Select(r=>r+"\n"));
		}
		if(path[3]=="pipe-get"){
			return string.Concat(rows.Where(r=>r.Split('|')[0]==WebUtility.UrlDecode(path[4])).Take(1).Select(r=>r+"\n"));
		}
		return "";
	}
}
