/*
 * A client with three questions and a timeout answer. While question 1 or question 3 waits for a
 * choice, Update counts time. After more than 5 s with no choice, it sets isWaitLongEnough, and
 * the response then runs its own branch as a third answer. Phases move through the flags isBeign,
 * isQues1–3 and isRes1–3. Each step starts the line keyed by currLine and leaves the next key when
 * typing ends. The client clears gM.isChose at most phase changes so the timer can run again.
 * isMissed decides whether questions 2 and 3 end the visit early, and it sets the reward, which is
 * up to 4 coins on the waiting path with no miss.
 */
using UnityEngine;
using UnityEngine.UI;

public class Influencer : Character
{
    /// <summary>
    /// Set by Update once 5 s pass with no choice during question 1 or question 3. Response1 clears
    /// it after treating the wait as an answer.
    /// </summary>
    public bool isWaitLongEnough;
    /// <summary>
    /// Seconds spent waiting for a choice, summed with Time.smoothDeltaTime. It resets to 0 once a
    /// choice is made or outside questions 1 and 3.
    /// </summary>
    public float time;
    /// <summary>
    /// Each call made while idle plays the next of C00, C01 and C02. The call after C02's null key
    /// ends the opening and sets isQues1.
    /// </summary>
    public void Begin()
    {
        if (!isPlaying)
        {
            if (currLine == "C00")
            {
                StartCoroutine(ShowConverText("您就是大家说的神仙奶奶吧，这里可以拍摄么？我想录一个vlog。", "C01"));
            }
            else if (currLine == "C01")
            {
                StartCoroutine(ShowConverText("可以啊？那我先录一个开场白啊~", "C02"));
            }
            else if (currLine == "C02")
            {
                StartCoroutine(ShowConverText("哈喽观众老爷们，我今天来到了传说中百测百灵的占卜小屋打卡，那么到底灵不灵？我来替大家体验一下~", null));
            }
            else if (!isPlaying)
            {
                isQues1 = true;
                isBeign = false;
            }
        }
    }
    public void Question1()
    {
        StartCoroutine(ShowTalkText("这个年轻人又是什么性别？？", null));
        isRes1 = true;
    }
    /// <summary>
    /// Called every frame once a choice or the timeout arrives; it returns at once while a line is
    /// typing.
    /// </summary>
    public void Response1()
    {
        if (!isPlaying)
        {
            // isTrue is checked before the timeout, so a click that wrote "True" or "False" wins
            // even if isWaitLongEnough is also set.
            if (isTrue == "True")//实话
            {
                // Any "True" answer to question 1 counts as a miss.
                isMissed = true;
                if (currLine == null)
                {
                    currLine = "T1Y1";
                }
                if (currLine == "T1Y1")
                {
                    StartCoroutine(ShowTalkText("我昨夜梦到一个美丽的男仙降临，预言果然应验了。", "C1Y1"));
                }
                else if (currLine == "C1Y1")
                {
                    StartCoroutine(ShowConverText("是这样么哈哈哈哈，观众朋友们，我被婆婆识破了真身啦，那您一定也梦到了我今天想占卜什么吧？", "STOP"));
                }
                // Runs once C1Y1 has finished and left "STOP", which no branch above matches. On
                // the calls that start a line, StartCoroutine sets isPlaying before returning, so
                // this block is skipped.
                if (!isPlaying)
                {
                    isRes1 = false;
                    // Clearing isChose lets Update's wait timer count again at the next timed
                    // question.
                    gM.isChose = false;
                    isTrue = "Null";
                    isQues2 = true;
                    isShowChosen = false;
                    currLine = null;
                }
            }
            else if (isTrue == "False")//谎话
            {
                // The "False" answer records no miss.
                if (currLine == null)
                {
                    currLine = "T1N1";
                }
                if (currLine == "T1N1")
                {
                    StartCoroutine(ShowTalkText("我昨夜梦到一个美丽的女仙降临，预言果然应验了。", "C1N1"));
                }
                else if (currLine == "C1N1")
                {
                    // C1N1 hands over "T1N2", which no branch here matches, so the reset below
                    // runs after this line ends.
                    StartCoroutine(ShowConverText("哈哈哈观众们，这套汉服性价比果然很高，女装大佬都变成神仙了，奶奶您有没有梦到我想占卜什么呢？", "T1N2"));
                }
                if (!isPlaying)
                {
                    gM.isChose = false;
                    isRes1 = false;
                    isTrue = "Null";
                    isQues2 = true;
                    isShowChosen = false;
                    currLine = null;
                }
            }
            else if (isWaitLongEnough)
            {
            // Taken only while isTrue is still "Null", that is, when the timer ran out with no
            // click.
            if (currLine == null)
            {
                currLine = "T1W1";
            }
            if (currLine == "T1W1")
            {
                    StartCoroutine(ShowTalkText("我昨夜梦到了一个美丽的仙子，TA飘渺空灵，不是这个世界的任何凡人男女，预言果然应验了。", "C1W1"));
                }
            else if (currLine == "C1W1")
            {
                    // Like C1N1, this leaves "T1N2", so question 1 ends with no miss recorded.
                    StartCoroutine(ShowConverText("哇！观众朋友们，这里的奶奶可能真的有看穿表象的法力诶，我可得好好期待一下了，奶奶您还梦到了什么？", "T1N2"));
                }
            if (!isPlaying)
            {
                    // Cleared so the question 1 timeout does not carry into Update's response
                    // check for question 3.
                    isWaitLongEnough = false;
                    gM.isChose = false;
                    isRes1 = false;
                    isTrue = "Null";
                    isQues2 = true;
                    isShowChosen = false;
                    currLine = null;
                }
            }
    }
    }
    /// <summary>
    /// Question 2 has no timeout, because Update's timer runs only during isRes1 or isRes3.
    /// </summary>
    public void Question2()
    {
        StartCoroutine(ShowTalkText("这个年轻人想要占卜什么？", null));
        isRes2 = true;
    }
    public void Response2()
    {
        if (!isPlaying)
        {
            if (isTrue == "True")
            {
                if (currLine == null)
                {
                    currLine = "T2Y1";
                }
                if (currLine == "T2Y1")
                {
                    StartCoroutine(ShowTalkText("梦中的仙灵在水中拾起了许多金玉，我想你的事业也将会如预示的一样能够顺利的发展···", "C2Y1"));
                }
                else if (currLine == "C2Y1")
                {
                    StartCoroutine(ShowConverText("哈哈哈，我没打算占卜事业啊？有这么多爱我的粉丝，怎么会不顺利呢，对吧朋友们？", "T2Y2"));
                }
                else if (currLine == "T2Y2")
                {
                    string next;
                    // If a miss was already recorded, this is the second one and the visit ends at
                    // C2Y2IF0 with no coins. Otherwise the miss is recorded and C2Y2IF1 moves on
                    // to question 3.
                    if (isMissed)
                    {
                        next = "C2Y2IF0";
                    }
                    else
                    {
                        isMissed = true;
                        next = "C2Y2IF1";
                    }
                    StartCoroutine(ShowTalkText("咳咳咳，也许是我的解读走错了方向。", next));
                }
                else if (currLine == "C2Y2IF0")
                {
                    StartCoroutine(ShowConverText("朋友们，可以拔草了，看来所谓占卜师也就是会说一些漂亮话而已，我们走吧。", "END"));
                }
                else if (currLine == "C2Y2IF1")
                {
                    StartCoroutine(ShowConverText("是吧？我其实想算一算感情的问题呢，什么时候会遭遇桃花，哈哈哈哈。", "STOP"));
                }
                // END leaves after an early ending; STOP moves on to question 3.
                if (!isPlaying)
                {
                    if (currLine == "END")
                    {
                        // Exits, hides the box, clears the talk text, then asks GameManager for
                        // the next client. Setting isRes2 to false keeps Response2 from repeating
                        // this.
                        moveCha.ExitTheHouse();
                        gM.isChose = false;
                        isRes2 = false;
                        converBoxGO.SetActive(false);
                        gM.talkBox.text = "";
                        gM.ArrangeNewClient();
                    }
                    else if (currLine == "STOP")
                    {
                        isRes2 = false;
                        gM.isChose = false;
                        isTrue = "Null";
                        isQues3 = true;
                        isShowChosen = false;
                        currLine = null;
                    }
                }
            }
            else if (isTrue == "False")
            {
                if (currLine == null)
                {
                    currLine = "T2N1";
                }
                if (currLine == "T2N1")
                {
                    StartCoroutine(ShowTalkText("梦中的仙灵在捡拾满地的落花，我没理解错的话，你是不是有感情上的烦恼呢？", "C2N1"));
                }
                else if (currLine == "C2N1")
                {
                    // The "False" answer records no miss and goes straight to question 3.
                    StartCoroutine(ShowConverText("哇，这都能预测到？朋友们，我真的要信了。那我什么时候会碰到桃花？", "STOP"));
                }
                if (!isPlaying)
                {
                    isRes2 = false;
                    gM.isChose = false;
                    isTrue = "Null";
                    isQues3 = true;
                    isShowChosen = false;
                    currLine = null;
                }
            }
        }
    }
    public void Question3()
    {
        StartCoroutine(ShowTalkText("这个年轻人未来的心动对象会是？", null));
        isRes3 = true;
    }
    /// <summary>
    /// In this client, coins are paid only in Response3, and each of its branches leads to END.
    /// </summary>
    public void Response3()
    {
        if (!isPlaying)
        {
            if (isTrue == "True")
            {
                if (currLine == null)
                {
                    currLine = "T3Y1";
                }
                if (currLine == "T3Y1")
                {
                    StartCoroutine(ShowTalkText("仙灵手中的花变成了飞鸟，这预示了你马上将会遇到命中注定的那个少年···", "C3Y1"));
                }
                else if (currLine == "C3Y1")
                {
                    StartCoroutine(ShowConverText("蛤？不了吧不了吧，我拒绝哈哈哈，麻烦死了。", "T3Y2"));
                }
                else if (currLine == "T3Y2")
                {
                    string next;
                    // No miss is recorded in this branch. With no earlier miss, the visit ends
                    // through C3Y2IF1 and pays 1 coin.
                    if (isMissed)
                    {
                        next = "C3Y2IF0";
                    }
                    else
                    {
                        next = "C3Y2IF1";
                    }
                    StartCoroutine(ShowTalkText("咳咳咳，该到来的命运无法逃避···", next));
                }
                else if (currLine == "C3Y2IF0")
                {
                    StartCoroutine(ShowConverText("奶奶您的想法也太落后了，人这一生又不是非要谈婚论嫁，我就打算永远保持单身！朋友们，拔草了拔草了！", "END"));
                }
                else if (currLine == "C3Y2IF1")
                {
                    StartCoroutine(ShowConverText("好吧···反正肯定又是新的烂桃花，谢谢奶奶指点。", "END"));
                    // A forgiven first miss pays 1 coin.
                    gM.cM.AddCoins(1);

                }
                if (!isPlaying)
                {
                    if (currLine == "END")
                    {
                        moveCha.ExitTheHouse();
                        gM.isChose = false;
                        isRes3 = false;
                        converBoxGO.SetActive(false);
                        gM.talkBox.text = "";
                        gM.ArrangeNewClient();
                    }
                    else if (currLine == "STOP")
                    {
                        gM.isChose = false;
                        isRes3 = false;
                        isTrue = "Null";
                        isShowChosen = false;
                        currLine = null;
                    }
                }
            }
            else if (isTrue == "False")
            {
                if (currLine == null)
                {
                    currLine = "T3N1";
                }
                if (currLine == "T3N1")
                {
                    StartCoroutine(ShowTalkText("仙灵手中的花变成了游鱼，这预示了你马上将会遇到命中注定的那个少女···", "C3N1"));
                }
                else if (currLine == "C3N1")
                {
                    StartCoroutine(ShowConverText("蛤？不了吧不了吧，我拒绝哈哈哈，麻烦死了。", "T3N2"));
                }
                else if (currLine == "T3N2")
                {
                    string next;
                    // With an earlier miss, the visit ends with no coins through C3N2IF0.
                    // Otherwise the miss is recorded and C3N2IF1 pays 1 coin.
                    if (isMissed)
                    {
                        next = "C3N2IF0";
                    }
                    else
                    {
                        isMissed = true;
                        next = "C3N2IF1";
                    }
                    StartCoroutine(ShowTalkText("咳咳咳，该到来的命运无法逃避···", next));
                }
                else if (currLine == "C3N2IF0")
                {
                    StartCoroutine(ShowConverText("奶奶您的想法也太落后了，人这一生又不是非要谈婚论嫁，我就打算永远保持单身！朋友们，拔草了拔草了！", "END"));
                }
                else if (currLine == "C3N2IF1")
                {
                    StartCoroutine(ShowConverText("好吧···反正肯定又是新的烂桃花，谢谢奶奶指点。", "END"));
                    gM.cM.AddCoins(1);
                }
                if (!isPlaying)
                {                                
                    if (currLine == "END")
                    {
                        moveCha.ExitTheHouse();
                        isRes3 = false;
                        gM.isChose = false;
                        converBoxGO.SetActive(false);
                        gM.talkBox.text = "";
                        gM.ArrangeNewClient();
                    }
                    else if (currLine == "STOP")
                    {
                        gM.isChose = false;
                        isRes3 = false;
                        isTrue = "Null";
                        isShowChosen = false;
                        currLine = null;
                    }
                }
            }
            else if (isWaitLongEnough)
            {
                // Taken when question 3's timer ran out with no click.
                if (currLine == null)
                {
                    currLine = "T3W1";
                }
                if (currLine == "T3W1")
                {
                    string next;
                    // Trace: waiting on question 1, answering "False" on question 2 and waiting
                    // here leaves isMissed false and pays 4 coins (200 gold). An earlier miss pays
                    // 3 coins instead.
                    if (isMissed)
                    {
                        next = "C3W1IF0";
                    }
                    else
                    {
                        isMissed = true;
                        next = "C3W1IF1";
                    }
                    StartCoroutine(ShowTalkText("仙灵手中的花化作了灰尘，年轻人，恐怕你未来的感情道路不会一片光明呢···", next));
                }
                else if (currLine == "C3W1IF0")
                {
                    StartCoroutine(ShowConverText("咦？那太好了，最好什么发展都不要有！麻烦死了~朋友们，这位奶奶预言挺准的诶！推荐你们来", "END"));
                    // Added as the line starts, like every coin reward in this client.
                    gM.cM.AddCoins(3);
                }
                else if (currLine == "C3W1IF1")
                {
                    StartCoroutine(ShowConverText("哇！奶奶真的是神仙，什么都被看透了！真的跟计划的一样！我确实已经打算一直单身一直爽了。朋友们，都来这家店打卡！真的是百测百灵！", "END"));
                    gM.cM.AddCoins(4);
                }
                if (!isPlaying)
                {
                    if (currLine == "END")
                    {
                        moveCha.ExitTheHouse();
                        isRes3 = false;
                        converBoxGO.SetActive(false);
                        gM.talkBox.text = "";
                        gM.ArrangeNewClient();
                    }
                    else if (currLine == "STOP")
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
    /// This client does not set gM.cha itself. Clicks reach it only once GameManager makes it cha,
    /// which ArrangeNewClient does from chaList.
    /// </summary>
    public void Start()
    {
        currLine = "C00";
        gM = FindObjectOfType<GameManager>();
        isTrue = "Null";
        isBeign = true;
    }

    public void Update()
    {
        // The timer runs first each frame, so an isWaitLongEnough set here is seen by the phase
        // checks below in the same frame.
        if (isRes1 || isRes3)
        {
            // The count starts as soon as isRes1 or isRes3 is set, while the question is still
            // typing: a 13-character question uses 1.3 s of the 5.
            if (!gM.isChose && time < 5)
            {
                time += Time.smoothDeltaTime;
            }
            else if (!gM.isChose && time > 5)
            {
                // Once set, it stays true until Response1 clears it; on question 3 the visit ends
                // instead.
                isWaitLongEnough = true;
            }
            else
            {
                // Reached once a choice is made. A time of exactly 5 with no choice also falls
                // here and resets to 0.
                time = 0;
            }
        }
        else 
        {
            // Reset outside the timed questions, so each timed question starts counting from 0.
            time = 0;
        }

        // Only the first true flag in this chain is handled in a frame, so the order of the
        // branches sets the phase order.
        if (isBeign && moveCha.isReadyToTalk)
        {
            converBoxGO.SetActive(true);
            Begin();
        }
        else if (isQues1)
        {
            Question1();
            isQues1 = false;
        }
        else if (isRes1)
        {
            if (!isPlaying)
            {
                // Question 3 uses the same labels; the timeout acts as a third option beside the
                // two hands.
                gM.ChangeButtonText("女？", "男？");
                if (!isShowChosen)
                {
                    StartCoroutine(WaitToChoose());
                }
            }
            // Either a click with a written answer or the timeout starts the response. FallHand
            // runs every frame in both cases.
            if ((gM.isChose && isTrue != "Null") || isWaitLongEnough)
            {
                gM.chooseButton.GetComponent<ChooseHand>().FallHand();
                Response1();
            }
        }
        else if (isQues2)
        {
            Question2();
            isQues2 = false;
        }
        else if (isRes2)
        {
            if (!isPlaying)
            {
                gM.ChangeButtonText("感情", "事业");
                if (!isShowChosen)
                {
                    StartCoroutine(WaitToChoose());
                }
            }
            // No timeout here, which matches the timer condition above.
            if (gM.isChose && isTrue != "Null")
            {
                gM.chooseButton.GetComponent<ChooseHand>().FallHand();
                Response2();
            }
        }
        else if (isQues3)
        {
            // Called once, because isQues3 is cleared right after. Setting isRes3 starts the wait
            // timer again.
            Question3();
            isQues3 = false;
        }
        else if (isRes3)
        {
            if (!isPlaying)
            {
                gM.ChangeButtonText("女？", "男？");
                if (!isShowChosen)
                {
                    StartCoroutine(WaitToChoose());
                }
            }
            if ((gM.isChose && isTrue != "Null")||isWaitLongEnough)
            {
                gM.chooseButton.GetComponent<ChooseHand>().FallHand();
                Response3();
            }
        }
    }
}
