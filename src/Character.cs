/*
 * Base for visiting clients: it types a line one character every 0.1 s into the client's own box
 * (converseBox) or into GameManager's talk box, and sets currLine to the next key only once typing
 * ends. Subclasses call these coroutines from step methods that their Update runs every frame.
 * Those steps start nothing while isPlaying is true, so each line waits for the one before it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Character : MonoBehaviour
{
    public GameManager gM;
    public Text converseBox;
    public MoveCharacter moveCha;
    public GameObject converBoxGO;
    public string isTrue;
    public List<string> converList;
    public int converIndex;

    public bool isBeign;
    public bool isRes1;
    public bool isRes2;
    public bool isRes3;
    public bool isQues1;
    public bool isQues2;
    public bool isQues3;
    public bool isMissed;
    public bool isShowChosen;
    public bool isPlaying;
    public string conS = "";
    public string talkS = "";
    public string currLine;

    /// <summary>
    /// Replays the next stored line from converList and wraps the index to 0 after the last entry;
    /// an empty list throws on converList[0]. It passes a null next key, so currLine is null when
    /// the replay ends.
    /// </summary>
    public void OnClickConver()
    { 
        if (!isPlaying)
        {
            StartCoroutine(ShowConverText(converList[converIndex], null));
            converIndex++;
            if (converIndex > converList.Count - 1) 
            { 
                converIndex = 0;
            }
        }
    }
    public IEnumerator ShowConverText(string str, string nextLine) 
    {
        int strLength = str.Length;
        for(int i = 0; i < strLength; i++) 
        {
            // Set before the first yield, so isPlaying is already true when StartCoroutine returns
            // to the caller.
            isPlaying = true;
            yield return new WaitForSeconds(0.1f);
            conS += str[i];
            converseBox.text = conS;
        }
        isPlaying = false;
        if (nextLine != null)
        {
            currLine = nextLine;
        }
        else { 
            currLine = null;
        }
        conS = "";
    }
    public IEnumerator ShowTalkText(string str, string nextLine)
    {
        int strLength = str.Length;
        for (int i = 0; i < strLength; i++)
        {
            isPlaying = true;
            yield return new WaitForSeconds(0.1f);
            talkS += str[i];
            gM.talkBox.text = talkS;
        }
        isPlaying = false;
        if (nextLine != null)
        {
            currLine = nextLine;
        }
        else
        {
            currLine = null;
        }
        talkS = "";
    }
    /// <summary>
    /// isShowChosen stays true until a subclass clears it after an answer, so Update raises the
    /// hands only once per question.
    /// </summary>
    public IEnumerator WaitToChoose() 
    {
        isShowChosen = true;
        gM.chooseButton.GetComponent<ChooseHand>().RiseHand();
        yield return new WaitForSeconds(1f);
    }
}
