using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A shop item. Only price is read by the shown code.
/// </summary>
class item
{
    public item(string name, int price, string type)
    {
        this.price = price;
        this.name = name;
        this.type = type;
    }

    public int price;
    public string name = "empty";
    public string type = "empty";
}

public class PlayerScript : MonoBehaviour
{
    bool smoothToggleBool;

    item LeprechaunHat = new item("Leprechaun Hat", 100, "Hat");
    item RedBallHat = new item("Red Ball Hat", 150, "Hat");
    /// <summary>
    /// Hats are keyed by these display strings. They must match what BuyItem receives and what
    /// ownedItems stores.
    /// </summary>
    string equippedHat = "none";

    public int Money;

    public float speed;

    public GameObject cam;

    public Text moneyText;

    public Canvas restartcanvas;
    
    public Canvas shopCanvas;

    public bool isPaused;

    public Text totalMoneyText;

    public int totalMoney;
    GameObject audiomanager;
    AudioScript audscript;

    public List<string> ownedItems;

    public GameObject[] hats;

    public Text LeprechaunHatText;
    public Text RedBallHatText;

    
    // Start is called before the first frame update
    void Start()
    {
        restartcanvas.gameObject.SetActive(false);
        shopCanvas.gameObject.SetActive(false);
        audiomanager = GameObject.FindGameObjectWithTag("AudioManager");
        audscript = audiomanager.GetComponent<AudioScript>();
    }

    // Update is called once per frame
    void Update()
    {

        Vector2 mousePos = Camera.main.ScreenToWorldPoint(Input.mousePosition); // Mouse position
        // Keeps the player within x -4.5 to 4.5.
        mousePos.x = Mathf.Clamp(mousePos.x, -4.5f, 4.5f); // Mousepos x clamp

        // Checks if the game is paused
        if (!isPaused)
        {
            // Makes the player follow the mouse position
            if (!smoothToggleBool)
            {
                // Each frame covers the fraction speed * deltaTime of the remaining gap. For
                // example, speed 10 at 60 fps closes about 17% per frame. y stays fixed at 4.
                transform.position = Vector2.Lerp(new Vector2(transform.position.x, 4), new Vector2(mousePos.x, 4), speed * Time.deltaTime); // Moves player towards mouse position
            }
            else
            {
                transform.position = new Vector2(mousePos.x, 4);
            }
        }
        else // if paused, then moves player out of the screen
        {
            // Parks the player off screen at y 10, away from obstacles, while paused.
            transform.position = new Vector2(0, 10);
        }

        transform.LookAt(Camera.main.ScreenToWorldPoint(Input.mousePosition)); // the player to look at the mouse position
        itemEquip();
        
    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        if (other.CompareTag("Obstacle") || other.CompareTag("Rocket") || other.CompareTag("MovingPlatform"))
        {
            Die();
        }
    }

    void Die() // What happens when the player dies
    {
        // A near-zero timeScale freezes deltaTime-based motion. AddMoneyToPlayer also skips
        // payouts while timeScale is below 1.
        Time.timeScale = 0.00000000001f;
        restartcanvas.gameObject.SetActive(true);
        isPaused = true;
        moneyText.gameObject.SetActive(false);
        // Banks the run's money into totalMoney before clearing it.
        totalMoney = totalMoney + Money;
        Money = 0;
        totalMoneyText.text = "$" + totalMoney.ToString();
        audscript.playAudio(0);
        
    }

    public void addMoney(int mon) // Adds money
    {
        Money = Money + mon;
        moneyText.text = "$" + Money.ToString();
        audscript.playAudio(1);
    }

    /// <summary>
    /// pause == 1 leaves isPaused unchanged, which openShop relies on. addMoney(0) redraws the text
    /// as "$0" and also plays the money sound.
    /// </summary>
    public void resetGame(int pause) // Resets the game
    {
        Money = 0;
        addMoney(0);
        Time.timeScale = 1;
        restartcanvas.gameObject.SetActive(false);
        gameObject.SetActive(true);
        moneyText.gameObject.SetActive(true);
        if (pause != 1) // Pause check
        {
            isPaused = false; 
        }
    }

