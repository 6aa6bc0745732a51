// The start: does what the Unity player and the game's two scenes ("startscene" and "Room") do, in
// a terminal. No scene files are written; the scenes are built here in code.
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public static class Player
{
    const float frameTime = 1 / 60f;

    static TextWriter output;
    static bool isQuit;
    static Dictionary<Text, string> shownTexts;
    static Text lastText;
    static int shownCoins;
    static bool isLineOpen;

    static void Main()
    {
        Play(System.Console.In, System.Console.Out);
    }

    /// <summary>
    /// Plays from the start menu: frames run until the player has a choice, then a typed line picks
    /// it. The end of the input ends the program, and so does quitting.
    /// </summary>
    public static void Play(TextReader input, TextWriter writer)
    {
        output = writer;
        isQuit = false;
        shownTexts = new Dictionary<Text, string>();
        lastText = null;
        shownCoins = 0;
        isLineOpen = false;
        Host.scenes["startscene"] = BuildStartScene;
        Host.scenes["Room"] = BuildRoom;
        Application.quitting += OnQuitting;
        try
        {
            UnityEngine.SceneManagement.SceneManager.LoadScene("startscene");
            while (!isQuit)
            {
                Dictionary<string, (string label, System.Action act)> choices = Choices();
                if (choices.Count == 0)
                {
                    RunFrames(1);
                    continue;
                }
                WriteLine(string.Join("  ", choices.Select(choice => choice.Key + ": " + choice.Value.label)));
                output.WriteLine();
                isLineOpen = false;
                string line = input.ReadLine();
                if (line == null)
                {
                    return;
                }
                if (choices.TryGetValue(line.Trim(), out var chosen))
                {
                    try
                    {
                        chosen.act();
                    }
                    catch (System.Exception e)
                    {
                        System.Console.Error.WriteLine(e);
                    }
                }
            }
        }
        finally
        {
            Application.quitting -= OnQuitting;
        }
    }

    static void OnQuitting()
    {
        isQuit = true;
    }

    /// <summary>
    /// What the player may do now, by key: the menu's buttons, the answer hands once they are up
    /// and no line is being typed, or the back button; none while the game plays on.
    /// </summary>
    static Dictionary<string, (string label, System.Action act)> Choices()
    {
        Dictionary<string, (string label, System.Action act)> choices = new Dictionary<string, (string label, System.Action act)>();
        ButtonManager menu = Object.FindObjectOfType<ButtonManager>();
        GameManager gM = Object.FindObjectOfType<GameManager>();
        if (menu != null)
        {
            choices["s"] = ("开始", menu.OnStartClick);
            choices["q"] = ("退出", menu.OnQuitClick);
        }
        else if (gM.BackButton.activeSelf)
        {
            choices["b"] = ("返回", gM.OnClickBack);
        }
        else if (gM.chooseButton.GetComponent<ChooseHand>() is ChooseHand hands && hands.isReadyToChoose && !gM.cha.isPlaying)
        {
            choices["n"] = (gM.noButtonText.text, () => ClickHand(hands.noHand));
            choices["y"] = (gM.yeButtonText.text, () => ClickHand(hands.yesHand));
            choices["w"] = ("等待", () => RunFrames(360));
            choices["c"] = ("对话", gM.OnClickConverBox);
        }
        return choices;
    }

    /// <summary>
    /// The pointer goes over the hand until it has risen (a second at most), the left button
    /// clicks, and the pointer goes away.
    /// </summary>
    static void ClickHand(LeftHand hand)
    {
        Host.pointer = hand.gameObject;
        for (int i = 0; i < 60 && !hand.isReadyToChoose; i++)
        {
            RunFrames(1);
        }
        Host.Click();
        RunFrames(1);
        Host.pointer = null;
        RunFrames(1);
    }

    static void RunFrames(int count)
    {
        for (int i = 0; i < count; i++)
        {
            Host.Frame(frameTime);
            ShowScreen();
        }
    }

    /// <summary>
    /// Writes each Text's change as it comes: a line being typed grows, and a new line starts with
    /// its Text's GameObject name. The number of coins shown is written whenever it changes.
    /// </summary>
    static void ShowScreen()
    {
        foreach (GameObject go in Host.scene)
        {
            Text box = go.GetComponent<Text>();
            string before = box == null ? null : shownTexts.GetValueOrDefault(box);
            if (box == null || box.text == before)
            {
                continue;
            }
            shownTexts[box] = box.text;
            if (box == lastText && !string.IsNullOrEmpty(before) && box.text.StartsWith(before, System.StringComparison.Ordinal))
            {
                output.Write(box.text.Substring(before.Length));
            }
            else if (!string.IsNullOrEmpty(box.text))
            {
                WriteLine(go.name + ": " + box.text);
                lastText = box;
            }
        }
        CoinManager cM = Object.FindObjectOfType<CoinManager>();
        int coins = cM == null ? shownCoins : cM.coinList.Count(coin => coin.activeSelf);
        if (coins != shownCoins)
        {
            WriteLine("金币: " + coins);
            shownCoins = coins;
        }
    }

    /// <summary>
    /// Starts a new line on the screen and leaves it open, so that a line being typed can grow.
    /// </summary>
    static void WriteLine(string text)
    {
        if (isLineOpen)
        {
            output.WriteLine();
        }
        output.Write(text);
        isLineOpen = true;
        lastText = null;
    }

    static void BuildStartScene()
    {
        new GameObject("StartMenu").AddComponent<ButtonManager>();
    }

    /// <summary>
    /// The room, wired as the scene's inspector would: Influencer comes first, since its Start does
    /// not register it with the GameManager and its wait on question 1 needs isChose still unset.
    /// </summary>
    static void BuildRoom()
    {
        GameManager gM = new GameObject("GameManager").AddComponent<GameManager>();
        gM.talkBox = NewText("TalkBox", "");
        gM.noButtonText = NewText("NoButtonText", "否");
        gM.yeButtonText = NewText("YesButtonText", "是");
        gM.scoreText = NewText("ScoreText", "");
        gM.titleText = NewText("TitleText", "");
        gM.BackButton = new GameObject("BackButton");
        gM.BackButton.SetActive(false);
        ChooseHand hands = new GameObject("ChooseButton").AddComponent<ChooseHand>();
        hands.transform.position = new Vector3(0, -60, 0);
        hands.riseSpeed = 600;
        hands.fallSpeed = 600;
        hands.noHand = NewHand("NoHand", -2, false);
        hands.yesHand = NewHand("YesHand", 2, true);
        gM.chooseButton = hands.gameObject;
        gM.cM = new GameObject("CoinManager").AddComponent<CoinManager>();
        gM.cM.coinList = new List<GameObject>();
        for (int i = 0; i < 12; i++)
        {
            GameObject coin = new GameObject("Coin");
            coin.SetActive(false);
            gM.cM.coinList.Add(coin);
        }
        gM.titleList = new List<string> { "第一位客人", "第二位客人", "第三位客人", "第四位客人", "第五位客人", "打烊" };
        gM.chaList = new List<Character> { NewClient<Influencer>(true), NewClient<Coder>(false), NewClient<Makeup>(false), NewClient<Nobel>(false), NewClient<Soldier>(false) };
        gM.cha = gM.chaList[0];
    }

    static Text NewText(string name, string text)
    {
        Text box = new GameObject(name).AddComponent<Text>();
        box.text = text;
        return box;
    }

    static LeftHand NewHand(string name, float x, bool isTrue)
    {
        LeftHand hand = new GameObject(name).AddComponent<LeftHand>();
        hand.transform.position = new Vector3(x, -3, 0);
        hand.speed = 600;
        hand.isTrue = isTrue;
        return hand;
    }

    /// <summary>
    /// A client walks in from the right; only the first is active when the room opens.
    /// </summary>
    static T NewClient<T>(bool isFirst) where T : Character, new()
    {
        GameObject go = new GameObject(typeof(T).Name);
        T client = go.AddComponent<T>();
        client.moveCha = go.AddComponent<MoveCharacter>();
        client.moveCha.cha = go;
        client.moveCha.chaSpriteR = go.AddComponent<SpriteRenderer>();
        client.moveCha.initialPos = new Vector2(20, 0);
        client.moveCha.moveSpeed = 60;
        client.moveCha.transitionSpeed = 0.5f;
        client.converBoxGO = new GameObject(typeof(T).Name + "Box");
        client.converseBox = client.converBoxGO.AddComponent<Text>();
        client.converBoxGO.SetActive(false);
        client.converList = new List<string>();
        go.SetActive(isFirst);
        return client;
    }
}
