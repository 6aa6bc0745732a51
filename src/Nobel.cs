/*
 * Runs a three-question customer visit with the same flag-driven stages as the other Character
 * scripts. Update acts on the first flag set among isBeign, the question flags and the response
 * flags. Each response method steps through lines keyed by currLine, one step per idle call. Begin
 * plays two greeting lines, and every response stage relabels the choice buttons before waiting. A
 * wrong answer to question one, or a first wrong answer to question two, is kept in isMissed. A
 * second wrong answer ends the visit, and question three always ends it with zero to two coins.
 */
using UnityEngine;

public class Nobel : Character
{
    //------------------------------------------------------
    // FOR PLAYER
    //------------------------------------------------------
    public void Begin()
    {
        // Two greeting steps: "C00" passes "C01", which passes "C02". Once idle on any other key,
        // the else branch queues question one.
        if (!isPlaying && currLine == "C00")
        {
            StartCoroutine(ShowConverText("大姐晚上好，你们这里还没关门吧？", "C01"));
        } 
        else if (!isPlaying && currLine == "C01")
        {
            StartCoroutine(ShowConverText("啊，那真是太好了，本来想曾这几天没什么商演就出来散散步，刚好就看到了您这间占卜屋。", "C02"));
            // Also appends the line to converList while starting it.
            converList.Add("啊，那真是太好了，本来想曾这几天没什么商演就出来散散步，刚好就看到了您这间占卜屋。！");
        }
        else if (!isPlaying)
        {
            // Hands control to Question1 on the next frame.
            isQues1 = true;
            isBeign = false;
        }
    }
    public void Question1()
    {
        StartCoroutine(ShowTalkText("这位顾客有没有金钱上的烦恼？", null));
        isRes1 = true;
    }
    /// <summary>
    /// "True" marks isMissed on every call. "False" leaves it alone and plays two customer lines in
    /// a row. Both end on "STOP", and the reset branch then queues question two.
    /// </summary>
    public void Response1()
    {
        if (!isPlaying)
        {
            if (isTrue == "True")
            {
                isMissed = true;
                //display answers
                if (currLine == null)
                {
                    currLine = "T1Y1";
                }
                if (currLine == "T1Y1")
                {
                    // Steps: T1Y1 → C1Y1 → T1Y2 → C1Y2 → STOP.
                    StartCoroutine(ShowTalkText("我刚刚掐指一算，今天这个时辰一定会有一位贵客为了测算财运来找我。你果真是来了。", "C1Y1"));
                }
                else if (currLine == "C1Y1")
                {
                    StartCoroutine(ShowConverText("大姐你误会了，我并不是为了财运的问题来找您的...请你不要这样对我妄下判断", "T1Y2"));
                }
                else if (currLine == "T1Y2")
                {
                    StartCoroutine(ShowTalkText("咳咳...看来是我的占卜出现了偏差，这可真是太罕见了。请见谅...", "C1Y2"));
                }
                else if (currLine == "C1Y2")
                {
                    StartCoroutine(ShowConverText("没事。只是有些难言之隐。想找您帮忙看看", "STOP"));
                }

                //return to false;
                else if (!isPlaying)
                {
                    // Clearing isRes1 and resetting isTrue stop Update from calling Response1.
                    // isQues2 queues question two, and clearing isShowChosen lets WaitToChoose run
                    // for it.
                    isRes1 = false;
                    isTrue = "Null";
                    isQues2 = true;
                    isShowChosen = false;
                    currLine = null;
                }
            }
            else if (isTrue == "False")
            {
                //display answers
                if (currLine == null)
                {
                    currLine = "T1N1";
                }
                if (currLine == "T1N1")
                {
                    StartCoroutine(ShowTalkText("我看施主。施主来找我，肯定不是为了询问金钱之事吧？", "C1N1"));
                }
                else if (currLine == "C1N1")
                {
                    // A customer line followed by another customer line: C1N1 passes C1N2 instead
                    // of a talk key.
                    StartCoroutine(ShowConverText("大姐的眼光真是出人意料啊，总是有人看到我这个包就认为我是来要求财的。", "C1N2"));
                }
                else if (currLine == "C1N2")
                {
                    StartCoroutine(ShowConverText("我今天前来拜访，另有隐情。", "STOP"));
                }

                //return to false;
                else if (!isPlaying)
                {
                    isRes1 = false;
                    isTrue = "Null";
                    isQues2 = true;
                    isShowChosen = false;
                    currLine = null;
                }
            }
        }
    }
    public void Question2()
    {
        StartCoroutine(ShowTalkText("这位顾客是女性么？", null));
        isRes2 = true;
    }
    /// <summary>
    /// "True" plays T2Y1 → C2Y1 → C2Y2 → STOP and moves on; "False" is the path that consults
    /// isMissed.
    /// </summary>
    public void Response2()
    {
        if (!isPlaying)
        {
            if (isTrue == "True")
            {
                //display answers
                if (currLine == null)
                {
                    currLine = "T2Y1";
                }
                if (currLine == "T2Y1")
                {
                    StartCoroutine(ShowTalkText("吉人自有天象～水星上行，您已经浇灭了阳刚之火，星宿预示您会一生顺遂的。", "C2Y1"));
                }
                else if (currLine == "C2Y1")
                {
                    StartCoroutine(ShowConverText("啊？原来如此，以前的我忤逆了天意，果然改变后才得到了星宿的祝福。", "C2Y2"));
                }
                else if (currLine == "C2Y2")
                {
                    StartCoroutine(ShowConverText("姐姐如此神通，请帮我解读一下星宿有没有预示我的子女缘？", "STOP"));
                }

                //return to false;
                else if (!isPlaying)
                {
                    isRes2 = false;
                    isTrue = "Null";
                    isQues3 = true;
                    isShowChosen = false;
                    currLine = null;
                }
            }
            else if (isTrue == "False")
            {
                //display answers
                if (currLine == null)
                {
                    currLine = "T2N1";
                }
                if (currLine == "T2N1")
                {
                    StartCoroutine(ShowTalkText("吉人自有天象～火星上行，您的阳刚之力会助您一生顺遂的。", "C2N1"));
                }
                else if (currLine == "C2N1")
                {
                    StartCoroutine(ShowConverText("哼…那我当年做完手术之后岂不是已经逆天改命了？", "T2N2"));
                }
                else if (currLine == "T2N2")
                {
                    // Worked cases: if question one was answered "False", isMissed is false, so it
                    // is set here and C2N2IF1 leads to "STOP" and question three. If question one
                    // was answered "True", isMissed is already set and C2N2IF0 leads to "END".
                    string next;
                    if (!isMissed)
                    {
                        isMissed = true;
                        next = "C2N2IF1";
                    }
                    else
                    {
                        next = "C2N2IF0";
                    }
                    StartCoroutine(ShowTalkText("咳咳咳…看来星宿的选择是永恒的。", next));
                }
                else if (currLine == "C2N2IF0")
                {
                    StartCoroutine(ShowConverText("哼…原来我已经违背了天意，那还是不劳烦神仙的指教了。", "END"));
                }
                else if (currLine == "C2N2IF1")
                {
                    StartCoroutine(ShowConverText("好吧…那姐姐请帮我看一看星宿有没有预示我的子女缘。", "STOP"));
                }

                //return to false;
                else if (!isPlaying)
                {
                    // "END" sends the walker out, stops Response2 calls, clears the box and talk
                    // text, and asks the game manager for the next customer.
                    if (currLine == "END")
                    {
                        moveCha.ExitTheHouse();
                        isRes2 = false;
                        converBoxGO.SetActive(false);
                        gM.talkBox.text = "";
                        gM.ArrangeNewClient();
                    }
                    else if (currLine == "STOP")     // if guaranteed to stop, then don't start coroutine; if not, start coroutine to wait for player to give answer
                    {
                        // Queues question three with a fresh answer and choice.
                        isRes2 = false;
                        isTrue = "Null";
                        isQues3 = true;
                        isShowChosen = false;
                        currLine = null;
                    }
                }
            }
        }
    }
    public void Question3()
    {
        StartCoroutine(ShowTalkText("面前这位女性的年龄为？", null));
        isRes3 = true;
    }
    /// <summary>
    /// Every path passes "END", so this question closes the visit; the payout depends on the answer
    /// and on isMissed.
    /// </summary>
    public void Response3()
    {
        if (!isPlaying)
        {
            if (isTrue == "True")
            {
                //display answers
                if (currLine == null)
                {
                    currLine = "T3Y1";
                }
                if (currLine == "T3Y1")
                {
                    // The "True" steps run T3Y1 → C3Y1 → C3Y2 → T3Y2 before the closing branch.
                    StartCoroutine(ShowTalkText("风息火尽，施主已经过了知命之年吧，这个时节子女缘确实比较微弱。", "C3Y1"));
                }
                else if (currLine == "C3Y1")
                    StartCoroutine(ShowConverText("星宿指明了我的年龄吗，天象真是深不可测，唉，我还以为妆容能帮我遮一遮呢。", "C3Y2"));
                else if (currLine == "C3Y2")
                {
                    StartCoroutine(ShowConverText("…这么说，我难道已经没希望了吗？", "T3Y2"));
                }
                if (currLine == "T3Y2")
                {
                    // Only reads isMissed: no earlier miss gives C3Y3IF1 and 2 coins, an earlier
                    // miss gives C3Y3IF0 and 1 coin.
                    string next;
                    if (!isMissed)
                    {
                        next = "C3Y3IF1";
                    }
                    else
                    {
                        next = "C3Y3IF0";
                    }
                    StartCoroutine(ShowTalkText("并不是这样。在未来不久，水火相融，日月同行，您还会看到新的子女之缘", next));
                }
                else if (currLine == "C3Y3IF0")
                {
                    StartCoroutine(ShowConverText("真的是这样吗...好吧，我会对未来抱有希望的。", "END"));
                    // Coins are added as the closing line starts; that line passes "END" to the
                    // teardown below.
                    gM.cM.AddCoins(1);
                }
                else if (currLine == "C3Y3IF1")
                {
                    StartCoroutine(ShowConverText("天意如此善待我，那我也就放心了，谢谢姐姐指教。", "END"));
                    gM.cM.AddCoins(2);
                }

                //return to false;
                else if (!isPlaying)
                {
                    if (currLine == "END")
                    {
                        // Same teardown as in Response2, with isRes3 cleared.
                        moveCha.ExitTheHouse();
                        isRes3 = false;
                        converBoxGO.SetActive(false);
                        gM.talkBox.text = "";
                        gM.ArrangeNewClient();
                    }
                    else if (currLine == "STOP")     // if guaranteed to stop, then don't start coroutine; if not, start coroutine to wait for player to give answer
                    {
                        isRes3 = false;
                        isTrue = "Null";
                        isShowChosen = false;
                        currLine = null;
                    }
                }
            }
            else if (isTrue == "False")
            {
                //display answers
                if (currLine == null)
                {
                    currLine = "T3N1";
                }
                if (currLine == "T3N1")
                {
                    StartCoroutine(ShowTalkText("水火相克，日月同行，您的子女缘会在四十岁时才初次显现呢。", "C3N1"));
                }
                else if (currLine == "C3N1")
                {
                    StartCoroutine(ShowConverText("啊…虽然不太好看出来…但是我今年已经五十五了。", "T3N2"));
                }
                else if (currLine == "T3N2")
                {
                    string next;
                    // No earlier miss: isMissed is set and C3N2IF1 pays 1 coin. An earlier miss
                    // gives C3N2IF0 and no coins. Both lead to "END".
                    if (!isMissed)
                    {
                        isMissed = true;
                        next = "C3N2IF1";
                    }
                    else
                    {
                        next = "C3N2IF0";
                    }
                    StartCoroutine(ShowTalkText("呃，不好意思。今天确实是有些累了，算错了一个周期，请见谅。", next));
                }
                else if (currLine == "C3N2IF0")
                {
                    StartCoroutine(ShowConverText("我算是看出来了，我的问题你是没有办法理解的，更别说是提供帮助了。告辞。", "END"));
                }
                else if (currLine == "C3N2IF1")
                {
                    StartCoroutine(ShowConverText("好吧…不管如何，知道命里还有子女缘我就安心了。我改日再来拜访您吧", "END"));
                    gM.cM.AddCoins(1);
                }

                //return to false;
                else if (!isPlaying)
                {
                    if (currLine == "END")
                    {
                        moveCha.ExitTheHouse();
                        isRes3 = false;
                        converBoxGO.SetActive(false);
                        gM.talkBox.text = "";
                        gM.ArrangeNewClient();
                    }
                    else if (currLine == "STOP")     // if guaranteed to stop, then don't start coroutine; if not, start coroutine to wait for player to give answer
                    {
                        isRes3 = false;
                        isTrue = "Null";
                        isShowChosen = false;
                        currLine = null;
                    }
                }
            }
        }
    }

