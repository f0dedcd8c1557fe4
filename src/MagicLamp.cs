/*
 * Runs a two-level counting game where the player must select exactly the spoken number of
 * matching objects and then press a check button. Start registers every clip with the sound
 * manager and starts level one. Each round is built by a putQ method and announced through a chain
 * of Invoke calls that ends by enabling clicks. A check handler then judges the player's picks.
 * The fields corNr, corObj and corColorNr hold the current answer, while allSelected and circles
 * track the picks. Four correct level-one rounds move the handlers to level two, and five correct
 * level-two rounds pass the bad-click count to StarCounter and load the stars scene.
 */
using UnityEngine;
using EduUtils.Sound;
using EduUtils.Events;
using EduUtils.Interface.Navigation;

using DG.Tweening;
using EduUtils.GameUtil;
using EduUtils.Visual;
using System.Collections.Generic;
using EduUtils.Common;

public class MagicLamp : MonoBehaviour {
    /// <summary>
    /// Level roots; levels[0] is shown for level one and levels[1] for level two, with the other
    /// one deactivated.
    /// </summary>
    public GameObject[] levels = new GameObject[2];
    public GameObject[] lvl1Objects = new GameObject[10];
    public GameObject[] lvl2Objects = new GameObject[10];

    public GameObject clickEffect;
    public GameObject starsEffect;
    public GameObject soundReplayBtn;
    public GameObject checkBtn;
    public GameObject smoke;
    public GameObject circle;
    public GameObject bagPos;
    public GameObject monkeyHead;

    /// <summary>
    /// Index into allColors and colorSound for the level-two target colour.
    /// </summary>
    private int corColorNr = 0;
    /// <summary>
    /// Number of objects the player must select; the number clip is read as nrSound[corNr - 2],
    /// matching the lower bound of 2 used when it is drawn.
    /// </summary>
    private int corNr = 0;
	/// <summary>
	/// Set by click() once the spoken question ends, and cleared on success or replay; it gates
	/// both object selection and the replay button.
	/// </summary>
	private bool canClick = false;
    private bool canClickOnCheck = false;
	/// <summary>
	/// Target frame category; in level one the value 3 stands for any frame 3 or higher.
	/// </summary>
	private int corObj = 0;
    /// <summary>
    /// Correct rounds in the current level; doGameLvl2 resets it to 0.
    /// </summary>
    public int counter = 0;
    /// <summary>
    /// 0 or 1; it picks which object array selector searches and which sound chain replaySound
    /// starts.
    /// </summary>
    private int curLevel = 0;

    /// <summary>
    /// Selection markers indexed like the object arrays; a slot is never cleared by hand, because
    /// Unity's overloaded null check reports a destroyed marker as null.
    /// </summary>
    private GameObject[] circles = new GameObject[10];
    private List<GameObject> allSelected = new List<GameObject>();
    /// <summary>
    /// Start positions restored each round, since correct picks are flown to the bag; doGameLvl2
    /// overwrites them with level-two positions.
    /// </summary>
    private Vector3[] initPos = new Vector3[10];

    public Color[] allColors = new Color[] { new Color(-0.4f, -0.7f, -1, 1), new Color(1, -1, -1, 1), new Color(1, -1, 1, 1), new Color(1, 1, -1, 1), new Color(0, -0.5f, 1, 1), new Color(-1, -0.2f, -1, 1) };

    /// <summary>
    /// These randomizers are kept across rounds for the level-one category, level-two shape and
    /// target colour, unlike the ones built inside the putQ methods.
    /// </summary>
    private Randomizer objRandLvl1 = new Randomizer(0, 3);
    private Randomizer objRandLvl2 = Randomizer.CreateRandomizer<RandomizerRules.SemiRandom>(0, 2);
    private Randomizer colorRand = new Randomizer(0, 5);
    private List<int> frames = new List<int>();

    private SoundManager sManager;

    public AudioClip bg;
    public AudioClip goodFX;
    public AudioClip badFX;
    public AudioClip clickFX;

