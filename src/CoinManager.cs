/*
 * Shows reward coins. Each AddCoins call activates the next coins in coinList, and index counts
 * the coins shown so far; a call past the end of the list throws.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class CoinManager : MonoBehaviour
{
   public List<GameObject> coinList;
   public int index;

    public void AddCoins(int times) 
    {
        for (int i = times; i > 0; i--)
        {
            coinList[index].SetActive(true);
            index++;
        }
    }
}
