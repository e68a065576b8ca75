using UnityEngine;
using Xunit;

public class ManagerTests : Play
{
	[Fact]
	public void TheFirstGlobalSurvivesAndALaterCopyDestroysItselfSubscribingNothing()
	{
		Start();
		Assert.Same(Scene.Manager, Global.myInstance);
		Assert.Equal(1280, Screen.width);
		Assert.Equal(1.25f, Global.aspect);

		GameObject copy = new GameObject("Second Global");
		copy.AddComponent<Global>();
		Run("wait 0.1");
		Assert.False(copy);
		Assert.Same(Scene.Manager, Global.myInstance);

		Run("tap Play");
		Assert.Single(Events("(LevelGame) ExternalAds", "AdShown"));
	}
}