    public AudioClip[] nrS = new AudioClip[9];
    public AudioClip[] colorS = new AudioClip[6];
    public AudioClip[] lvl1S = new AudioClip[4];
    public AudioClip[] lvl2S = new AudioClip[3];

    private SoundClip[] nrSound = new SoundClip[9];
    private SoundClip[] colorSound = new SoundClip[6];
    private SoundClip[] lvl1Sound = new SoundClip[4];
    private SoundClip[] lvl2Sound = new SoundClip[3];

    private SoundClip goodFXClip;
    private SoundClip badFXClip;
    private SoundClip clickFXClip;
    private SoundClip bgClip;

    private AudibleSound curSound;

    /// <summary>
    /// Rises at most once per round; see doBadClick.
    /// </summary>
    private int badClicks = 0;
    /// <summary>
    /// Correct rounds across both levels, never reset; doBadClick uses it as the round key.
    /// </summary>
    public int globCounter = 0;

    private List<int> badGlobCountList = new List<int>();

    /// <summary>
    /// Lets doBadClick react once per selection state; selector sets it to true again.
    /// </summary>
    private bool canDoBadClick = true;
    // Use this for initialization
    void Start () {
        SoundManager.reset();
        sManager = SoundManager.getInstance();

        bgClip = sManager.addSound(bg, "BACKGROUND");

        goodFXClip = sManager.addSound(goodFX, "SFX");
        badFXClip = sManager.addSound(badFX, "SFX");
        clickFXClip = sManager.addSound(clickFX, "SFX");


        // The volume is set on the layer, so it applies to every clip added to BACKGROUND.
        sManager.getLayerByName("BACKGROUND").Volume = 0.126f;
        sManager.Play(bgClip).loop = true;

        // The replay handler is attached once and serves both levels.
        soundReplayBtn.AddComponent<MouseEventSystem>().MouseEvent += replaySound;


        for(int i=0; i<nrS.Length; i++) {
            nrSound[i] = sManager.addSound(nrS[i], "VOICE");
        }

        // addSounds returns a list, which is converted to the array indexed by corColorNr.
        colorSound = sManager.addSounds(colorS, "VOICE").ToArray();

        for (int i = 0; i < lvl1S.Length; i++) {
            lvl1Sound[i] = sManager.addSound(lvl1S[i], "VOICE");
        }

        for (int i = 0; i < lvl2S.Length; i++) {
            lvl2Sound[i] = sManager.addSound(lvl2S[i], "VOICE");
        }


        doGameLvl1();
	}

    private void replaySound(GameObject target, MouseEventType type) {
        if (type == MouseEventType.CLICK && canClick) {
            // Clicks stay off until the replayed chain reaches click() again, so picks and further
            // replays wait for the question to finish.
            canClick = false;
            // Each level uses its own chain: nextSound adds the object clip, while nextSound1 adds
            // the shape and colour clips.
            if (curLevel == 0)
                Invoke("nextSound", sManager.Play(nrSound[corNr - 2]).Sound.Length);
            else
                Invoke("nextSound1", sManager.Play(nrSound[corNr - 2]).Sound.Length);
        }
    }

    private void doGameLvl1() {
        smoke.transform.localScale = new Vector3(0, 0, 0);
        for(int i=0; i<levels.Length; i++) {
            levels[i].SetActive(false);
        }

        // Objects start at zero scale and are grown in putQLvl1; their scene positions are saved
        // so each round can reset them.
        for(int i=0; i<lvl1Objects.Length; i++) {
            lvl1Objects[i].transform.localScale = new Vector3(0, 0, 0);
            lvl1Objects[i].AddComponent<MouseEventSystem>().MouseEvent += selector;
            initPos[i] = lvl1Objects[i].transform.position;
        }

        // This handler is swapped for checkLvl2 when level two starts.
        checkBtn.AddComponent<MouseEventSystem>().MouseEvent += checkLvl1;

        levels[0].SetActive(true);
        smoke.transform.DOScale(new Vector3(1, 1, 0), 0.7f).SetEase(Ease.Linear);

        // The 1.2 s delay lets the smoke's 0.7 s grow finish before the first question.
        Invoke("putQLvl1", 1.2f);
    }

