/*
 * Reports landings to the runner: any 2D collision with an object whose name lacks "jepu" calls
 * backToWalk, which makes jumping possible again.
 */
using UnityEngine;

public class JumpDetect : MonoBehaviour
{
    public JepuRuning reference;
    
    void Start()
    {
        
    }

    private void OnCollisionEnter2D(Collision2D other)
    {
        #region
        if (other.gameObject.name.Contains("jepu") == false)
        {
            reference.backToWalk();
        }
        #endregion
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
