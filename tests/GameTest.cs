using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>One engine world and the server stand-in in this process; each test starts from an empty world.</summary>
public abstract class GameTest {
	protected static readonly GameServer server = StartServer();

	private static GameServer StartServer() {
		Environment.SetEnvironmentVariable("DATA_PATH", Path.Combine(Path.GetTempPath(), "game-tests-" + Environment.ProcessId));
		var probe = new TcpListener(IPAddress.Loopback, 0);
		probe.Start();
		int port = ((IPEndPoint)probe.LocalEndpoint).Port;
		probe.Stop();
		var started = new GameServer(Path.Combine(AppContext.BaseDirectory, "seed.json"));
		started.Start(port);
		Environment.SetEnvironmentVariable("http_proxy", "http://127.0.0.1:" + port);
		Scenes.Register();
		return started;
	}

	protected GameTest() {
		Engine.Reset();
		Environment.SetEnvironmentVariable("LANG", "en_US.UTF-8");
		Engine.deviceId = Guid.NewGuid().ToString();
		SaveData.instance.data = new SaveData.Data();
		server.now = new DateTime(2026, 12, 14, 10, 0, 0);
		server.paid = false;
		LoginBonus.isBonus = false;
	}

	/// <summary>Plays frames until done (answers from the server take a few).</summary>
	protected static void Until(Func<bool> done) {
		for(int i = 0; i < 500 && !done(); i++) {
			Engine.Step();
			Thread.Sleep(2);
		}
		Assert.True(done());
	}

	/// <summary>Opens Start, waits for the ad table and the Title scene with its login bonus, then goes to the scene through SceneManager2.</summary>
	protected static void Boot(string scene = "Title") {
		Application.LoadLevelAsync("Start");
		Until(() => Application.loadedLevelName == "Title" && MainManager.instance.GetAdFlag(2) != null && LoginBonus.isBonus);
		if(scene != "Title") Go(scene);
	}

	/// <summary>Changes scene through SceneManager2 and waits for the new one.</summary>
	protected static void Go(string scene) {
		GameObject old = Engine.Find(Application.loadedLevelName);
		SceneManager2.instance.Load(scene);
		Until(() => old == null && Application.loadedLevelName == scene);
	}

	/// <summary>Plays frames in which the server's answers arrive.</summary>
	protected static void Frames(int count) {
		for(int i = 0; i < count; i++) {
			Engine.Step();
			Thread.Sleep(5);
		}
	}

	protected static T Find<T>(string path) where T : Component {
		return Engine.Find(path).GetComponent<T>();
	}
}
