using UnityEngine;
using Xunit;

public class GameManagerTests : GameTest
{
    [Fact]
    public void AddGoldRaisesTheStoredCash()
    {
        PlayerPrefs.SetInt("Cash", 10);
        string log = Play(@"
object Game GameManager
object Gold Text
set Game GameManager.Txt_Gold Gold
print Gold Text.text
call Game GameManager.AddGold 5");
        Assert.Contains("Gold Text.text: 10", log);
        Assert.Equal(15, PlayerPrefs.GetInt("Cash"));
    }
}