    private void putQLvl1() {
        monkeyHead.GetComponent<ObjectSequence>().setCurrentChildIndex(0);
        allSelected = new List<GameObject>();
        frames = new List<int>();
        // allSame is how many objects show the target category; corNr is then drawn with allSame
        // as its upper bound, so enough matching objects exist.
        Randomizer objRandomizer = new Randomizer(3, 9);
        int allSame = objRandomizer.getRandom();
        Debug.Log("allSame: " + allSame);
        Randomizer numberRand = new Randomizer(2, allSame);
        corNr = numberRand.getRandom();
        corObj = objRandLvl1.getRandom();
        Debug.Log("corObj: " + corObj);
        // For a large allSame, every object shows the target category and corNr is redrawn between
        // 6 and 9, so the round only tests counting; e.g. allSame 8 gives ten matching frames.
        if (allSame > 6) {
            numberRand = new Randomizer(6, 9);
            corNr = numberRand.getRandom();
            for (int i = 0; i < lvl1Objects.Length; i++) {
                // Category 3 is spread over frames drawn from Randomizer(3, 8), and checkLvl1
                // accepts any of them as a frame of 3 or more.
                if (corObj != 3) {
                    frames.Add(corObj);
                }
                else {
                    Randomizer rand = new Randomizer(3, 8);
                    int f = rand.getRandom();
                    frames.Add(f);
                }
            }
        }
        
        else {
            for (int i = 0; i < allSame; i++) {
                if (corObj != 3) {
                    frames.Add(corObj);
                }
                else {
                    Randomizer rand = new Randomizer(3, 8);
                    int f = rand.getRandom();
                    frames.Add(f);
                }
            }

            // other is redrawn until it differs from corObj, so filler objects never match; e.g.
            // corObj 1 with allSame 4 gives four frames of 1 and six of another category.
            Randomizer rand1 = new Randomizer(0, 3);
            int other = rand1.getRandom();
            while (other == corObj) {
                other = rand1.getRandom();
            }
            for (int i = allSame; i < lvl1Objects.Length; i++) {
                if (other != 3) {
                    frames.Add(other);
                }
                else {
                    Randomizer rand = new Randomizer(3, 8);
                    int f = rand.getRandom();
                    frames.Add(f);
                }
            }

        }
        Debug.Log("corNr: " + corNr);


        // Shuffling scatters the matches; frames must hold one entry per object in lvl1Objects.
        ArrayUtils.randomizeList(ref frames);
        
        for (int i = 0; i < lvl1Objects.Length; i++) {
            lvl1Objects[i].GetComponent<ObjectSequence>().CurrentChildIndex = (uint)frames[i];
            lvl1Objects[i].transform.position = initPos[i];
            // Each object starts growing 0.05 s after the previous one.
            lvl1Objects[i].transform.DOScale(new Vector3(1, 1, 0), 0.3f).SetEase(Ease.Linear).SetDelay(0.05f * i);
        }

        // Question chain: the number clip plays, then nextSound plays the object clip after it,
        // then click enables selection.
        Invoke("nextSound", sManager.Play(nrSound[corNr - 2]).Sound.Length);
    }

    private void nextSound() {
        Invoke("click", sManager.Play(lvl1Sound[corObj]).Sound.Length);
    }

    private void click() {
        canClick = true;
    }

    private void selector(GameObject target, MouseEventType type) {
        if (type == MouseEventType.CLICK && canClick) {

            sManager.Play(clickFXClip);

            GameObject clickObj = Instantiate(clickEffect);
            clickObj.transform.position = target.transform.position;

            // The clicked object's index locates its marker in circles.
            int tarIndex = 0;
            if (curLevel == 0)
                tarIndex = System.Array.IndexOf(lvl1Objects, target);
            else
                tarIndex = System.Array.IndexOf(lvl2Objects, target);

            // Any change of selection arms doBadClick again, so the next wrong check is sounded.
            canDoBadClick = true;
            // Clicking an unmarked object adds a marker and selects it; clicking a marked one
            // removes both.
            if (circles[tarIndex] == null) {
                GameObject go = Instantiate(circle);
                go.transform.position = target.transform.position;
                circles[tarIndex] = go;
                allSelected.Add(target);
            }
            else {
                Destroy(circles[tarIndex]);
                allSelected.Remove(target);
            }

            // The check button responds only while at least one object is selected.
            if (allSelected.Count < 1)
                canClickOnCheck = false;
            else
                canClickOnCheck = true;
        }
    }

