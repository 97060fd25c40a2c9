using Xunit;

public class StartTests
{
	[Fact]
	public void TheGameStartsAtTheTitle()
	{
		Play.Start();
		string shown = Play.Do("show");
		Assert.Contains("state: startMenu", shown);
		Assert.Contains("energy: 5", shown);
	}
}
