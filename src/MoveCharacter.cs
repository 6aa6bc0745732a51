/*
 * Moves a customer sprite leftward while fading it in, and later rightward while fading it out.
 * Start places it at initialPos and begins the entry. Arriving below x 1 sets isReadyToTalk, which
 * the customer scripts wait for. ExitTheHouse restarts time, and the object is deactivated once x
 * passes 32.
 */
using UnityEngine;

public class MoveCharacter : MonoBehaviour
{
    public Vector2 initialPos;
    public GameObject cha;
    public SpriteRenderer chaSpriteR;
    public bool isEnter;
    public bool isExit;
    public bool isReadyToTalk;
    public float time;
    public float moveSpeed;
    public float transitionSpeed;

    void Start()
    {
        cha.transform.position = initialPos;
        EnterTheHouse();
    }
    
    public void EnterTheHouse()
    {
        time = 0;
        isEnter = true;
    }
    public void ExitTheHouse()
    {
        time = 0;
        isExit = true;
    }

    void Update()
    {
        if (isEnter)
        {
            time += Time.smoothDeltaTime;
            float alpha = 0;
            if (alpha < 1)
            {
                // Alpha grows linearly: with transitionSpeed 0.5 it is 0.5 after 1 second and
                // reaches 1 after 2.
                alpha = (time * transitionSpeed);
                Color chaColor = new Color(255, 255, 255, alpha);
                chaSpriteR.color = chaColor;
            }
            
            // The speed is proportional to elapsed time, so the walk speeds up. At time 0.5 and
            // moveSpeed 2, it moves 1 unit a second.
            cha.transform.position += Vector3.left * time * moveSpeed * Time.smoothDeltaTime;

            if (cha.transform.position.x < 1f)
            {
                isEnter = false;
                alpha = 1;
                isReadyToTalk = true;
                Color chaColor = new Color(255, 255, 255, alpha);
                chaSpriteR.color = chaColor;
            }
        }
        else if (isExit)
        {
            time += Time.deltaTime;
            float alpha = 1;
            if (alpha > 0)
            {
                // With transitionSpeed 0.5, time 0 gives 1.1 and time 1 gives 1.1 − 1 × (0.5 +
                // 0.25) = 0.35; the time/4 term makes the fade speed up.
                alpha = 1.1f - (time * (1f - transitionSpeed + time / 4f));
                Color chaColor = new Color(255, 255, 255, alpha);
                chaSpriteR.color = chaColor;
            }
            
            cha.transform.position += Vector3.right * time * moveSpeed * Time.deltaTime;

            if (cha.transform.position.x > 32)
            {
                isExit = false;
                cha.SetActive(false);
            }
        }
    }
}
