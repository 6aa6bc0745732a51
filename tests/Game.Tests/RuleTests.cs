/*
 * Plays the branches off the right path, the misses and the waits, through the PlayTests helpers,
 * and checks the lines shown and the count each test reads after the play.
 */
using Xunit;
using static PlayTests;

/// <summary>
/// The branches that the readings rest on: misses and the wait.
/// </summary>
public class RuleTests
{
    [Fact]
    public void ASecondMissEndsTheVisitEarlyUnpaidAndTheNextClientComes()
    {
        string visit = AssertInOrder(PlayTo(2, "y", "n"), "TitleText: 第三位客人", "MakeupBox: 行吧，看来我果然来的不是时候，您还是歇着吧。", "TitleText: 第四位客人", "NobelBox: 大姐晚上好");

        Assert.DoesNotContain("这个少女的工作是什么？", visit, System.StringComparison.Ordinal);
        // The count of 6 is the 4 + 2 that the first two clients paid, so the third client paid
        // nothing.
        Assert.Equal(6, Room.cM.index);
    }

    [Fact]
    public void AFirstMissIsForgivenForLessPay()
    {
        AssertInOrder(PlayTo(4, "n", "n"), "TitleText: 第五位客人", "SoldierBox: 哦？您是怎么猜到她喜欢坦克的？");
        // The earlier right visits make 10, so the fifth client paid 1.
        Assert.Equal(11, Room.cM.index);

        AssertInOrder(PlayTo(0, "w", "n", "n"), "InfluencerBox: 好吧···反正肯定又是新的烂桃花");
        Assert.Equal(1, Room.cM.index);
    }

    [Fact]
    public void InfluencersWaitOnTheLastQuestionAfterAMissPaysThree()
    {
        AssertInOrder(PlayTo(0, "w", "y", "w"), "InfluencerBox: 咦？那太好了，最好什么发展都不要有！");

        Assert.Equal(3, Room.cM.index);
    }
}
