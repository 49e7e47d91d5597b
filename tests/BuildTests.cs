using UnityEngine;
using Xunit;

// The engine stand-in's state is static, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class BuildTests
{
    [Fact]
    public void CoinTakenThroughTheStandIn()
    {
        Engine.BuildScene = index =>
        {
            new GameObject("RollerBall") { tag = "Player" }.AddComponent<Collider>();
            new GameObject("Coin1").AddComponent<GetMoney>();
        };
        Engine.Boot(null);
        Engine.Touch(GameObject.Find("RollerBall"), GameObject.Find("Coin1"));
        Assert.Equal(1, PlayerPrefs.GetInt("gold"));
        Assert.Null(GameObject.Find("Coin1"));
    }
}
