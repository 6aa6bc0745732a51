/*
 * Drives the game as its user does: Play feeds scripted lines through Player.Play and returns the
 * screen, and PlayTo puts the menu's start key and the earlier clients' right answers first. After
 * Play returns, the built scene stays in Host.scene, so Room and the other asserts read the
 * objects that same play left. Some tests load the room themselves and step Host.Frame directly,
 * using Host.pointer and Host.Click as the mouse. Player and Host keep static state, so the tests
 * run one at a time.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// One test a job of the game, played as its user does: typed lines in through the player, the
/// screen out, and the loaded scene's objects read after the same play.
/// </summary>
public class PlayTests
{
    /// <summary>
    /// These are the lines taken as right readings for each client, in PlayTo's order; "w" waits
    /// 360 frames, which is six seconds at 1/60.
    /// </summary>
    public static readonly string[][] rightAnswers = { new[] { "w", "n", "w" }, new[] { "n", "n" }, new[] { "n", "y", "y" }, new[] { "n", "y", "y" }, new[] { "y", "n" } };
    /// <summary>
    /// These are the coins each client pays for those readings; they sum to 12, the number of coins
    /// BuildRoom makes.
    /// </summary>
    public static readonly int[] rightCoins = { 4, 2, 2, 2, 2 };
    /// <summary>
    /// The titles are in the order BuildRoom lists them, so titles[client + 1] is the title shown
    /// after that client's visit.
    /// </summary>
    public static readonly string[] titles = { "第一位客人", "第二位客人", "第三位客人", "第四位客人", "第五位客人", "打烊" };

    /// <summary>
    /// Found by scanning the loaded scene, so it still gives the room that a finished Play left
    /// behind; it is null while the menu is loaded.
    /// </summary>
    public static GameManager Room => UnityEngine.Object.FindObjectOfType<GameManager>();

    public static string Play(params string[] lines)
    {
        StringWriter screen = new StringWriter();
        // Input ends after the last line, and Player.Play returns once ReadLine gives null;
        // ReplaceLineEndings lets the asserts use \n on any platform.
        Player.Play(new StringReader(string.Join("\n", lines) + "\n"), screen);
        return screen.ToString().ReplaceLineEndings("\n");
    }

    /// <summary>
    /// Starts the day and gives the right answers to the clients before the given one, then these.
    /// </summary>
    public static string PlayTo(int client, params string[] answers)
    {
        // For example, PlayTo(2, "y", "n") sends s, w, n, w, n, n, y, n.
        return Play(new[] { "s" }.Concat(rightAnswers.Take(client).SelectMany(a => a)).Concat(answers).ToArray());
    }

    /// <summary>
    /// Asserts that the parts stand in the screen in this order; returns the screen from the first.
    /// </summary>
    public static string AssertInOrder(string screen, params string[] parts)
    {
        int at = 0;
        foreach (string part in parts)
        {
            // Each search begins where the previous part was found, not after it, so a part equal
            // to the one before it matches the same place.
            at = screen.IndexOf(part, at, System.StringComparison.Ordinal);
            Assert.True(at >= 0, "missing in order: " + part);
        }
        return screen.Substring(screen.IndexOf(parts[0], System.StringComparison.Ordinal));
    }

    static void RunUntil(System.Func<bool> isDone)
    {
        // This runs at most 3600 frames, a minute of game time, and then the assert fails instead
        // of looping on.
        for (int i = 0; i < 60 * 60 && !isDone(); i++)
        {
            Host.Frame(1 / 60f);
        }
        Assert.True(isDone());
    }

    [Fact]
    public void TheMenuStartsTheRoomOrQuits()
    {
        AssertInOrder(Play("s"), "TitleText: 第一位客人", "InfluencerBox: 您就是大家说的神仙奶奶吧，这里可以拍摄么？我想录一个vlog。");

        bool isQuitting = false;
        System.Action onQuitting = () => isQuitting = true;
        Application.quitting += onQuitting;
        // Pressing q quits before s is read, so the screen holds only the menu line.
        string screen = Play("q", "s");
        Application.quitting -= onQuitting;
        Assert.True(isQuitting);
        Assert.Equal("s: 开始  q: 退出\n", screen);
    }

    [Fact]
    public void AClientWalksInFadingInAndOutAgainAndTheNextComes()
    {
        // Playing no lines registers the scene builders, so the room can then be loaded by hand.
        Play();
        SceneManager.LoadScene("Room");
        MoveCharacter walk = Room.chaList[0].moveCha;
        float x = walk.initialPos.x;
        float alpha = 0;
        for (int i = 0; i < 600 && !walk.isReadyToTalk; i++)
        {
            Host.Frame(1 / 60f);
            Assert.True(walk.cha.transform.position.x < x && walk.chaSpriteR.color.a > alpha);
            x = walk.cha.transform.position.x;
            alpha = walk.chaSpriteR.color.a;
        }
        Assert.True(walk.isReadyToTalk && x < 1 && alpha == 1);
        float walkIn = Seconds(1 / 60f).walkIn;
        // The walk time measured at 1/240 must be within 5% of the time at 1/60, so movement
        // follows frame time and not frame count.
        Assert.InRange(Seconds(1 / 240f).walkIn, walkIn * 0.95f, walkIn * 1.05f);

        PlayTo(1);
        walk = Room.chaList[0].moveCha;
        Assert.False(walk.cha.activeSelf);
        Assert.True(walk.cha.transform.position.x > 32);
        Assert.True(Room.chaList[1].gameObject.activeSelf && Room.chaList[1].moveCha.isReadyToTalk);
    }

    /// <summary>
    /// Opens the room and plays it in frames of this length: the seconds the first client takes to
    /// walk in, the hands to rise for the first question, and then a hand to rise under the pointer.
    /// </summary>
    static (float walkIn, float handsRise, float handRise) Seconds(float frameTime)
    {
        SceneManager.LoadScene("Room");
        ChooseHand hands = Room.chooseButton.GetComponent<ChooseHand>();
        float walkIn = SecondsUntil(frameTime, () => Room.cha.moveCha.isReadyToTalk);
        // The time until the hands start rising is discarded, so handsRise counts only the rise.
        SecondsUntil(frameTime, () => hands.isRise);
        float handsRise = SecondsUntil(frameTime, () => hands.isReadyToChoose);
        Host.pointer = hands.yesHand.gameObject;
        return (walkIn, handsRise, SecondsUntil(frameTime, () => hands.yesHand.isReadyToChoose));
    }

    static float SecondsUntil(float frameTime, System.Func<bool> isDone)
    {
        int frames = 0;
        for (; frames < 60000 && !isDone(); frames++)
        {
            Host.Frame(frameTime);
        }
        // For example, 90 frames at 1/60 give 1.5 seconds; after 60000 frames the count is
        // returned as it stands.
        return frames * frameTime;
    }

    [Fact]
    public void TheHandsRiseForAQuestionTakeAClickAndFallBack()
    {
        Assert.EndsWith("n: 阿李  y: 网逸  w: 等待  c: 对话\n", PlayTo(1));
        ChooseHand hands = Room.chooseButton.GetComponent<ChooseHand>();
        Assert.True(hands.isReadyToChoose && hands.transform.position.y > 0);

        Host.pointer = hands.yesHand.gameObject;
        // A click before the yes hand has risen under the pointer must leave the answer unset.
        Host.Click();
        Host.Frame(1 / 60f);
        Assert.Equal("Null", Room.cha.isTrue);
        Click(hands.yesHand);
        Assert.Equal("True", Room.cha.isTrue);
        RunUntil(() => hands.transform.position.y < -50 && !hands.isFall);
        Assert.Equal(hands.noHand.initialPos, (Vector2)hands.noHand.transform.position);
        Assert.Equal(hands.yesHand.initialPos, (Vector2)hands.yesHand.transform.position);

        RunUntil(() => hands.isRise);
        Click(hands.noHand);
        Assert.Equal("False", Room.cha.isTrue);
        RunUntil(() => Room.index == 2);
        Assert.InRange(hands.transform.position.y, -55, -50);
        RunUntil(() => hands.isReadyToChoose && !Room.cha.isPlaying);

        var slow = Seconds(1 / 60f);
        var fast = Seconds(1 / 240f);
        Assert.InRange(fast.handsRise, slow.handsRise * 0.95f, slow.handsRise * 1.05f);
        Assert.InRange(fast.handRise, slow.handRise * 0.95f, slow.handRise * 1.05f);
    }

    static void Click(LeftHand hand)
    {
        // Like Player.ClickHand, this waits for the hand to rise, but it asserts that the hand
        // does so within RunUntil's minute.
        Host.pointer = hand.gameObject;
        RunUntil(() => hand.isReadyToChoose);
        Host.Click();
        Host.Frame(1 / 60f);
        Host.pointer = null;
        Host.Frame(1 / 60f);
    }

    [Theory]
    [InlineData(0, "InfluencerBox: 哇！观众朋友们，这里的奶奶可能真的有看穿表象的法力诶", "InfluencerBox: 哇，这都能预测到？", "InfluencerBox: 哇！奶奶真的是神仙，什么都被看透了！")]
    [InlineData(1, "CoderBox: 呦，这都能给您算出来。行啊。", "CoderBox: 啥都不说了，神婆！", "CoderBox: 婆婆您真是神了，幸亏来找了你，多谢多谢！")]
    [InlineData(2, "MakeupBox: 哦？可我只是一时兴起才进来的···", "MakeupBox: 哇，这太诡异了！", "MakeupBox: 啊，您真是无所不知！")]
    [InlineData(3, "NobelBox: 我今天前来拜访，另有隐情。", "NobelBox: 姐姐如此神通，", "NobelBox: 天意如此善待我，那我也就放心了，谢谢姐姐指教。")]
    [InlineData(4, "SoldierBox: 还有这种效果哇，", "SoldierBox: 啊？这些您都算计到了？")]
    public void EachClientPaysForARightReading(int client, params string[] replies)
    {
        string screen = PlayTo(client, rightAnswers[client]);

        AssertInOrder(screen, new[] { "TitleText: " + titles[client] }.Concat(replies).Append("TitleText: " + titles[client + 1]).ToArray());
        // This is the total read after play, less the right pay of the earlier clients; for
        // example, 4 + 2 = 6 comes before client 2.
        Assert.Equal(rightCoins[client], Room.cM.index - rightCoins.Take(client).Sum());
    }

    [Fact]
    public void EachPaidClientShowsItsCoinsAndTheScoreTheMoneySoFar()
    {
        string screen = PlayTo(5);

        int coins = 0;
        screen = AssertInOrder(screen, "ScoreText: 0");
        foreach (int paid in rightCoins)
        {
            coins += paid;
            // Substring(1) moves past this match, so the next search finds the later totals; after
            // the first client these are 金币: 4 and then ScoreText: 200.
            screen = AssertInOrder(screen, "金币: " + coins, "ScoreText: " + coins * 50).Substring(1);
        }
        // Five right visits show all 12 coins.
        Assert.Equal(12, Room.cM.coinList.Count(coin => coin.activeSelf));
    }

    [Fact]
    public void TheConversationBoxReplaysEarlierLinesInTurn()
    {
        string screen = AssertInOrder(PlayTo(1, "c", "c", "c"), "n: 阿李");

        AssertInOrder(screen, "CoderBox: 我们公司动不动就把35岁的员工回馈给社会了。", "CoderBox: 唉，前些年天天996，", "CoderBox: 我们公司动不动就把35岁的员工回馈给社会了。");
    }

    [Fact]
    public void TheDayBringsEachTitleThenTheIncomeAndBackToTheMenu()
    {
        string screen = PlayTo(5, "b", "q");

        AssertInOrder(screen, titles.Select(title => "TitleText: " + title).ToArray());
        // The income of 600 is 12 coins at 50 each.
        Assert.EndsWith("TalkBox: 似乎没有客人了。今天的收入为：600\nb: 返回\ns: 开始  q: 退出\n", screen);
    }
}
