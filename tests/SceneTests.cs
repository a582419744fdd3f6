using UnityEngine;
using Xunit;

/// <summary>Each scene as the player builds it loads and runs without an exception.</summary>
public class SceneTests
{
	[Theory]
	[InlineData("first")]
	[InlineData("opening")]
	[InlineData("ending")]
	[InlineData("opening_movie")]
	[InlineData("Restaurant")]
	[InlineData("Main")]
	public void scene_loads_and_runs(string scene)
	{
		Game.scene(scene);
		Game.play("wait 0.5");
		Game.no_errors();
		Assert.NotNull(GameObject.Find("GameManager"));
	}
}
