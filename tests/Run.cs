using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Drives the start's scenes through the engine stand-in, as a player would.</summary>
static class Run
{
	/// <summary>A fresh run in the named scene, after its first frame.</summary>
	public static void scene(string name)
	{
		Scenes.start();
		Engine.loadScene(name);
		Engine.frame();
	}

	/// <summary>The Game scene, past its start screen when play is set.</summary>
	public static GameControl game(bool play = true)
	{
		scene("Game");
		if (play) Assert.True(Engine.clickButton("start"));
		return GameControl.SP;
	}

	public static Transform player { get { return GameControl.SP.player; } }

	public static T get<T>(object o, string field)
	{
		return (T)o.GetType().GetField(field, BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic).GetValue(o);
	}

	public static void set(object o, string field, object value)
	{
		o.GetType().GetField(field, BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic).SetValue(o, value);
	}

	public static List<GUI.Drawn> drawn(string name)
	{
		return GUI.screen.FindAll(d => d.name == name);
	}

	public static bool shows(string name) { return drawn(name).Count > 0; }

	/// <summary>The scene, after up to the given seconds, once it differs from the current one.</summary>
	public static string nextScene(float seconds)
	{
		string now = Engine.sceneName;
		for (int i = 0; i < seconds * 30 && Engine.sceneName == now; i++) Engine.frame();
		return Engine.sceneName;
	}

	/// <summary>No script failed.</summary>
	public static void clean()
	{
		Assert.DoesNotContain(Engine.log, l => l.StartsWith("Error"));
	}
}
