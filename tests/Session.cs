using System;
using System.Collections.Generic;
using System.IO;
using BayatGames.SaveGameFree;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>One run of the player on a fresh save folder, with what it printed.</summary>
public sealed class Session : IDisposable
{
	public readonly List<string> Output = new List<string>();
	public readonly string Saves = Path.Combine(Path.GetTempPath(), "diver-tests-" + Guid.NewGuid().ToString("N"));
	public Player Player { get; private set; }

	public Session(params string[] flags)
	{
		Host.Output = Output.Add;
		Player = new Player(flags, Saves);
		VoodooSauce.premium = false;
		UnityEngine.Random.InitState(7);
	}

	/// <summary>A launch from sZero, waited into s0.</summary>
	public static Session Launched(params string[] flags)
	{
		Session s = new Session(flags);
		s.Player.Start("sZero");
		s.Player.Wait(2.5f);
		return s;
	}

	/// <summary>Starts at scene with these saved keys, as a later launch that kept them.</summary>
	public Session At(string scene, params (string key, object value)[] saves)
	{
		foreach ((string key, object value) in saves) Save(key, value);
		Player.Start(scene);
		return this;
	}

	/// <summary>Starts the player again on the same saves, as a new launch.</summary>
	public void Relaunch(string scene, params string[] flags)
	{
		Player = new Player(flags, Saves);
		Player.Start(scene);
	}

	public void Save(string key, object value)
	{
		Host.DataPath = Saves;
		if (value is int i) SaveGame.Save(key, i);
		else if (value is bool b) SaveGame.Save(key, b);
		else SaveGame.Save(key, Convert.ToSingle(value));
	}

	/// <summary>A later launch straight into stage level-sub, the tutorial done.</summary>
	public static Session Stage(int level, int sub, params (string, object)[] more) => StageWith(new string[0], level, sub, more);

	public static Session StageWith(string[] flags, int level, int sub, params (string, object)[] more)
	{
		Session s = new Session(flags);
		foreach ((string key, object value) in more) s.Save(key, value);
		return s.At("s0", ("level", level), ("sublevel", sub), ("tutorial_is_shown", true));
	}

	/// <summary>Crouch for hold seconds, jump, tuck a moment, open, and wait for the result.</summary>
	public void Dive(float hold = 0.5f) =>
		Do("wait 0.3", "press", "wait " + hold, "release", "wait 0.4", "press", "wait 0.3", "release", "wait 7");

	/// <summary>Holds far too long: the diver lands on the ground.</summary>
	public void Crash() => Do("wait 0.3", "press", "wait 2", "release", "wait 5");

	public T Load<T>(string key) => SaveGame.Load<T>(key);
	public void Do(params string[] commands) { foreach (string c in commands) Player.Run(c); }
	public string Text(string name) => GameObject.Find(name)?.GetComponent<TMPro.TMP_Text>()?.text;
	public T Find<T>(string name) => GameObject.Find(name).GetComponent<T>();
	public GM GM => GameObject.FindGameObjectWithTag("GM").GetComponent<GM>();
	public bool Printed(string start) => Output.Exists(l => l != null && l.StartsWith(start));

	public void Dispose()
	{
		if (Directory.Exists(Saves)) Directory.Delete(Saves, true);
	}
}
