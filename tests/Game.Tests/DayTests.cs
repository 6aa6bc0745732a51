using System.IO;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class DayTests
{
    /// <summary>
    /// Plays typed lines through the player's method from the menu and returns the screen.
    /// </summary>
    public static string Play(params string[] lines)
    {
        StringWriter screen = new StringWriter();
        Player.Play(new StringReader(string.Join("\n", lines) + "\n"), screen);
        return screen.ToString();
    }

    [Fact]
    public void AWholeDayOfRightAnswersEarns600AndReturnsToTheMenu()
    {
        string screen = Play("s", "w", "n", "w", "n", "n", "n", "y", "y", "n", "y", "y", "n", "n", "b", "q");

        Assert.EndsWith("TalkBox: 似乎没有客人了。今天的收入为：600\nb: 返回\ns: 开始  q: 退出\n", screen.ReplaceLineEndings("\n"));
    }
}
