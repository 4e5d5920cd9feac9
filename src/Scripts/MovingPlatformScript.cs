using UnityEngine;

/// <summary>
/// Moves diagonally toward y 7 at one side of moveRange, then destroys itself there. isRight true
/// heads to -moveRange.
/// </summary>
public class MovingPlatformScript : MonoBehaviour
{
    public float speed;
    public float moveRange = 4;
    public bool isRight;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        if (!isRight)
        {
            // MoveTowards caps the step, so speed is the diagonal speed and the platform stops
            // exactly on the target.
            transform.position = Vector2.MoveTowards(transform.position, new Vector2(moveRange, 7), speed * Time.deltaTime);
        }
        else
        {
            transform.position = Vector2.MoveTowards(transform.position, new Vector2(-moveRange, 7), speed * Time.deltaTime);
        }

        if (transform.position.y >= 7)
        {
            Destroy(gameObject);
        }
    }
}
