/*
 * Tracks the current client and the order of visits. Hand clicks write the answer into cha.isTrue
 * and set isChose. When a client leaves, ArrangeNewClient moves to the next entry of chaList and
 * updates the title. After 2 s it either shows that client or, once the list has run out, shows
 * the day's income and a back button.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class GameManager : MonoBehaviour
{
    public int score;
    public Character cha;
    public GameObject chooseButton;
    public GameObject BackButton;
    public Text talkBox;
    public bool isChose;
    public int gold;
    public Text noButtonText;
    public Text yeButtonText;
    public Text scoreText;
    public Text titleText;
    public int index;
    public List<Character> chaList;
    public List<string> titleList;
    public CoinManager cM;
    public bool isOver;

    void Start()
    {
        UpdateTitle();
    }

    public void OnClickConverBox() 
    {
        cha.OnClickConver();
    }
    public void OnClickRight() 
    {
        cha.isTrue = "True";
        isChose = true;
    }

    public void OnClickFalse()
    {
        cha.isTrue = "False";
        isChose = true;

    }

    public void ChangeButtonText(string noStr, string yeStr) 
    { 
        noButtonText.text = noStr;
        yeButtonText.text = yeStr;
    }

    public void ArrangeNewClient() 
    {
        
        index++;
        if (index < chaList.Count)
        {
            // cha stays on the last client once the list runs out.
            cha = chaList[index];
        }
        else 
        { 
            isOver = true;
        }
        // Runs even after index has passed the end of chaList, so titleList must also hold an
        // entry at that index.
        UpdateTitle();
        StartCoroutine(WaitForChaFade());
    }

    IEnumerator WaitForChaFade() 
    {
        yield return new WaitForSeconds(2f);
        if (isOver)
        {
            // Income is 50 per coin shown: for example, 5 coins give 250.
            talkBox.text = "似乎没有客人了。今天的收入为：" + (cM.index*50).ToString();
            BackButton.SetActive(true);
        }
        else 
        {
            cha.gameObject.SetActive(true);
        }
    }

    public void UpdateTitle() 
    {
        titleText.text = titleList[index];
    }

    /// <summary>
    /// scoreText shows gold, the money earned so far: 50 for each coin counted in cM.index.
    /// </summary>
    void Update()
    {
        gold = cM.index * 50;
        scoreText.text = gold.ToString();
    }

    public void OnClickBack() 
    { 
        SceneManager.LoadScene("startscene");
    }
}
