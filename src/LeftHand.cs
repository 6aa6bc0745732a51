using UnityEngine;

/// <summary>
/// A single answer hand. It rises on mouse hover, and a click sends the answer to GameManager as
/// right or false, depending on isTrue, then falls.
/// </summary>
public class LeftHand : MonoBehaviour
{
    public bool isRise;
    public bool isFall;
    public Vector2 initialPos;
    public float time;
    public float speed;
    public bool isReadyToChoose;
    public bool isChosen;
    public GameManager gM;
    public bool isTrue;

    void Start()
    {
        gM = FindObjectOfType<GameManager>();
        // Records the resting position that PrepareHand restores after the hand pair drops.
        initialPos = transform.position;
    }
    public void PrepareHand()
    {
        transform.position = initialPos;
    }

    private void OnMouseOver()
    {
        if (!isChosen && !isFall) 
        {
            RiseHand();
        }
        // The click is checked every frame while hovering, and counts only once the hand has risen.
        // isChosen blocks the hover rise after a pick, and the fall clears isReadyToChoose.
        if (isReadyToChoose && Input.GetMouseButtonDown(0))
        {
            isChosen = true;
            if (isTrue)
            {
                gM.OnClickRight();
            }
            else 
            {
                gM.OnClickFalse();
            }
            FallHand();
        }
    }
    private void OnMouseExit()
    {
        if (!isRise) 
        {
            FallHand();
        }
        
    }

    /// <summary>
    /// Only starts a rise below y = 1, so an already raised hand does not climb again.
    /// </summary>
    public void RiseHand()
    {
        if (transform.position.y < 1)
        { 
            isRise = true;
        }

    }

    public void FallHand()
    {
        time = 0;
        isRise = false;
        isReadyToChoose = false;
        isFall = true;
    }

    void Update()
    {
        if (isRise)
        {
            time += Time.deltaTime;
            transform.position += Vector3.up * time * speed * Time.deltaTime;
            // Past y = 1 the rise stops, and time is reset so the fall starts slow.
            if (transform.position.y > 1)
            {
                isReadyToChoose = true;
                isRise = false;
                time = 0;
            }
        }
        if (isFall)
        {
            // Stops below y = -5. The position is not restored here; the hand pair's PrepareHand
            // does that.
            if (transform.position.y < -5)
            {
                isFall = false;
            }
            else
            {
                time += Time.deltaTime; 
                transform.position += Vector3.down * time * speed * Time.deltaTime;
                isFall = true;
            }

        }
    }
    
}
