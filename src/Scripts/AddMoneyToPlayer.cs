using UnityEngine;

/// <summary>
/// Pays the level's moneyBoost the first frame this object rises above the player. The flag makes
/// it pay only once per object.
/// </summary>
public class AddMoneyToPlayer : MonoBehaviour
{
    GameObject player;
    bool alreadyAddMoney;
    GameObject levelcontroller;
    LevelController lvlcontrolscript;
    PlayerScript plrscript;

    // Start is called before the first frame update
    void Start()
    {
        player = GameObject.FindGameObjectWithTag("Player");
        levelcontroller = GameObject.FindGameObjectWithTag("LevelController");
        lvlcontrolscript = levelcontroller.GetComponent<LevelController>();
        plrscript = player.GetComponent<PlayerScript>();
    }

    // Update is called once per frame
    public void Update()
    {

        // Skips the check while Die or closeShop has set timeScale to near zero, so nothing pays
        // out on the death or shop screens.
        if (Time.timeScale >= 1)
        {
            player = GameObject.FindGameObjectWithTag("Player");
            // Checks if object Y position is greater than the player's Y position and then adds the money boost to them
            if (transform.position.y > player.transform.position.y && !alreadyAddMoney)
            {
                alreadyAddMoney = true;
                player.GetComponent<PlayerScript>().addMoney(lvlcontrolscript.moneyBoost);
            }
        }
        

    }

    
}