    private void checkLvl1(GameObject target, MouseEventType type) {
        if (type == MouseEventType.CLICK && canClickOnCheck) {

           
            // The count must equal corNr first, then every pick must show corObj, or any frame of
            // 3 or more when corObj is 3; e.g. corNr 4 with frames 5, 3, 7, 4 passes for corObj 3.
            if (allSelected.Count == corNr) {
                bool found = true;
                for (int i = 0; i < allSelected.Count; i++) {
                    if (corObj != 3) {
                        if (allSelected[i].GetComponent<ObjectSequence>().CurrentChildIndex != corObj)
                            found = false;
                    }
                    else {
                        if (corObj == 3 && allSelected[i].GetComponent<ObjectSequence>().CurrentChildIndex < 3)
                            found = false;
                    }
                }
                if (found) {
                    Debug.Log("ok");
                    monkeyHead.GetComponent<ObjectSequence>().setCurrentChildIndex(1);

                    // Clearing both flags freezes input while the picks fly to the bag and the
                    // next round loads.
                    canClickOnCheck = false;
                    canClick = false;
                    for (int i = 0; i < allSelected.Count; i++) {
                        allSelected[i].transform.DOMove(new Vector3(bagPos.transform.position.x, bagPos.transform.position.y, 0), 0.3f).SetEase(Ease.Linear);
                        allSelected[i].transform.DOScale(new Vector3(0.5f, 0.5f, 0), 0.3f).SetEase(Ease.Linear);
                    }
                    Invoke("effectMaker", 0.3f);
                    for (int i = 0; i < circles.Length; i++) {
                        Destroy(circles[i]);
                    }

                    counter++;
                    globCounter++;
                    // The fourth correct round ends level one: objects shrink at 0.4 s, the smoke
                    // shrinks from 1 s to 1.5 s, and doGameLvl2 runs at 1.5 s.
                    if (counter == 4) {
                        Debug.Log("next level");
                        Invoke("scaleItDown", 0.4f);
                        smoke.transform.DOScale(new Vector3(0, 0, 0), 0.5f).SetEase(Ease.Linear).SetDelay(1);
                        Invoke("doGameLvl2", 1.5f);
                    }
                    else {
                        Invoke("scaleItDown", 0.4f);
                        // At 1.2 s the shrink has ended, since the last object finishes at 0.4 +
                        // 0.45 + 0.3 = 1.15 s.
                        Invoke("putQLvl1", 1.2f);
                    }
                       
                }
                else {
                    // Monkey frame 2 marks a failure, frame 1 a success, and frame 0 is restored
                    // by each putQ.
                    monkeyHead.GetComponent<ObjectSequence>().setCurrentChildIndex(2);
                    Debug.Log("not ok objects");
                    doBadClick();
                }
                    
			}
			else{
                monkeyHead.GetComponent<ObjectSequence>().setCurrentChildIndex(2);
                Debug.Log("not ok number");
                doBadClick();


            }
				
		}
	}

    private void doBadClick() {

        // Repeated wrong checks without a change of selection make no sound and count nothing.
        if (!canDoBadClick)
            return;

        canDoBadClick = false;

        if (!sManager.IsPlaying(badFXClip))
            sManager.Play(badFXClip);

        // badGlobCountList records each round already counted, so badClicks rises once per round;
        // e.g. three wrong checks in round 2 add one.
        if (!badGlobCountList.Contains(globCounter)) {
            badClicks++;
            badGlobCountList.Add(globCounter);
            Debug.Log("Counted bad click");
        }
    }


    private void effectMaker() {
        sManager.Play(goodFXClip);
        GameObject efObj = Instantiate(starsEffect);
        // The stars appear 1.256 units above the bag where the picks land.
        efObj.transform.position = new Vector3(bagPos.transform.position.x , bagPos.transform.position.y + 1.256f, 0);
    }

