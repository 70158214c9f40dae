using StandIn;
using Xunit;
public class SmokeTests : GameTest
{
	[Fact] public void LevelRuns() { Host.LoadScene(5, () => Scenes.Level(5)); Host.Run(6); Assert.Empty(Host.Errors); }
	[Fact] public void MenuRuns() { Host.LoadScene(0, () => Scenes.Menu()); Host.Run(3); Assert.Empty(Host.Errors); }
}
