// The start (plays the Unity player): builds scene 0_CI (or the --scene named, e.g. the admin form SendGCM), then reads one command a line from standard input (see HostCommands).
using System;
using System.IO;
using UnityEngine;

public static class Program
{
	public static int Main(string[] args)
	{
		string server = "http://127.0.0.1:18080";
		int width = 1280, height = 720;
		int scene = 0;
		// Arguments are read in flag/value pairs, and a trailing flag with no value is ignored. An
		// unknown flag prints the usage and exits with 2.
		for(int i = 0; i + 1 < args.Length; i += 2)
		{
			string value = args[i + 1];
			switch(args[i])
			{
			case "--server": server = value; break;
			case "--prefs": StandIn.PlayerPrefsPath = Path.GetFullPath(value); break;
			case "--fb-id": Manager_Facebook.LocalID = value; break;
			case "--fb-name": Manager_Facebook.LocalName = value; break;
			case "--fb-gender": Manager_Facebook.LocalGender = int.Parse(value); break;
			case "--fb-friend":
				string[] friend = value.Split(':');
				// Only the text up to the second colon is used as the name. A value without a
				// colon throws.
				Manager_Facebook.LocalFriends.Add(new FriendData { ID = friend[0], Name = friend[1] });
				break;
			case "--ad-id": Manager_Android.LocalAdID = value; break;
			case "--server-type": Scenes.ServerType = (ServerType)Enum.Parse(typeof(ServerType), value); break;
			// An unknown scene name gives -1, which Math.Max below turns into scene 0.
			case "--scene": scene = Array.IndexOf(StandIn.SceneNames, value); break;
			case "--screen":
				string[] size = value.Split('x');
				width = int.Parse(size[0]);
				height = int.Parse(size[1]);
				break;
			default:
				Console.Error.WriteLine("usage: host [--server URL] [--prefs FILE] [--fb-id ID --fb-name NAME] [--fb-gender N] [--fb-friend ID:NAME]... [--ad-id ID] [--server-type NAME] [--screen WxH] [--scene NAME]");
				return 2;
			}
		}
		StandIn.SetScreen(width, height);
		Scenes.ServerURL = server;
		TextWriter output = Console.Out;
		// Attach must come before LoadScene so the first scene's marker is printed. The frame
		// after it reports what that scene opened before any command is read.
		HostCommands.Attach(output);
		StandIn.LoadScene(Math.Max(0, scene));
		HostCommands.Frame(output);
		string line;
		// The loop ends at the end of input, on quit, or once the game requests quit.
		while(!StandIn.QuitRequested && (line = Console.ReadLine()) != null)
		{
			if(!HostCommands.Execute(line, output))
				break;
		}
		// The prefs are saved on every exit that leaves the loop.
		PlayerPrefs.Save();
		return 0;
	}
}
