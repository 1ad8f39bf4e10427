using System.Linq;
using Xunit;

public class StartTests
{
	[Fact]
	public void AwakeLoadsTheThreeDataFiles()
	{
		var play = new Play();
		play.Do("wait 0.1");
		Assert.Equal(300, play.gc.itemData.Count(i => i.itemNo > 0));
		Assert.Equal(Enumerable.Range(1, 300), play.gc.itemData.Skip(1).Select(i => i.itemNo));
		Assert.Single(play.gc.seriesData.Where(s => s.seriesNo == 1));
		Assert.Equal(153, play.gc.scenarioData.Count(s => s.scenarioNo > 0));
		Assert.Equal(300, play.gc.itemDataInSeries.Length);
		Assert.Equal(0, UnityEngine.Debug.exceptions);
	}
}
