/*
 * Picks a random cloud sprite, start x, upward speed and sorting layer, then moves the cloud up
 * every frame and destroys it once it reaches y 7. Integer Random.Range excludes its max, so x is
 * -3 to 2 and speed 2 to 4.
 */
using UnityEngine;

public class CloudScript : MonoBehaviour
{
    public Sprite[] clouds;
    float speed;
    int randomLayer;
    // Start is called before the first frame update
    void Start()
    {
        GetComponent<SpriteRenderer>().sprite = clouds[Random.Range(0, clouds.Length)];
        transform.position = new Vector2(Random.Range(-3, 3), -7);
        speed = Random.Range(2, 5);
        randomLayer = Random.Range(1, 4);
        // Values 1 or 2 out of 1–3 send two clouds in three to the background layer at half scale.
        if (randomLayer == 1 || randomLayer == 2)
        {
            GetComponent<SpriteRenderer>().sortingLayerName = "BGClouds";
            transform.localScale = new Vector2(0.5f, 0.5f);
        }
        else
        {
            GetComponent<SpriteRenderer>().sortingLayerName = "Clouds";
        }
    }

    // Update is called once per frame
    void Update()
    {
        transform.Translate(new Vector3(0, speed, 0) * Time.deltaTime);
        if (transform.position.y >= 7)
        {
            Destroy(gameObject);
        }
    }
}
