/*
 * Reports 2D trigger contacts with an object whose name contains "jepu" to the JepuRuning
 * reference, picking egg or sunike handling from this object's own name.
 */
using UnityEngine;

public class JepuCollAndAnim : MonoBehaviour {
    public JepuRuning mainReference;


	// Use this for initialization
	void Start () {
        
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    void OnTriggerEnter2D(Collider2D other) {
        //CRASH EGGS
        if (gameObject.name.Contains("Eggs") && other.gameObject.name.Contains("jepu")) {
            Debug.Log(gameObject.name);
            mainReference.hitEgg(gameObject);
            mainReference.stopped = true;
            // Returning here keeps an egg hit from also running the sunike check.
            return;
        }
        if (gameObject.name.Contains("sunike") && other.gameObject.name.Contains("jepu")) {
            mainReference.hitSuni(gameObject);
        }

    }
}
