using UnityEngine;

public class AudioScript : MonoBehaviour
{
    public AudioClip[] clips;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    /// <summary>
    /// The id indexes clips. PlayerScript uses 0 on death, 1 when money is added and 2 for a button
    /// press.
    /// </summary>
    public void playAudio(int id)
    {
        GetComponent<AudioSource>().PlayOneShot(clips[id]);
    }
}