    /// <summary>
    /// gM must be found before gM.cha registers this customer. currLine "C00" and isBeign route the
    /// first frames to Begin, and isTrue "Null" marks that no answer has been given yet.
    /// </summary>
    private void Start()
    {
        currLine = "C00";
        gM = FindObjectOfType<GameManager>();
        isTrue = "Null";
        isBeign = true;
        gM.cha = this;
    }

    /// <summary>
    /// Handles one stage per frame. Each question stage runs once, because it raises its response
    /// flag and clears its own flag in the same frame.
    /// </summary>
    private void Update()
    {
        if (isBeign && moveCha.isReadyToTalk)
        {
            converBoxGO.SetActive(true);
            Begin();
        } 
        else if (isQues1)
        {
            Question1();  // will set isRes = true
            isQues1 = false;
        } 
        else if (isRes1)
        {
            if (!isPlaying)
            {
                // Each response stage sets its own pair of labels on every idle frame, then starts
                // WaitToChoose if the choice is not shown yet.
                gM.ChangeButtonText("没有", "有");
                if (!isShowChosen)
                {
                    StartCoroutine(WaitToChoose());
                }
            }
            if (gM.isChose && isTrue != "Null")
            {
                // FallHand runs on each frame a choice is pending, just before the Response call,
                // even when that call waits on playing text.
                gM.chooseButton.GetComponent<ChooseHand>().FallHand();
                Response1();
            }
        }
        else if (isQues2)
        {
            Question2();  // will set isRes = true
            isQues2 = false;
        }
        else if (isRes2)
        {
            if (!isPlaying)
            {
                gM.ChangeButtonText("否", "是");
                if (!isShowChosen)
                {
                    StartCoroutine(WaitToChoose());
                }
            }
            if (gM.isChose && isTrue != "Null")
            {
                gM.chooseButton.GetComponent<ChooseHand>().FallHand();
                Response2();
            }
        }
        else if (isQues3)
        {
            Question3();  // will set isRes = true
            isQues3 = false;
        }
        else if (isRes3)
        {
            if (!isPlaying)
            {
                gM.ChangeButtonText("四十以下", "四十以上");
                if (!isShowChosen)
                {
                    StartCoroutine(WaitToChoose());
                }
            }
            if (gM.isChose && isTrue != "Null")
            {
                gM.chooseButton.GetComponent<ChooseHand>().FallHand();
                Response3();
            }
        }
    }
}
