// The tests' common start: a fresh engine stand-in, PlayerPrefs in a temp file, the servers stand-in in-process on a free
// port, and the host's scene builders, so each test drives the game as the host does.
using System;
using System.Collections;
using System.IO;
using System.Reflection;
using System.Text;
using Procurios.Public;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public abstract class GameTest : IDisposable
{
	protected readonly GameServers Server = new GameServers();
	protected readonly StringWriter Output = new StringWriter();
	readonly string prefsPath = Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N") + ".txt");

	protected GameTest()
	{
		// Port 0 lets the server take any free port. The trailing slash is trimmed from the
		// address it returns before it becomes the game's server URL.
		Scenes.ServerURL = Server.Start(0).TrimEnd('/');
		StandIn.PlayerPrefsPath = prefsPath;
		StandIn.Reset();
		// A fixed seed makes the random outcomes (egg classes, level-ups, race and compose rolls)
		// the same on every run.
		UnityEngine.Random.seed = 7;
		ResetGameData();
		HostCommands.Attach(Output);
	}

	// GameData's statics as their initializers set them (a new instance, or the default), as at a fresh start of the app
	protected static void ResetGameData()
	{
		// Fields whose type has no parameterless constructor, such as strings and arrays, become
		// null.
		foreach(FieldInfo field in typeof(GameData).GetFields(BindingFlags.Public | BindingFlags.Static))
			field.SetValue(null, field.FieldType.IsValueType || field.FieldType.GetConstructor(Type.EmptyTypes) != null ? Activator.CreateInstance(field.FieldType) : null);
	}

	public void Dispose()
	{
		StandIn.Reset();
		Server.Stop();
		File.Delete(prefsPath);
	}

	// one host command line, as typed at the host; returns what it printed
	protected string Run(string line)
	{
		// Output holds everything the test printed, which failing asserts show, so only the text
		// written after this point is returned.
		int start = Output.GetStringBuilder().Length;
		HostCommands.Execute(line, Output);
		return Output.ToString().Substring(start);
	}

	// the list `key` ("Pets", "Weapons", ...) of the saved game in PlayerPrefs, decoded as the game loads it
	protected static ArrayList Saved(string key)
	{
		// PlayerPrefs holds Base64 of UTF-8 text. That text is the hash, and its decoded data is
		// the JSON object of the saved game.
		string inEncode = Encoding.UTF8.GetString(Convert.FromBase64String(PlayerPrefs.GetString("GameData")));
		return (ArrayList)((Hashtable)JSON.JsonDecode(Mng_Encryption.Instance.GetDecodeData(inEncode)))[key];
	}

	// a pet bought as the pets popup buys it (head `head`), selected in team slot `slot`
	protected static Pet SelectNewPet(int head, int slot)
	{
		Pet pet = new Pet();
		pet.TypeOfHead = head;
		// The code takes the pet count before the purchase adds the pet, so each pet bought here
		// gets a different count in its code.
		pet.Code = GameData.GetSpecialCode("P", head, GameData.pets.Count);
		GameData.PurchasePet(pet, 0, 0);
		GameData.SetSelectedPetCode(slot, pet.Code);
		return pet;
	}

	protected static T Find<T>() where T : UnityEngine.Object
	{
		return UnityEngine.Object.FindObjectOfType(typeof(T)) as T;
	}

	// Boots from 0_CI with the provision accepted: a new player stops at the first tutorial step in 1_Title.
	protected void BootNewPlayer()
	{
		PlayerPrefs.SetInt("Provision", 1);
		StandIn.LoadScene(0);
		// On a timeout the assert shows everything the host printed so far.
		Assert.True(StandIn.RunUntil(() => Find<Mng_Tutorial>() != null, 30), Output.ToString());
	}

	// A player past the tutorial (character 0, the new player's wallet; `edit` changes the saved game first),
	// reaching 2_MainMenu the way the title does.
	protected void BootToMainMenu(Action edit = null)
	{
		BootNewPlayer();
		GameData.user.Tutorial = 6;
		if(edit != null)
			edit();
		// Saved after the edit, so the saved game in PlayerPrefs carries the tutorial step and the
		// edits as well.
		GameData.SaveGameData();
		Find<Mng_Title>().GoToMainMenu();
		Assert.True(StandIn.RunUntil(() => Application.loadedLevel == 2 && Find<Mng_MainUI>() != null, 30), Output.ToString());
		StandIn.RunSeconds(2);
	}
}
