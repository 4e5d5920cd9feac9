/*
 * Runs the level each frame by spawning clouds, rising obstacles, moving platforms and rockets,
 * and destroying them once they pass the top of the screen. It reads the player's Money and
 * isPaused from PlayerScript to unlock harder content and to stop spawning. Difficulty grows over
 * time through speedTimer, which raises obstacle velocity, and obstacleTimerMax, which shortens
 * spawn gaps. resetObjects restores these values and clears the objects found in the last Update,
 * so it depends on Update having filled those arrays.
 */
using UnityEngine;

public class LevelController : MonoBehaviour
{
    // Clouds
    int maxClouds = 6;
    [Tooltip("- Clouds -")]
    float cloudtimer = 0;
    public GameObject cloudPrefab;
    GameObject[] clouds;
    
    // Obstacles
    [Tooltip("- Obstacles -")]
    public float obstacleSpeed = 5;
    float obstaclespawnxrange = 4;
    float obstaclespawny = 6;
    public GameObject obstaclePrefab;
    GameObject obstacleClone;
    float obstacleTimer = 3;
    float obstacleTimerMaxDefault = 1.5f;
    float obstacleTimerMax = 1.5f;
    float obstacleTimerMin = 0.5f;
    GameObject[] obstaclesOnScreen;
    int maxObstacles = 8;
    float speedTimer = 0;
    int obstacleDuplicator = 0;
    int chooseObstacle = 1;

    // Moving Platforms
    public GameObject movingPlatform;
    GameObject movingPlatformClone;
    int maxMovingObstacles = 2;
    GameObject[] movingPlatformsOnScreen;
    MovingPlatformScript mpscript;

    // Rocket
    public GameObject rocketprefab;
    float rocketspeed = 15;
    int spawnxrangerocket = 4;
    float maxrocketspawndelay = 5;
    float rocketspawndelay;
    GameObject rocketclone;
    GameObject[] rocketsonscreen;

    //Money Boost
    public int moneyBoost = 1;

    public GameObject player;
    PlayerScript plrscript;
    // Start is called before the first frame update
    void Start()
    {
        plrscript = player.GetComponent<PlayerScript>();
        rocketspawndelay = maxrocketspawndelay;
        // Read from the prefab so that platform spawn x uses the same moveRange the platform moves
        // within.
        mpscript = movingPlatform.GetComponent<MovingPlatformScript>();
    }

