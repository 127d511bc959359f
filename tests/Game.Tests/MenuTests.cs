using Xunit;

public class MenuTests
{
	[Fact]
	public void FirstLaunchShowsHomeAndPlayGoesStraightToLevelOne()
	{
		string output = new Start().Run("show", "click btn_Play", "show");
		Assert.Contains("[Home] lbl_Gold=\"500\" lbl_Life=\"5/5\"", output);
		Assert.Contains("scene: Loading", output);
	}
}