    private void scaleItDown() {
        for (int i = 0; i < lvl1Objects.Length; i++) {
            lvl1Objects[i].transform.DOScale(new Vector3(0, 0, 0), 0.3f).SetEase(Ease.Linear).SetDelay(0.05f * i);
        }
    }

    //Level2
    private void doGameLvl2() {
        for (int i = 0; i < levels.Length; i++) {
            levels[i].SetActive(false);
        }
        // Level-one handlers are removed by the same index, so lvl1Objects must be at least as
        // long as lvl2Objects; initPos now holds level-two positions.
        for (int i = 0; i < lvl2Objects.Length; i++) {
            initPos[i] = lvl2Objects[i].transform.position;
            lvl2Objects[i].transform.localScale = new Vector3(0, 0, 0);
            lvl1Objects[i].GetComponent<MouseEventSystem>().MouseEvent -= selector;
            lvl2Objects[i].AddComponent<MouseEventSystem>().MouseEvent += selector;
        }
        // curLevel 1 sends selector and replaySound to the level-two array and sound chain.
        curLevel = 1;
        counter = 0;

        checkBtn.GetComponent<MouseEventSystem>().MouseEvent -= checkLvl1;
        // GetOrAddComponent reuses the check button's existing event component, so only the
        // handler changes.
        checkBtn.GetOrAddComponent<MouseEventSystem>().MouseEvent += checkLvl2;

        levels[1].SetActive(true);
        smoke.transform.DOScale(new Vector3(1, 1, 0), 0.7f).SetEase(Ease.Linear);
        Invoke("putQLvl2", 1.2f);
    }

    private void putQLvl2() {
        allSelected = new List<GameObject>();
        frames = new List<int>();
        monkeyHead.GetComponent<ObjectSequence>().setCurrentChildIndex(0);
        // As in level one, corNr is drawn with allSame as its upper bound.
        Randomizer numberRandomizer = new Randomizer(3, 6);
        int allSame = numberRandomizer.getRandom();
        Randomizer numberRand = new Randomizer(2, allSame);
        corNr = numberRand.getRandom();
        Debug.Log("corNr: " + corNr);
        corObj = objRandLvl2.getRandom();
        Debug.Log("corObj: " + corObj);
        corColorNr = colorRand.getRandom();
        Debug.Log("corColorNr: " + corColorNr);
        // Range(0, 10) yields 0 to 9, so half the rounds vary the shapes under one colour and half
        // vary the colours of one shape.
        if (UnityEngine.Random.Range(0, 10) < 5) {
            Randomizer otherRand = new Randomizer(0, 2);
            int rand = otherRand.getRandom();
            // The first allSame entries get corObj and the rest another shape; every object is
            // then tinted with the target colour, so only shape separates matches.
            for (int i = 0; i < lvl2Objects.Length; i++) {
                if (i < allSame)
                    frames.Add(corObj);
                else {
                    do {
                        rand = otherRand.getRandom();
                    } while (rand == corObj);
                    frames.Add(rand);
                }
            }
            ArrayUtils.randomizeList(ref frames);
            for (int i = 0; i < lvl2Objects.Length; i++) {
                lvl2Objects[i].GetComponent<ObjectSequence>().setCurrentChildIndex(frames[i]);
                // The tint goes on the _2dxFX_Color under the current frame only, so the frame
                // must be set before it.
                lvl2Objects[i].GetComponent<ObjectSequence>().CurrentChild.GetComponentInChildren<_2dxFX_Color>()._Color = allColors[corColorNr];
            }
        }
        else {
            List<int> colorList = new List<int>();
            Randomizer colorRandomizer = new Randomizer(0, 5);
            int rand = colorRandomizer.getRandom();
            for (int i = 0; i < lvl2Objects.Length; i++) {
                // Every object shows corObj; the first allSame colours are the target and the rest
                // are redrawn until they differ, e.g. corColorNr 2 with allSame 4 gives four
                // objects of colour 2.
                lvl2Objects[i].GetComponent<ObjectSequence>().setCurrentChildIndex(corObj);
                if (i < allSame)
                    colorList.Add(corColorNr);
                else {
                    do {
                        rand = colorRandomizer.getRandom();
                    } while (rand == corColorNr);
                    colorList.Add(rand);
                }
            }

            ArrayUtils.randomizeList(ref colorList);

            for (int i = 0; i < lvl2Objects.Length; i++) {
                lvl2Objects[i].GetComponent<ObjectSequence>().CurrentChild.GetComponentInChildren<_2dxFX_Color>()._Color = allColors[colorList[i]];

            }
        }

        for (int i = 0; i < lvl2Objects.Length; i++) { 
            lvl2Objects[i].transform.position = initPos[i];
           
            lvl2Objects[i].transform.DOScale(new Vector3(1, 1, 0), 0.3f).SetEase(Ease.Linear).SetDelay(0.05f * i);
        }

        // Level-two chain: the number clip plays, then nextSound1 plays the shape clip, nextSound2
        // the colour clip, and click enables selection.
        Invoke("nextSound1", sManager.Play(nrSound[corNr - 2]).Sound.Length);
    }

