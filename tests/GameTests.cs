using UnityEngine;
using Xunit;

/// <summary>The start-up and game scene jobs, played through the player.</summary>
public class GameTests
{
	[Fact]
	public void FirstLaunchWritesTheDefaultsAndALaterLaunchResetsTheRing()
	{
		using Session s = new Session();
		s.Player.Start("sZero");
		s.Player.Wait(1.9f);
		Assert.Equal("sZero", Host.SceneName);
		s.Player.Wait(0.5f);
		Assert.Equal("s0", Host.SceneName);
		Assert.True(s.Load<bool>("sound_on") && s.Load<bool>("vibrate_on"));
		Assert.Equal((1, 1), (s.Load<int>("level"), s.Load<int>("sublevel")));
		Assert.False(s.Load<bool>("tutorial_is_shown"));
		Assert.Equal(0, s.Load<int>("show_ring"));
		s.Save("show_ring", 1);
		s.Relaunch("sZero");
		s.Player.Wait(2.5f);
		Assert.Equal(-1, s.Load<int>("show_ring"));
	}
}