    // Update is called once per frame
    void Update()
    {
        clouds = GameObject.FindGameObjectsWithTag("Cloud"); // Clouds count in game
        
        // spawns clouds
        cloudtimer -= Time.deltaTime;
        // The count is checked before spawning, so up to seven clouds can exist. Integer
        // Random.Range(1, 3) gives a 1 or 2 second gap.
        if (clouds.Length <= maxClouds  && cloudtimer <= 0)
        {
            Instantiate(cloudPrefab);
            cloudtimer = Random.Range(1, 3);
        }

        // Speeds up objects as the game progresses
        speedTimer += (Time.deltaTime / 8);
        // The longest spawn gap shrinks by 1 second every 150 seconds, so after 60 seconds it is
        // 1.5 − 0.4 = 1.1.
        obstacleTimerMax -= (Time.deltaTime / 150);
        obstacleTimer -= Time.deltaTime;

        // Spawns and Destroys objects (Obstacles and Moving Platform)
        obstaclesOnScreen = GameObject.FindGameObjectsWithTag("Obstacle");
        rocketsonscreen = GameObject.FindGameObjectsWithTag("Rocket");


        if (plrscript.Money >= 150) // Starts spawning moving platforms when player has $150
        {
            // Only refreshed at $150 or more, which is also the only case where chooseObstacle can
            // be 2 and this array is read.
            movingPlatformsOnScreen = GameObject.FindGameObjectsWithTag("MovingPlatform");
        }

        if (obstaclesOnScreen.Length <= maxObstacles && obstacleTimer <= 0 && !plrscript.isPaused) // Spawns obstacles and moving platforms
        {
            if (plrscript.Money >= 150)
            {
                // Gives 1 or 2, so a normal obstacle and a moving platform are equally likely.
                chooseObstacle = Random.Range(1, 3);
            }
            else
            {
                chooseObstacle = 1;
            }

            if (chooseObstacle == 1)
            {
                obstacleDuplicator = Random.Range(1, 3);
                while (obstacleDuplicator > 0)
                {
                    createNormalObstacle();
                    obstacleDuplicator -= 1;
                }
            }

            // When chooseObstacle is 1 this else branch also runs, so that round makes 2 or 3
            // normal obstacles. A platform that would exceed the limit is replaced by one normal
            // obstacle.
            if (chooseObstacle == 2 && movingPlatformsOnScreen.Length <= maxMovingObstacles)
            {
                // Spawns below the screen at y −7, at an integer or float x inside the platform's
                // own range, and isRight picks its diagonal direction.
                movingPlatformClone = Instantiate(movingPlatform, new Vector2(Random.Range(-mpscript.moveRange, mpscript.moveRange), -7), transform.rotation);
                if (Random.Range(1,3) == 1)
                {
                    movingPlatformClone.GetComponent<MovingPlatformScript>().isRight = true;
                }
                else
                {
                    movingPlatformClone.GetComponent<MovingPlatformScript>().isRight = false;
                }
            }
            else
            {
                createNormalObstacle();
            }
        }

        if (plrscript.Money >= 200) // Obstacle count and what not
        {
            maxObstacles = 12;
        }
        else
        {
            maxObstacles = 8;
        }
        
        // Destroys unused objects 
        if (obstaclesOnScreen != null)
        {
            foreach (GameObject i in obstaclesOnScreen)
            {
                if (i.transform.position.y >= obstaclespawny)
                {
                    Destroy(i);
                }
                // Pausing clears every obstacle, including ones still on screen.
                if (plrscript.isPaused)
                {
                    Destroy(i);
                }
            }
        }

        // Nothing here lowers the boost again; only resetObjects sets it back to 1.
        if (plrscript.Money >= 50)
        {
            moneyBoost = 2;
        }
        

        // Rocket powerup
        rocketspawndelay -= Time.deltaTime;

        // Rockets unlock at $100 and spawn every 5 seconds at x −4 to 3, moving up at 15.
        if (plrscript.Money >= 100 && rocketspawndelay <= 0) // Spawns the rocket
        {
            rocketspawndelay = maxrocketspawndelay;
            rocketclone = Instantiate(rocketprefab, new Vector2(Random.Range(-spawnxrangerocket, spawnxrangerocket), -7), transform.rotation);
            rocketclone.GetComponent<Rigidbody2D>().velocity = new Vector2(0, rocketspeed);
        }

        if (rocketsonscreen != null)
        {
            foreach (GameObject i in rocketsonscreen)
            {
                if (i.transform.position.y > 7)
                {
                    Destroy(i);
                }
            }
        }
    }
    public void resetObjects()
    {
        speedTimer = 0;
        obstacleTimerMax = obstacleTimerMaxDefault;
        foreach (GameObject i in obstaclesOnScreen)
        {
            Destroy(i);
            // Set inside the loop, so the next spawn is immediate only if at least one obstacle
            // was removed.
            obstacleTimer = 0;
        }
        moneyBoost = 1;
        if (movingPlatformsOnScreen != null)
        {
            foreach (GameObject i in movingPlatformsOnScreen)
            {
                Destroy(i);
            }
        }

    } // Resets all obstacle timers and falling obstacle speeds and etc
    void createNormalObstacle()
    {
        // Obstacles start at −6 and are destroyed at +6. Each spawn restarts obstacleTimer with a
        // random gap between 0.5 and the current maximum.
        obstacleClone = Instantiate(obstaclePrefab, new Vector2(Random.Range(-obstaclespawnxrange, obstaclespawnxrange), -obstaclespawny), transform.rotation);
        obstacleClone.GetComponent<Rigidbody2D>().velocity = new Vector2(0, obstacleSpeed + speedTimer);
        obstacleTimer = Random.Range(obstacleTimerMin, obstacleTimerMax);
    }

}
