/*
 * Moves the panel that holds the two answer hands. RiseHand lifts it, with speed growing over
 * elapsed time, until y passes 0. FallHand drops it until y is below -50, then returns both hands
 * to their start positions.
 */
using UnityEngine;

public class ChooseHand : MonoBehaviour
{
    public bool isRise;
    public bool isFall;
    public Vector2 initialPos;
    public float time;
    public float fallSpeed;
    public float riseSpeed;
    public LeftHand noHand;
    public LeftHand yesHand;
    public bool isReadyToChoose;

    public void PrepareHand() 
    { 
        noHand.PrepareHand();
        yesHand.PrepareHand();
    }
    public void RiseHand() 
    {
        time = 0;
        isRise = true;
        noHand.isChosen = false;
        yesHand.isChosen = false;
    }
    /// <summary>
    /// The clients call this every frame while they answer, so the timer restarts only when a fall
    /// begins.
    /// </summary>
    public void FallHand() 
    { 
        if (!isFall)
        {
            time = 0;
        }
        isRise = false;
        isReadyToChoose = false;
        isFall = true;
    }
    void Update()
    {
        if (isRise) 
        {
            time += Time.deltaTime;
            // Speed is time × riseSpeed, so the motion accelerates: with riseSpeed 10, after 0.5 s
            // the panel moves 5 units per second.
            transform.position += Vector3.up * time * riseSpeed * Time.deltaTime;
            if (transform.position.y > 0)
            {
                isReadyToChoose = true;
                isRise = false;
            }
        }
        if (isFall) 
        {
            if (transform.position.y < -50)
            {
                isFall = false;
                // Puts each hand back at the position it recorded in its own Start.
                PrepareHand();
            }
            else 
            {
                time += Time.deltaTime; 
                transform.position += Vector3.down * time * fallSpeed * Time.deltaTime;
            }

        }
    }
}
