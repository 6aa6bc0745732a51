/*
 * Runs a two-question customer visit with the same flag-driven stages as the other Character
 * scripts, one step per idle call keyed by currLine. Begin plays two opening lines. Question one
 * asks about being single, question two about the former partner, and every path of Response2 ends
 * the visit. isMissed records a wrong answer. On question two, a correct answer pays 2 coins
 * without an earlier miss and 1 with one; a wrong answer pays 1 on a first miss and none on a
 * second.
 */
using UnityEngine;

public class Soldier : Character
{
    //------------------------------------------------------
    // FOR PLAYER
    //------------------------------------------------------
    public void Begin()
    {
        // "C00" passes "C01" and "C01" passes "STOP". Once idle on any other key, the else branch
        // queues question one.
        if (!isPlaying && currLine == "C00")
        {
            StartCoroutine(ShowConverText("哈喽？这家店只做占卜么？", "C01"));
        } 
        else if (!isPlaying && currLine == "C01")
        {
            StartCoroutine(ShowConverText("窗口摆的粉水晶项链成色很纯净诶，可以出售么？", "STOP"));
        }
        else if (!isPlaying)
        {
            isQues1 = true;
            isBeign = false;
        }
    }
    public void Question1()
    {
        StartCoroutine(ShowTalkText("这个年轻人是单身么？", null));
        isRes1 = true;
    }
    /// <summary>
    /// "True" leaves isMissed alone; "False" sets it on every call. Both paths end on "STOP", and
    /// the reset branch then queues question two.
    /// </summary>
    public void Response1()
    {
        if (!isPlaying)
        {
            if (isTrue == "True")
            {
                //display answers
                if (currLine == null)
                {
                    currLine = "T1Y1";
                }
                // Steps: T1Y1 → C1Y1 → T1Y2 → C1Y2 → STOP.
                if (currLine == "T1Y1")
                {
                    StartCoroutine(ShowTalkText("粉水晶能给携带者带来桃花呢，正是你现在需要的。", "C1Y1"));
                }
                else if (currLine == "C1Y1")
                {
                    StartCoroutine(ShowConverText("还有这种效果哇，那会不会吸引到我的前任呢哈哈哈", "T1Y2"));
                }
                else if (currLine == "T1Y2")
                {
                    StartCoroutine(ShowTalkText("只要你们距离很近，对方就会感受到粉晶的磁场···", "C1Y2"));
                }
                else if (currLine == "C1Y2")
                {
                    StartCoroutine(ShowConverText("我们还在一个共同爱好社团里呢，每周都会聚会的。", "STOP"));
                }

                //return to false;
                else if (!isPlaying)
                {
                    // Clearing isRes1 and resetting isTrue stop further Response1 calls. isQues2
                    // queues question two, and clearing isShowChosen lets WaitToChoose run again.
                    isRes1 = false;
                    isTrue = "Null";
                    isQues2 = true;
                    isShowChosen = false;
                    currLine = null;
                }
            }
            else if (isTrue == "False")
            {
                // Answering "False" to the single question always counts as a miss.
                isMissed = true;
                //display answers
                if (currLine == null)
                {
                    currLine = "T1N1";
                }
                if (currLine == "T1N1")
                {
                    StartCoroutine(ShowTalkText("粉水晶象征幸福的爱，送给你的伴侣非常合适。", "C1N1"));
                }
                else if (currLine == "C1N1")
                {
                    StartCoroutine(ShowConverText("哈哈哈哪来的伴侣，我想自己佩戴的啦，我跟上一任都分手好久了···", "T1N2"));
                }
                else if (currLine == "T1N2")
                {
                    StartCoroutine(ShowTalkText("咳咳咳，粉晶也可以吸引爱慕者，带来新的感情。", "C1N2"));
                }
                else if (currLine == "C1N2")
                {
                    StartCoroutine(ShowConverText("是吗？我跟前任还在一个共同爱好社团里呢，带粉水晶会吸引到TA么？", "STOP"));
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
        StartCoroutine(ShowTalkText("这个年轻人的前任是男生么？", null));
        isRes2 = true;
    }
    /// <summary>
    /// No stage follows this one, so no path raises a further question flag; both answers close the
    /// visit with "END".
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
                    // A null currLine seeds the first key, which the if below plays in the same
                    // call.
                    currLine = "T2Y1";
                }
                if (currLine == "T2Y1")
                {
                    StartCoroutine(ShowTalkText("粉晶的磁场非常柔和，所以对喜欢坦克的男生有更强的吸引呢，你的前任肯定也会感受到这份心意···", "C2Y1"));
                }
                else if (currLine == "C2Y1")
                {
                    StartCoroutine(ShowConverText("蛤？我是直男诶，您误会了。", "T2Y2"));
                }
                else if (currLine == "T2Y2")
                {
                    string next;
                    // Worked cases: if question one was answered "True", isMissed is false, so it
                    // is set and C2Y2IF1 pays 1 coin. If question one was answered "False",
                    // isMissed is already set and C2Y2IF0 pays nothing.
                    if (!isMissed)
                    {
                        isMissed = true;
                        next = "C2Y2IF1";
                    }
                    else
                    {
                        next = "C2Y2IF0";
                    }
                    StartCoroutine(ShowTalkText("不好意思，是我的口误···我想说的是女生。。", next));
                }
                else if (currLine == "C2Y2IF0")
                {
                    StartCoroutine(ShowConverText("···既然对女生没什么效果，那我还是再考虑考虑吧。", "END"));
                }
                else if (currLine == "C2Y2IF1")
                {
                    StartCoroutine(ShowConverText("好吧，毕竟她也很喜欢坦克，我还是想试试效果。", "END"));
                    gM.cM.AddCoins(1);
                }
                //return to false;
                else if (!isPlaying)
                {
                    if (currLine == "END")
                    {
                        // "END" sends the walker out, stops Response2 calls, clears the box and
                        // talk text, and asks the game manager for the next customer.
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
                    currLine = "T2N1";
                }
                if (currLine == "T2N1")
                {
                    string next;
                    // Only reads isMissed: no earlier miss gives C2N1IF1 and 2 coins, an earlier
                    // miss gives C2N1IF0 and 1 coin. The talk line goes straight to the customer's
                    // closing reply.
                    if (!isMissed)
                    {
                        next = "C2N1IF1";
                    }
                    else
                    {
                        next = "C2N1IF0";
                    }
                    StartCoroutine(ShowTalkText("粉晶的磁场非常活跃，所以对于喜欢坦克的女生有更强的吸引呢，你的前任肯定也会感受到这份心意···", next));
                }
                else if (currLine == "C2N1IF0")
                {
                    StartCoroutine(ShowConverText("哦？您是怎么猜到她喜欢坦克的？好，那我就试试这个方法吧。", "END"));
                    // Coins are added as the closing line starts; that line passes "END" to the
                    // teardown below.
                    gM.cM.AddCoins(1);
                }
                else if (currLine == "C2N1IF1")
                {
                    StartCoroutine(ShowConverText("啊？这些您都算计到了？太神了，那我一定要每天带着这个项链了，肯定会有效的。", "END"));
                    gM.cM.AddCoins(2);
                }
                //return to false;
                else if (!isPlaying)
                {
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
    /// Handles one stage per frame; unlike the three-question customers, it checks no
    /// third-question flags.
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
            if (!isPlaying)
            {
                // Both stages set the same pair of labels on every idle frame, then start
                // WaitToChoose if the choice is not shown yet.
                gM.ChangeButtonText("否", "是");
                if (!isShowChosen)
                {
                    StartCoroutine(WaitToChoose());
                }
            }
            if (gM.isChose && isTrue != "Null")
            {
                // FallHand runs on each frame a choice is pending, just before the Response call.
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
    }
}
