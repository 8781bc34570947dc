using System;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;
using Xunit.Abstractions;

public class StageTests
{
	readonly ITestOutputHelper o;
	public StageTests(ITestOutputHelper o) { this.o = o; }

	[Fact]
	public void Probe()
	{
		TestGame.StartHost();
		ClientInfo.Player.BaseData.PlayedTutorial = true;
		var log = TestGame.CaptureLog();
		TestGame.Click("PlayButton");
		Engine.Run(1);
		TestGame.Click("StartStageButton");
		for (int i = 0; i < 500 && !log.Any(l => l.StartsWith("Char Start pos")); i++) Engine.Frame();
		o.WriteLine("time " + Time.time);
		Engine.Run(2);
		foreach (var l in log.Take(200)) o.WriteLine(l);
		var hero = CoreStateMgr.Instance.m_CharacterController;
		for (int i = 0; i < 20; i++) { Engine.Run(1); o.WriteLine(hero.transform.position + " " + hero.rigidbody.velocity); }
	}
}
