/*
 * A client that runs a scripted visit as a chain of phases, each held in a flag: an opening
 * (isBeign), question 1 and its answer (isQues1, isRes1), then question 2 and its answer (isQues2,
 * isRes2). Update handles at most one phase per frame and calls that phase's step method again
 * every frame. A step starts the line keyed by currLine, and when the line finishes typing
 * currLine holds the next key. When a step finds no matching key, it ends its phase and sets the
 * next phase's flag. Answers arrive through GameManager, which writes isTrue when a hand is
 * clicked. Misses recorded in isMissed decide whether question 2 ends the visit and how many coins
 * it pays.
 */
using UnityEngine;
using UnityEngine.UI;

public class Coder : Character
{
    public void Begin()
    {
        if (!isPlaying)
        {
            // Begin is called every frame, but it starts nothing while isPlaying is true, so C00,
            // C01 and C02 play one after another.
            if (currLine == "C00") 
            {
                StartCoroutine(ShowConverText("婆婆，你这儿算命准嘛？我这前途堪忧啊。", "C01"));
            }
            else if (currLine == "C01") 
            {
                StartCoroutine(ShowConverText("我们公司动不动就把35岁的员工回馈给社会了。别到时候也给我送走了！", "C02"));
                // Lines after the first are added to converList so the conversation-box click can
                // replay them.
                converList.Add("我们公司动不动就把35岁的员工回馈给社会了。别到时候也给我送走了！");
            }
            else if (currLine == "C02")
            {
                StartCoroutine(ShowConverText("唉，前些年天天996，差点进icu，你说我这何苦呢。你可得好好帮我算算！", null));
                converList.Add("唉，前些年天天996，差点进icu，你说我这何苦呢。你可得好好帮我算算！");
            }
            else if (!isPlaying) 
            {
                // Reached once C02 finishes with a null next key, because no branch above matches
                // null.
                isQues1 = true;
                isBeign = false;
            }
        }
    }
    public void Response2() 
    {
        if (!isPlaying)
        {
            if (isTrue == "True")//实话
            {
                // A null currLine marks the first call after the choice and selects the branch's
                // opening key.
                if (currLine == null) 
                {
                    currLine = "T2Y1";
                }
                if (currLine == "T2Y1") 
                {
                    StartCoroutine(ShowTalkText("你看你这年龄就摆在那儿，卷不过那些年轻人也很正常。", "C2Y1"));
                }
                else if (currLine == "C2Y1")
                {
                    StartCoroutine(ShowConverText("老太婆你是算命的嘛？连我30的年纪都算不出来？", "T2Y2"));
                }
                else if (currLine == "T2Y2")
                {
                    string next;
                    // The first miss is forgiven, and C2Y2IF1 continues to T3F1. A second miss
                    // goes to C2Y2IF0 and ends the visit with no coins.
                    if (isMissed)
                    {
                        next = "C2Y2IF0";
                    }
                    else 
                    {
                        isMissed = true;
                        next = "C2Y2IF1";
                    }
                    StartCoroutine(ShowTalkText("哎呦，不好意思。多掐了三分，失误失误。", next));
                }
                else if (currLine == "C2Y2IF0") 
                {
                    StartCoroutine(ShowConverText("行了，我看你就是个江湖骗子，在这儿装神弄鬼。真是浪费时间。", "END"));
                }
                else if (currLine == "C2Y2IF1")
                {
                    StartCoroutine(ShowConverText("算了，婆婆。您再仔细给我瞧瞧，给我指条明路。", "T3F1"));
                    converList.Add("算了，婆婆。您再仔细给我瞧瞧，给我指条明路。");
                }
            }
            else if (isTrue == "False")//谎话
            {
                if (currLine == null)
                {
                    currLine = "T2N1";
                }
                if (currLine == "T2N1")
                {
                    StartCoroutine(ShowTalkText("年轻人，这是哪儿的话。你刚过而立之年，当有一番事业。", "C2N1"));
                }
                else if (currLine == "C2N1")
                {
                    StartCoroutine(ShowConverText("可以啊，婆婆。这么快就算出我年纪了。", "T2N2"));
                }
                else if (currLine == "T2N2")
                {
                    StartCoroutine(ShowTalkText("哪里哪里。", "C2N2"));
                }
                else if (currLine == "C2N2")
                {
                    StartCoroutine(ShowConverText("啥都不说了，神婆！我这未来的幸福全靠您老人家给我指条明路了！", "T3F1"));
                    converList.Add("啥都不说了，神婆！我这未来的幸福全靠您老人家给我指条明路了！");
                }
               
            }


            // This tail is shared by both answers. Once the first chain hands over T3F1, that
            // chain matches nothing on the next call, and control falls through to here.
            if (currLine == "T3F1")
            {
                StartCoroutine(ShowTalkText("天下熙熙，皆为利来；天下攘攘，皆为利往。", "T3F2"));
            }
            else if (currLine == "T3F2")
            {
                string next; 
                // Trace: two "False" answers leave isMissed false and pay 2 coins through C3F1;
                // exactly one "True" answer pays 1 coin through C3F2.
                if (isMissed)
                {
                    next = "C3F2";
                }
                else 
                {
                    next = "C3F1";
                }
                StartCoroutine(ShowTalkText("你今年必有血光之灾。破财免灾，来年便能柳暗花明，财运亨通，迎来一片光明坦途。", next));
            }
            else if (currLine == "C3F1")
            {
                StartCoroutine(ShowConverText("婆婆您真是神了，幸亏来找了你，多谢多谢！", "END"));
                // Coins are added when the closing line starts, not when it ends.
                gM.cM.AddCoins(2);
            }
            else if (currLine == "C3F2")
            {
                StartCoroutine(ShowConverText("唉，就当是借你吉言，我也没带多少现金。都给你吧。", "END"));
                gM.cM.AddCoins(1);

            }



            // StartCoroutine runs the typing loop up to its first yield, and that loop sets
            // isPlaying. This block therefore runs only on a call that started no line, that is,
            // when currLine is a key no branch matches, such as END.
            if (!isPlaying) 
            {
                if (currLine == "END")
                {
                    moveCha.ExitTheHouse();
                    // Clearing isRes2 stops Update from calling Response2 again, so
                    // ArrangeNewClient runs once per visit.
                    isRes2 = false;
                    converBoxGO.SetActive(false);
                    gM.talkBox.text = "";
                    gM.ArrangeNewClient();
                }
                else if (currLine == "STOP") 
                { 
                    isRes2 = false;
                    isTrue = "Null";
                    isShowChosen = false;
                    currLine = null;
                }
            }
        }
    }
    public void Response1()
    {
        if (!isPlaying)
        {
            if (isTrue == "True")//实话
            {
                // Set on every call in this branch, so any "True" answer to question 1 counts as a
                // miss.
                isMissed = true;
                if (currLine == null) 
                {
                    currLine = "T1Y1";
                }
                if (currLine == "T1Y1") 
                {
                    StartCoroutine(ShowTalkText("这年头互联网也卷阿，网逸的工作不好做吧。","C1Y1"));
                }
                else if (currLine == "C1Y1") 
                {
                    StartCoroutine(ShowConverText("呵，老太。你到底会不会算？我是对面阿李的，这都算不到嘛？", "T1Y2"));
                }
                else if (currLine == "T1Y2") 
                {
                    StartCoroutine(ShowTalkText("不好意思阿，这不网逸就在隔壁嘛，扰了风水，见怪见怪。", "C1Y2"));
                }
                else if (currLine == "C1Y2") 
                {
                    StartCoroutine(ShowConverText("算了，婆婆。您再仔细给我瞧瞧，给我指条明路。", "STOP"));
                }
                // Runs only after C1Y2 has finished and left currLine at "STOP", which no branch
                // above matches.
                if (!isPlaying)
                {
                    isRes1 = false;
                    // Resetting isTrue to "Null" holds Update's answer check until a new click
                    // writes it again.
                    isTrue = "Null";
                    isQues2 = true;
                    isShowChosen = false;
                    currLine = null;
                }
            }
            else if (isTrue == "False")//谎话
            {
                if (currLine == null)
                {
                    currLine = "T1N1";
                }
                if (currLine == "T1N1")
                {
                    StartCoroutine(ShowTalkText("这年头互联网也卷阿，阿李的工作不好做吧。", "C1N1"));
                }
                else if (currLine == "C1N1")
                {
                    StartCoroutine(ShowConverText("呦，这都能给您算出来。行啊。", "T1N2"));
                }
                else if (currLine == "T1N2")
                {
                    StartCoroutine(ShowTalkText("哪儿的话，雕虫小技，不足挂齿。", "C1N2"));
                }
                else if (currLine == "C1N2")
                {
                    StartCoroutine(ShowConverText("那您可得帮我好好看看，我这前途可就靠您指点迷津了。", "STOP"));
                }
                if (!isPlaying)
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
    /// <summary>
    /// Called once per question, because Update clears isQues1 right after the call.
    /// </summary>
    public void Question1() 
    {
        StartCoroutine(ShowTalkText("他是阿李还是网逸的程序员？", null));
        isRes1 = true;
    }
    public void Question2()
    {
        StartCoroutine(ShowTalkText("他是否已经到了四十不惑的年纪？", null));
        isRes2 = true;
    }
    void GenerateConverList() 
    {
        converList.Add("我们公司动不动就把35岁的员工回馈给社会了。别到时候也给我送走了！");
        converList.Add("唉，前些年天天996，差点进icu，你说我这何苦呢。你可得好好帮我算算！");
    }
    void Start()
    {
        currLine = "C00";
        gM = FindObjectOfType<GameManager>();
        isTrue = "Null";
        isBeign = true;
        // Makes this client GameManager's current one, so clicks on the conversation box and on
        // the hands reach it.
        gM.cha = this;
    }

    void Update()
    {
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
            // The labels and the rising hand wait until the question text has finished typing.
            if (!isPlaying) 
            {
                gM.ChangeButtonText("阿李", "网逸");
                if (!isShowChosen) 
                {
                    StartCoroutine(WaitToChoose());
                }
            }
            // Both checks are needed: isTrue is reset to "Null" after each answer, and only a
            // fresh click writes it again.
            if (gM.isChose && isTrue != "Null")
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
