using UnityEngine;
using Xunit;

public class GameManagerTests : GameTest
{
    [Fact]
    public void AddGoldRaisesTheStoredCash()
    {
        PlayerPrefs.SetInt("Cash", 10);
        Play(@"
object Game GameManager
call Game GameManager.AddGold 5");
        Assert.Equal(15, PlayerPrefs.GetInt("Cash"));
    }
}
