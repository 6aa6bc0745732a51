/*
 * Runs one customer's visit as a flag-driven state machine. Update checks flags shared through
 * Character in a fixed order (isBeign, isQues1, isRes1, isQues2, isRes2, isQues3, isRes3) and acts
 * only on the first one set. Begin greets once moveCha reports isReadyToTalk, each question method
 * raises its response flag, and each response method walks a chain of lines keyed by currLine
 * along the path chosen in isTrue. Steps start only while isPlaying is false, and each passes the
 * key of the next step. isMissed carries a first wrong answer forward; a second ends the visit
 * early, and question three's payout of zero to two coins depends on it.
 */
using UnityEngine;

public class Makeup : Character
{
    //------------------------------------------------------
    // FOR PLAYER
    //------------------------------------------------------
    public void Begin()
    {
        // Update calls Begin every frame while isBeign is set, so these !isPlaying guards keep it
        // idle while the greeting plays. The greeting passes "C01", and once currLine is off "C00"
        // the next idle call takes the else branch.
        if (!isPlaying && currLine == "C00")
        {
            StartCoroutine(ShowConverText("婆婆，这里做占卜要预约嘛，我看到招牌就走进来了。", "C01"));
        } 
        else if (!isPlaying)
        {
            // Raising isQues1 and clearing isBeign moves Update on to Question1; currLine is
            // cleared so Response1 seeds its own first key.
            isQues1 = true;
            isBeign = false;
            currLine = null;
        }
    }
    /// <summary>
    /// Passes no follow-up key; raising isRes1 makes Update wait for the player's choice and then
    /// drive Response1.
    /// </summary>
    public void Question1()
    {
        StartCoroutine(ShowTalkText("面前的年轻人是一位男性么？", null));
        isRes1 = true;
    }
    /// <summary>
    /// Plays one step per call. Update calls it every frame while gM.isChose holds and isTrue is
    /// not "Null", and the !isPlaying guard holds each step until the previous text is done. The
    /// "True" path marks isMissed on every call, the "False" path leaves it alone, and both end on
    /// "STOP" and move to question two.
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
                    // A null currLine means the chain has not started; seeding it lets the if
                    // below play the first step in the same call.
                    currLine = "T1Y1";
                }
                if (currLine == "T1Y1")
                {
                    // Each step passes its successor: T1Y1 → C1Y1 → T1Y2 → C1Y2 → STOP,
                    // alternating talk text and customer text.
                    StartCoroutine(ShowTalkText("水晶球启示我一个蓝色头发的男孩今天将会到来，所以我为你安排了时间，不用预约了。", "C1Y1"));
                }
                else if (currLine == "C1Y1")
                {
                    StartCoroutine(ShowConverText("蛤？婆婆···我不是男生呢，诶，又被误会了。", "T1Y2"));
                }
                else if (currLine == "T1Y2")
                {
                    StartCoroutine(ShowTalkText("咳咳咳，看来我的水晶球又需要净化了···不过你既然来了，也是冥冥之中的天意。", "C1Y2"));
                }
                else if (currLine == "C1Y2")
                {
                    StartCoroutine(ShowConverText("行···我想算我和一个人的感情问题。", "STOP"));
                }

                //return to false;
                else if (!isPlaying)
                {
                    // Reached on "STOP" or any key without a branch. Clearing isRes1 and resetting
                    // isTrue to "Null" stop Update from calling Response1, isQues2 queues the next
                    // question, and clearing isShowChosen lets Update start WaitToChoose again.
                    isRes1 = false;
                    isTrue = "Null";
                    isQues2 = true;
                    isShowChosen = false;
                    currLine = null;
                }
            }
            else if (isTrue == "False")
            {
                if (currLine == null)
                {
                    currLine = "T1N1";
                }
                if (currLine == "T1N1")
                {
                    StartCoroutine(ShowTalkText("水晶球启示我一个蓝色头发的少女今天将会到来，所以我为你安排了时间，不用预约了。", "C1N1"));
                }
                else if (currLine == "C1N1")
                {
                    StartCoroutine(ShowConverText("哦？可我只是一时兴起才进来的···", "T1N2"));
                }
                else if (currLine == "T1N2")
                {
                    StartCoroutine(ShowTalkText("冥冥之中自有天意。", "C1N2"));
                }
                else if (currLine == "C1N2")
                {
                    StartCoroutine(ShowConverText("既然这样，请给我算一算我跟TA的感情会怎么发展吧。", "STOP"));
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
        StartCoroutine(ShowTalkText("这个少女喜欢的是一个男生么？", null));
        isRes2 = true;
    }
    /// <summary>
    /// "True" runs a two-line path to "STOP"; "False" runs a longer path whose end depends on
    /// isMissed: without an earlier miss it continues to question three, with one it ends the
    /// visit.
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
                    StartCoroutine(ShowTalkText("我感受到了你身上的羁绊力量，我可以告诉你那位少年对你的感觉和你对他的感觉是一致的。", "C2Y1"));
                }
                else if (currLine == "C2Y1")
                {
                    StartCoroutine(ShowConverText("哇，这太诡异了！您是有超能力吧？我们昨天晚上在后台的时候我就发现他对我说话的语气变了，这您都能看到？", "STOP"));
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
                    StartCoroutine(ShowTalkText("我感受到了你身上的羁绊力量，我可以告诉你那个女孩对你的感觉和你对她的感觉是一致的。", "C2N1"));
                }
                else if (currLine == "C2N1")
                {
                    StartCoroutine(ShowConverText("婆婆···您是不是对我有偏见，我喜欢的根本不是什么女孩子，哪里来的什么神秘力量···", "T2N2"));
                }
                else if (currLine == "T2N2")
                {
                    string next;
                    // Worked cases: if question one was answered "False", isMissed is still false,
                    // so it is set here and C2N2IF1 leads to "STOP". If question one was answered
                    // "True", isMissed is already set and C2N2IF0 leads to "END". Setting it now
                    // lets question three see this miss.
                    if (!isMissed)
                    {
                        isMissed = true;
                        next = "C2N2IF1";
                    }
                    else
                    {
                        next = "C2N2IF0";
                    }
                    StartCoroutine(ShowTalkText("咳咳咳，你身上确实是有羁绊力量的，原来是一个男孩，他的气场不太一样···", next));
                }
                else if (currLine == "C2N2IF0")
                {
                    StartCoroutine(ShowConverText("行吧，看来我果然来的不是时候，您还是歇着吧。", "END"));
                }
                else if (currLine == "C2N2IF1")
                {
                    StartCoroutine(ShowConverText("我也是昨天晚上我们在后台的时候才发现他对我说话的语气变了，可能气场是有点弱吧。", "STOP"));
                }

                //return to false;
                else if (!isPlaying)
                {
                    // "END" tears the visit down: the walker starts leaving, clearing isRes2 stops
                    // further Response2 calls, the box and talk text are cleared, and the game
                    // manager arranges the next customer.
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
        StartCoroutine(ShowTalkText("这个少女的工作是什么？", null));
        isRes3 = true;
    }
    /// <summary>
    /// Every path ends on "END", so this question always closes the visit; coins come only with the
    /// customer's closing line and depend on the answer and on isMissed.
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
                    string next;
                    // Only reads isMissed: no earlier miss picks C3Y1IF1 and 2 coins, one earlier
                    // miss picks C3Y1IF0 and 1 coin.
                    if (!isMissed)
                    {
                        next = "C3Y1IF1";
                    }
                    else
                    {
                        next = "C3Y1IF0";
                    }
                    StartCoroutine(ShowTalkText("这就是朝夕相处产生的感情吧~我预测到如果你演对手戏的时候暗示他，他会感受到你的气场。", next));
                }
                else if (currLine == "C3Y1IF0")
                {
                    StartCoroutine(ShowConverText("婆婆真厉害···猜到了我的职业，我会好好考虑的。", "END"));
                    // Coins are added as this closing line starts; the line passes "END", which
                    // the branch below turns into the exit.
                    gM.cM.AddCoins(1);
                }
                else if (currLine == "C3Y1IF1")
                {
                    StartCoroutine(ShowConverText("啊，您真是无所不知！感谢婆婆指点，我一定会依照预言行动的！", "END"));
                    gM.cM.AddCoins(2);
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
            else if (isTrue == "False")
            {
                //display answers
                if (currLine == null)
                {
                    currLine = "T3N1";
                }
                if (currLine == "T3N1")
                {
                    StartCoroutine(ShowTalkText("这就是朝夕相处产生的感情吧~我预测到你在下次给他化妆的时候就可以期待他表达心意。", "C3N1"));
                }
                else if (currLine == "C3N1")
                {
                    StartCoroutine(ShowConverText("化妆？我从来都不亲自化妆的呀？什么意思？", "T3N2"));
                }
                else if (currLine == "T3N2")
                {
                    string next;
                    // No earlier miss: isMissed is set and C3N2IF1 pays 1 coin. An earlier miss
                    // gives C3N2IF0 and no coins. Both lines pass "END".
                    if (!isMissed)
                    {
                        isMissed = true;
                        next = "C3N2IF1";
                    }
                    else
                    {
                        next = "C3N2IF0";
                    }
                    StartCoroutine(ShowTalkText("咳咳咳，我的意思是也许下回你可以试试帮他化妆。", next));
                }
                else if (currLine == "C3N2IF0")
                {
                    StartCoroutine(ShowConverText("我实在不知道您在胡说些什么，是不是你根本不会占卜，都是瞎猜的啊？？", "END"));
                }
                else if (currLine == "C3N2IF1")
                {
                    StartCoroutine(ShowConverText("这我看还是大可不必···不过知道了他的想法我就满意了", "END"));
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
    /// gM has to be found before gM.cha registers this customer with it. currLine "C00" and isBeign
    /// route the first frames to Begin once the walker is ready, and isTrue "Null" marks that no
    /// answer has been given.
    /// </summary>
    private void Start()
    {
        GenerateConverList();
        currLine = "C00";
        gM = FindObjectOfType<GameManager>();
        isTrue = "Null";
        isBeign = true;
        gM.cha = this;
    }

    /// <summary>
    /// Seeds converList with the same line Begin shows first.
    /// </summary>
    private void GenerateConverList()
    {
        converList.Add("婆婆，这里做占卜要预约嘛，我看到招牌就走进来了。");
    }


    /// <summary>
    /// Handles one stage per frame. A question stage runs only once, since it raises its response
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
            //if ask to stop / not in the middle of conversation and did not show chosen(initialization will set isShowChosen = false)
            if (!isPlaying && !isShowChosen)
            {
                // WaitToChoose starts only between lines and when the choice is not already shown.
                // Each reset in the Response methods clears isShowChosen so the choice can be
                // offered again.
                StartCoroutine(WaitToChoose());
            }
            if (gM.isChose && isTrue != "Null")
            {
                // FallHand runs on every frame a choice is pending, right before each Response1
                // call, including frames where that call does nothing because text is still
                // playing.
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
            if (!isPlaying && !isShowChosen)
            {
                StartCoroutine(WaitToChoose());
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
                // Only this stage relabels the buttons, on every idle frame; the first two stages
                // keep whatever labels are already set.
                gM.ChangeButtonText("化妆师", "演员");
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