    private void nextSound1() {
        Invoke("nextSound2", sManager.Play(lvl2Sound[corObj]).Sound.Length);
    }

    private void nextSound2() {
        Invoke("click", sManager.Play(colorSound[corColorNr]).Sound.Length);
    }


    private void checkLvl2(GameObject target, MouseEventType type) {
        if (type == MouseEventType.CLICK && canClickOnCheck) {
            // Any pick whose frame or colour differs fails at once; otherwise tempCounter equals
            // the pick count and must equal corNr. Colours are compared by value with allColors,
            // so its entries must stay distinct.
            int tempCounter = 0;
            for (int i = 0; i < allSelected.Count; i++) {
                if (allSelected[i].GetComponent<ObjectSequence>().CurrentChildIndex == corObj && allSelected[i].GetComponent<ObjectSequence>().CurrentChild.GetComponentInChildren<_2dxFX_Color>()._Color == allColors[corColorNr])
                    tempCounter++;
                else {
                    monkeyHead.GetComponent<ObjectSequence>().setCurrentChildIndex(2);
                    Debug.Log("not ok");
                    doBadClick();
                    return;
                }
            }
            if (tempCounter == corNr) {
                Debug.Log("ok");
                monkeyHead.GetComponent<ObjectSequence>().setCurrentChildIndex(1);
                canClickOnCheck = false;
                canClick = false;
                for (int i = 0; i < allSelected.Count; i++) {
                    allSelected[i].transform.DOMove(new Vector3(bagPos.transform.position.x, bagPos.transform.position.y, 0), 0.3f).SetEase(Ease.Linear);
                    allSelected[i].transform.DOScale(new Vector3(0.5f, 0.5f, 0), 0.3f).SetEase(Ease.Linear);
                }
                Invoke("effectMaker", 0.3f);
                for (int i = 0; i < circles.Length; i++) {
                    Destroy(circles[i]);
                }
                globCounter++;

                counter++;
                // The fifth correct round ends the game after 1.5 s without shrinking the objects.
                if (counter == 5) {
                    Invoke("doEndGameGood", 1.5f);
                }
                else {
                    Invoke("scaleItDown2", 0.4f);
                    Invoke("putQLvl2", 1.2f);
                }
                    
            }
            else {
                Debug.Log("not ok");
                doBadClick();
                monkeyHead.GetComponent<ObjectSequence>().setCurrentChildIndex(2);
            }
               
        }
    }

    private void doEndGameGood() {
        // 9 equals the four level-one and five level-two rounds, and badClicks holds at most one
        // per round.
        StarCounter.setAnswers(9, badClicks);
        Navigator.getInstance().LoadLevel("StarsView");
    }

    private void scaleItDown2() {
        for (int i = 0; i < lvl2Objects.Length; i++) {

            lvl2Objects[i].transform.DOScale(new Vector3(0, 0, 0), 0.3f).SetEase(Ease.Linear).SetDelay(0.05f * i);

        }
    }
}
