using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// One test a job of JOBS.md. The engine stand-in is static, so tests do not run in parallel.
/// </summary>
public class GameTests
{
	[Fact]
	public void PlayerDataIsKeptInPlayerPrefs()
	{
		PlayerPrefs.DeleteAll();
		Assert.Equal(0.5f, InfoVo.Instance.MusicPower);
		Assert.Equal(0.5f, PlayerPrefs.GetFloat("MusicPower"));
		InfoVo.Instance.MusicPower = 0.0005f;
		Assert.Equal(0.5f, InfoVo.Instance.MusicPower);
		InfoVo.Instance.MusicPower = 0.8f;
		InfoVo.Instance.money = 12;
		InfoVo.Instance.gold = 34;
		InfoVo.Instance.Level = 5;
		InfoVo.Instance.SetBestScore(5, 700);
		InfoVo.Instance.SetDistance(5, 90);
		Assert.Equal((0.8f, 12, 34, 5, 700, 90, 0, 0), (InfoVo.Instance.MusicPower, PlayerPrefs.GetInt("Money"), PlayerPrefs.GetInt("Gold"), PlayerPrefs.GetInt("Level"), PlayerPrefs.GetInt("Lvl5"), PlayerPrefs.GetInt("Distance5"), InfoVo.Instance.BestScore(4), InfoVo.Instance.BestDistance(4)));
	}
}
