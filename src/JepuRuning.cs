/*
 * Runs a side-scrolling runner. The character moves right at a fixed speed, jumps on a mouse
 * button or Space, and the camera and progress bar follow its x. When hitEgg is called, the body
 * becomes kinematic and putQ shows three answer items from allAnsGr[counter], then plays the
 * correct item's voice. A right pick resumes the run and advances counter, while a wrong pick
 * counts a mistake. Falling below a set height respawns at the flag just passed. Passing x 264.4
 * plays a tweened final run and then loads the results scene.
 */
using DG.Tweening;
using EduUtils.Common;
using EduUtils.Events;
using EduUtils.Events.EventComponents;
using EduUtils.GameUtil;
using EduUtils.Interface.Navigation;
using EduUtils.Sound;
using EduUtils.Visual;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class JepuRuning : MonoBehaviour
{
    #region
    public ScalingBar bar; //Progress Bar
    public Animator jepu;
    public GameObject poofEffect;
    public GameObject goodEffect;
    public float speed = 4f;
    /// <summary>
    /// Six groups of three answer objects, one group per egg stop, collected into allAnsGr in
    /// Start.
    /// </summary>
    public GameObject[] ansGr0 = new GameObject[3];
    public GameObject[] ansGr1 = new GameObject[3];
    public GameObject[] ansGr2 = new GameObject[3];
    public GameObject[] ansGr3 = new GameObject[3];
    public GameObject[] ansGr4 = new GameObject[3];
    public GameObject[] ansGr5 = new GameObject[3];
    public GameObject[] eggs = new GameObject[6];
    public GameObject[] flags = new GameObject[5];
    public GameObject soundReplay;
    public float jumpForce;
    public GameObject groundHolder;
    [ReadOnlyAttribute]
    public float cameraOffset;
    [ReadOnlyAttribute]
    public bool dead;
    [ReadOnlyAttribute]
    public bool stopped;

    private List<GameObject[]> allAnsGr = new List<GameObject[]>();
    private Collider2D[] grounds;
    private Rigidbody2D body;
    /// <summary>
    /// A jump clears it, and backToWalk sets it again when JumpDetect reports a landing.
    /// </summary>
    private bool canJump = true;
    /// <summary>
    /// Blocks answer clicks and voice replay until the question clip has finished.
    /// </summary>
    private bool canClick;
    private int corItemNr;
    /// <summary>
    /// Number of correctly answered stops. It selects both the answer group and the egg used in
    /// putQ and checkItem.
    /// </summary>
    private int counter = 0;
    /// <summary>
    /// Answer objects already picked wrongly. Each one adds a mistake only once.
    /// </summary>
    private List<GameObject> clickedAlready = new List<GameObject>();
    private Randomizer corItemRand = new Randomizer(0, 13); //0 - 13
    private Randomizer eggColorRand = new Randomizer(0, 7); //0 - 7

    public AudioClip[] itemS = new AudioClip[14];
    public AudioClip bg;
    public AudioClip goodFX;
    public AudioClip badFX;
    public AudioClip jumpFX;
    public AudioClip fallFX;

    private SoundManager sManager;
    private SoundClip bgClip;
    private SoundClip jumpFXClip;
    private SoundClip fallFXClip;
    private SoundClip badFXClip;
    private SoundClip goodFXClip;

    private SoundClip[] itemSounds = new SoundClip[14];
    private AudibleSound curSound;

    private int badClicks = 0;
    /// <summary>
    /// Flags whose respawn has already counted a mistake.
    /// </summary>
    private List<GameObject> alreadyFallen = new List<GameObject>();

    private GameObject currentEggStop;

    /// <summary>
    /// Character y for each egg index, applied when it stops at that egg.
    /// </summary>
    private float[] jepuY = new float[] { -0.8821608f, -0.8821602f, -0.8821602f, -3.208706f, 0.4078398f, -3.208706f };
    #endregion
    private void Start()
    {
        #region
        SoundManager.reset();
        sManager = SoundManager.getInstance();
        bgClip = sManager.addSound(bg, "BACKGROUND");
        jumpFXClip = sManager.addSound(jumpFX, "SFX");
        fallFXClip = sManager.addSound(fallFX, "SFX");
        badFXClip = sManager.addSound(badFX, "SFX");
        goodFXClip = sManager.addSound(goodFX, "SFX");
        sManager.getLayerByName("BACKGROUND").Volume = 0.126f;
        sManager.Play(bgClip).loop = true;
        // Item clips are registered in order, so the same number serves as the answer child index
        // and as the index into itemSounds.
        for (int j = 0; j < itemS.Length; ++j)
        {
            itemSounds[j] = sManager.addSound(itemS[j], "VOICE");
        }

        soundReplay.AddComponent<MouseEventSystem>().MouseEvent += this.replaySound;
        allAnsGr.Add(ansGr0);
        allAnsGr.Add(ansGr1);
        allAnsGr.Add(ansGr2);
        allAnsGr.Add(ansGr3);
        allAnsGr.Add(ansGr4);
        allAnsGr.Add(ansGr5);
        for (int i = 0; i < allAnsGr.Count; ++i)
        {
            for(int k = 0; k < allAnsGr[i].Length; ++k)
            {
                // Answers start at zero scale, and putQ pops them in.
                allAnsGr[i][k].transform.localScale = new Vector3(0, 0, 0);
                allAnsGr[i][k].AddComponent<MouseEventSystem>().MouseEvent += this.checkItem;
            }
            // Each egg gets a random colour child. The loop runs once per group, six times, so
            // eggs needs at least six entries.
            int colorIndex = eggColorRand.getRandom();
            eggs[i].GetComponent<ObjectSequence>().CurrentChildIndex = (uint)colorIndex;
        }
        grounds = groundHolder.GetComponentsInChildren<Collider2D>();
        cameraOffset = Camera.main.transform.position.x - jepu.gameObject.transform.position.x;
        body = jepu.gameObject.GetComponent<Rigidbody2D>();
        #endregion
    }

    private void replaySound(GameObject target, MouseEventType type)
    {
        if (type == MouseEventType.CLICK)
        {
            if(canClick == true)
            {
                if (curSound != null)
                {
                    curSound.Stop();
                }
                curSound = sManager.Play(itemSounds[corItemNr]);
            }
        }
    }

    #region
    private void addJumpForce()
    {
        if (canJump == true)
        {
            body.AddForce(new Vector2(0f, this.jumpForce));
            Debug.Log("jump");
            jepu.Play("jump_jepu");
            sManager.Play(jumpFXClip);
            canJump = false;
        }
    }

    public void backToWalk()
    {
        if (dead)
        {
            return;
        }
        jepu.Play("run_jepu");
        canJump = true;
    }

    private bool grounded()
    {
        foreach (Collider2D col in grounds)
        {
            // Any contact between the character's PolygonCollider2D and a ground collider counts
            // as grounded.
            if (jepu.gameObject.GetComponentInChildren<PolygonCollider2D>().IsTouching(col))
            {
                return true;
            }
        }

        return false;
    }

    public void hitSuni(GameObject curSuni)
    {
        GameObject.Instantiate(poofEffect).transform.position = curSuni.transform.position;
        GameObject.Destroy(curSuni);
        Debug.Log("not ok");
    }

    public void hitEgg(GameObject curEgg)
    {
        jepu.Play("idle_question_jepu");
        curEgg.GetComponent<BoxCollider2D>().enabled = false;
        // A kinematic body is not moved by gravity. continueTravel turns this back off.
        jepu.gameObject.GetComponent<Rigidbody2D>().isKinematic = true;

        int indexOfEgg = Array.IndexOf(eggs, curEgg);

        // Precondition: curEgg must be in eggs, because its index selects the y from jepuY.
        jepu.gameObject.transform.position = new Vector3(jepu.gameObject.transform.position.x, jepuY[indexOfEgg], 0f);

        currentEggStop = curEgg;
        // putQ runs half a second later and reads currentEggStop.
        Invoke("putQ", 0.5f);
    }

    private void putQ()
    {
        jepu.Play("idle_question_jepu");
        currentEggStop.GetComponent<BoxCollider2D>().enabled = false;
        // Picks the correct item, then draws two more indexes, redrawing each one until it differs
        // from the correct item.
        corItemNr = corItemRand.getRandom();
        List<int> scatteredIndexes = new List<int>();
        scatteredIndexes.Add(corItemNr);
        Randomizer thisCardRan = new Randomizer(1, 13);
        for (int j = 0; j < 2; ++j)
        {
            int curRandom = thisCardRan.getRandom();
            while (curRandom == corItemNr)
            {
                curRandom = thisCardRan.getRandom();
            }
            scatteredIndexes.Add(curRandom);
        }
        // Reorders the three indexes with ArrayUtils.randomizeList, and the slots below take them
        // in list order.
        ArrayUtils.randomizeList(ref scatteredIndexes);

        for (int i = 0; i < allAnsGr[counter].Length; ++i)
        {
            allAnsGr[counter][i].GetComponent<ObjectSequence>().CurrentChildIndex = (uint)scatteredIndexes[i];
            // Answers scale in one after another, 0.05 s apart. For example, the third starts at
            // 0.1 s.
            allAnsGr[counter][i].transform.DOScale(new Vector3(1, 1, 0), 0.05f).SetEase(Ease.OutBounce).SetDelay(0.05f * i);
        }

        for(int i = 0; i < allAnsGr[counter].Length; ++i)
        {
            if(allAnsGr[counter][i].GetComponent<ObjectSequence>().CurrentChildIndex == corItemNr)
            {
                Debug.Log(allAnsGr[counter][i].gameObject.GetComponent<ObjectSequence>().CurrentChild.name);
            }
        }

        Invoke("playSound", 0.5f);
    }

    private void playSound()
    {
        // canClick turns on only after the question clip's length, so answers cannot be picked
        // while it plays.
        Invoke("click", sManager.Play(itemSounds[corItemNr]).Sound.Length);
    }

    private void click()
    {
        canClick = true;
    }

    private void checkItem(GameObject target, MouseEventType type)
    {
        if(type == MouseEventType.CLICK && canClick == true && clickedAlready.Contains(target) == false)
        {
            // Right when the object shows the child index chosen in putQ.
            if (target.GetComponent<ObjectSequence>().CurrentChildIndex == corItemNr)
            {
                Debug.Log("ok");
                sManager.Play(goodFXClip);
                GameObject curGoodEffect = Instantiate(goodEffect);
                curGoodEffect.transform.position = eggs[counter].transform.position;
                eggs[counter].transform.DOScale(new Vector3(0, 0, 0), 0.05f).SetEase(Ease.Linear);
                for (int i = 0; i < allAnsGr[counter].Length; ++i)
                {
                    allAnsGr[counter][i].transform.DOScale(new Vector3(0, 0, 0), 0.05f).SetEase(Ease.Linear).SetDelay(0.05f * i);
                }
                jepu.Play("idle_question_jepu");
                // The run resumes after 1 s. counter advances now, so the next stop uses the next
                // group and egg.
                Invoke("continueTravel", 1f);
                canClick = false;
                ++counter;
            }
            else
            {
                Debug.Log("not ok");
                clickedAlready.Add(target);
                // Each distinct wrong object adds one mistake for the results screen.
                ++badClicks;
                jepu.Play("bad_question_jepu");
                sManager.Play(badFXClip);
            }
        }
    }

    private void continueTravel()
    {
        stopped = false;
        jepu.Play("run_jepu");
        jepu.gameObject.GetComponent<Rigidbody2D>().isKinematic = false;
    }

    private void Update()
    {
        #region
        if (dead)
        {
            return;
        }

        if (stopped == false)
        {

            bool jump = Input.GetMouseButtonDown(0)
                || Input.GetMouseButtonDown(1)
                || Input.GetMouseButtonDown(2)
                || Input.GetKeyDown(KeyCode.Space);
            if (jump)
            {
                addJumpForce();
            }
        }

        // Progress is x divided by the finish x of 264.4, as a percentage. For example, x 132.2
        // gives 50.
        bar.precentage = (body.transform.position.x / 264.4f) * 100f;
        Camera.main.transform.position = new Vector3(jepu.gameObject.transform.position.x + cameraOffset, Camera.main.transform.position.y, Camera.main.transform.position.z);

        // A fall sets dead, so Update returns early and does not fire this again until
        // replayFromBegining clears it.
        if (body.transform.position.y < -3.4f)
        {
            jepu.Play("fall_jepu");
            sManager.Play(fallFXClip);
            dead = true;

            Invoke("replayFromBegining", 0.5f);
        }

        // dead makes Update and LateUpdate return early, so the velocity is no longer set, and
        // finalRun moves the character by tween.
        if (body.transform.position.x > 264.4f)
        {
            dead = true;
            stopped = true;
            finalRun();
        }
        #endregion
    }

    private void finalRun()
    {
        // Puts the character at ground height before the 2.3 s tween to x 276.
        body.transform.position = new Vector3(body.transform.position.x, -3.208706f, 0f);

        jepu.Play("run_jepu");
        this.body.transform.DOMove(new Vector3(276f, body.transform.position.y, 0), 2.3f).SetEase(Ease.Linear);
        // Fires just after the 2.3 s tween ends.
        Invoke("endGameGood", 2.35f);
    }

    private void endGameGood()
    {
        
        Debug.Log("GOOD END");
        // Reports 17 as the answer total with the collected mistakes.
        StarCounter.setAnswers(17, badClicks);
        Navigator.getInstance().LoadLevel("StarsView");
        jepu.Play("idle_question_jepu");
    }

    private void replayFromBegining()
    {
        Debug.Log("restart");
        // Respawns at the flag just behind the character; each flag but the last is checked
        // against the next one, and the last flag is handled by the else branch.
        for(int j = 0; j < flags.Length; ++j)
        {
            if (j + 1 < flags.Length)
            {
                if (jepu.gameObject.transform.position.x > flags[j].transform.position.x && jepu.gameObject.transform.position.x < flags[j + 1].transform.position.x)
                {
                    // Respawns at the flag's x at a fixed y and restarts running. The first fall
                    // after each flag adds one mistake.
                    jepu.transform.position = new Vector3(flags[j].transform.position.x, -3.17f, 0f);
                    dead = false;
                    canJump = true;
                    continueTravel();
                    if (alreadyFallen.Contains(flags[j]) == false)
                    {
                        alreadyFallen.Add(flags[j]);
                        ++badClicks;
                    }
                }
            }
            else if (jepu.gameObject.transform.position.x > flags[j].transform.position.x)
            {
                jepu.transform.position = new Vector3(flags[j].transform.position.x, -3.17f, 0f);
                dead = false;
                canJump = true;
                continueTravel();
                if (alreadyFallen.Contains(flags[j]) == false)
                {
                    alreadyFallen.Add(flags[j]);
                    ++badClicks;
                }
            }
        }
    }

    private void LateUpdate()
    {
        if (dead)
        {
            return;
        }

        if (stopped == false)
        {
            // Horizontal speed is forced every frame while physics keeps the vertical velocity,
            // and the body's rotation is held between -25 and 25 degrees.
            body.velocity = new Vector2(speed, body.velocity.y);
            body.rotation = Mathf.Clamp(body.rotation, -25f, 25f);
        }
        else
        {
            body.velocity = Vector3.zero;
        }
        #endregion
    }
}
