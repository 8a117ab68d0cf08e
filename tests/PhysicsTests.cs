using System;
using System.IO;
using UnityEngine;
using Xunit;

public class PhysicsTests
{
	[Fact]
	public void PlaneFlyingThroughATriggerObstacleTogglesItsTargets()
	{
		Environment.SetEnvironmentVariable("GAME_DATA_DIR", Path.Combine(Path.GetTempPath(), "physics-" + Guid.NewGuid().ToString("N")));
		EngineHost.Reset();
		GameObject gate = null;
		EngineHost.RegisterScene(0, "Physics", () =>
		{
			gate = new GameObject("Gate");
			GameObject obstacle = new GameObject("Obstacle");
			obstacle.transform.position = new Vector3(2f, 0f, 0f);
			obstacle.AddComponent<BoxCollider2D>().isTrigger = true;
			obstacle.AddComponent<ObstacleTrigger>().targets = new[] { new ObstacleTriggerState { obj = gate, state = true } };

			GameObject plane = new GameObject("Plane");
			plane.tag = "Player";
			plane.AddComponent<CircleCollider2D>().isTrigger = true;
			Rigidbody2D body = plane.AddComponent<Rigidbody2D>();
			body.gravityScale = 0f;
			body.velocity = new Vector2(8f, 0f);
		});
		EngineHost.Boot();

		EngineHost.Execute("wait 0.6");

		Assert.True(GameObject.Find("Plane").transform.position.x > 3f);
		Assert.False(gate.activeSelf);
	}
}