    public void openShop() // When the player opens the shop
    {
        // Also resets timeScale to 1 and hides the restart screen, so isPaused is forced true
        // afterwards.
        resetGame(1); // resets the game without unpausing it
        shopCanvas.gameObject.SetActive(true); // Shop canvas true
        gameObject.SetActive(true); // player object true
        isPaused = true; // Makes sure the game doesnt resume
    }

    public void closeShop() // When the player closes the Shop
    {
        shopCanvas.gameObject.SetActive(false); // Shop canvas false
        restartcanvas.gameObject.SetActive(true);
        // Returns to the restart screen with time frozen. Only resetGame sets timeScale back to 1.
        Time.timeScale = 0.00000000001f; // Slows down the game
        gameObject.SetActive(true); // Activates player
        isPaused = false; // Unpauses the game
    }

    public void buttonPressSound()
    {
        audscript.playAudio(2);
    }

    public void BuyItem(string item)
    {
        // An owned hat toggles between equipped and "none". An unowned hat is bought and equipped
        // only if totalMoney covers its price. Otherwise nothing changes.
        updateTotalMoneyText(totalMoney);
        itemEquip();
        if (item == "Leprechaun Hat") // item check
        {
            if (checkIfHasItem(item)) // Check if item has already been purchased
            {
                if (equippedHat != "Leprechaun Hat") // Equips the item if not equipped
                {
                    equippedHat = "Leprechaun Hat";
                }
                else
                {
                    equippedHat = "none";
                }
                
            }
            else
            {
                if (totalMoney >= LeprechaunHat.price) // Checks if player has enough money
                {
                    totalMoney = totalMoney - LeprechaunHat.price; // Subtracts the item price from the player's total money
                    ownedItems.Add(item); // Add item to inventory list
                    equippedHat = "Leprechaun Hat";
                    updateTotalMoneyText(totalMoney); // Updates the total money text
                }
            }
        }
        if (item == "Red Ball Hat") // Item check
        {
            if (checkIfHasItem(item)) // Checks if player has the item
            {
                if (equippedHat != "Red Ball Hat")
                {
                    equippedHat = "Red Ball Hat";
                }
                else
                {
                    equippedHat = "none";
                }
                
            }
            else
            {
                if (totalMoney >= RedBallHat.price) // Checks if player has enough money
                {
                    totalMoney = totalMoney - RedBallHat.price; // Subtracts the item price from the player's total money
                    ownedItems.Add(item); // Add item to inventory list
                    equippedHat = "Red Ball Hat";
                    updateTotalMoneyText(totalMoney); // Updates the total money text
                }
            }
        }
    }

    /// <summary>
    /// Scans the whole list, so duplicate entries don't change the result.
    /// </summary>
    bool checkIfHasItem(string ITEM) // Checks if player has the item
    {
        bool hasItem = false;
        foreach (string i in ownedItems)
        {
            if (i == ITEM)
            {
                hasItem = true;
            }
        }

        return hasItem;
    }

    void updateTotalMoneyText(int mon) // Updates the total money text
    {
        totalMoneyText.text = "$" + mon;
    }

    /// <summary>
    /// Runs every frame. It hides all hats, then shows the equipped one. hats[0] must be the
    /// Leprechaun Hat and hats[1] the Red Ball Hat. Any other equippedHat value falls back to
    /// "none".
    /// </summary>
    void itemEquip()
    {
        foreach (GameObject i in hats)
        {
            i.SetActive(false);
        }

        if (ownedItems.Contains("Leprechaun Hat"))
        {
            LeprechaunHatText.text = "Equip";
        }

        if (ownedItems.Contains("Red Ball Hat"))
        {
            RedBallHatText.text = "Equip";
        }

        if (equippedHat == "Leprechaun Hat")
        {
            hats[0].SetActive(true);
            LeprechaunHatText.text = "Unequip";
            return;
        }
        if (equippedHat == "Red Ball Hat")
        {
            hats[1].SetActive(true);
            RedBallHatText.text = "Unequip";
            return;
        }

        equippedHat = "none";
    }

    /// <summary>
    /// Switches between instant and lerped mouse following.
    /// </summary>
    public void smoothToggle()
    {
        if (!smoothToggleBool)
        {
            smoothToggleBool = true;
        }
        else
        {
            smoothToggleBool = false;
        }
    }
}
