/*
 * Runs a card-choice round. On enable it picks a target, sets each card to a random child, speaks
 * the target's voice clip and unlocks input. A click on a card compares the child it shows with
 * the target, plays a good or bad effect, and disables that card's mouse handler. After the effect
 * it reports through CardClick, except when the card is already in badClicksList, where it only
 * unlocks input. Start registers sounds and handlers once. OnEnable calls Start first when needed,
 * so the handler array exists before it is re-enabled.
 */
using System;
using System.Collections.Generic;
using EduUtils.GameUtil;
using EduUtils.Events;
using EduUtils.Visual;
using UnityEngine;
using UnityEngine.Events;
using EduUtils.Sound;
using EduUtils.Events.EventComponents;

public class BooringLevel : MonoBehaviour
{
    #region
    /// <summary>
    /// Raised with true for a correct pick once the feedback sound allows. cardClick ignores clicks
    /// entirely while nothing is subscribed.
    /// </summary>
    public event UnityAction<bool> CardClick;

    public ObjectSequence[] cards;
    [ReadOnlyAttribute]
    public bool canClick = true;
    /// <summary>
    /// getLastBlock() on its randomRule, minus one, is used everywhere as the target child index.
    /// For example, a reported block of 3 means child index 2.
    /// </summary>
    public Randomizer cardRandom = new Randomizer(1, 4);
    private bool lastGood;

    public AudioClip[] animalS = new AudioClip[4];
    public AudioClip goodFX;
    public AudioClip badFX;

    private SequenceMouseEvent[] mouseEventComponents;

    /// <summary>
    /// Guards Start so sound registration and handler subscription happen once, whichever of Unity
    /// or OnEnable calls it first.
    /// </summary>
    private bool started;

    private SoundClip[] animalSounds = new SoundClip[4];

    private SoundManager sManager;
    private SoundClip goodFXClip;
    private SoundClip badFXClip;

    private AudibleSound curSound;

    public GameObject replayBtn;

    /// <summary>
    /// Cards answered wrongly in the current round. OnEnable recreates it.
    /// </summary>
    private List<ObjectSequence> badClicksList;

    #endregion
    private void Start()
    {
        #region
        if (started)
        {
            return;
        }

        sManager = SoundManager.getInstance();

        goodFXClip = sManager.addSound(goodFX, "SFX");
        badFXClip = sManager.addSound(badFX, "SFX");

        animalSounds = sManager.addSounds(animalS, "VOICE").ToArray();

        // The started guard keeps this subscription and the card subscriptions below from being
        // added twice.
        replayBtn.GetOrAddComponent<MouseEventSystem>().MouseEvent += this.soundReplay;

        mouseEventComponents = new SequenceMouseEvent[cards.Length];
        for (int i = 0; i < cards.Length; ++i)
        {
            SequenceMouseEvent mouseEvents = cards[i].gameObject.GetOrAddComponent<SequenceMouseEvent>();
            mouseEventComponents[i] = mouseEvents;
            mouseEvents.MouseEvent += this.cardClick;
        }

        started = true;
        #endregion
    }

    private void soundReplay(GameObject target, MouseEventType type)
    {
        if (type == MouseEventType.CLICK)
        {
            if(canClick == true)
            {
                if (curSound != null)
                {
                    curSound.Stop();
                }
                Debug.Log("Enter");
                // Finds the VOICE clip by the name of the target child on the first card, so clip
                // names must match those child names.
                curSound = sManager.getLayerByName("VOICE").getSoundByName(cards[0].children[cardRandom.randomRule.getLastBlock() - 1].name).Play();
            }
        }
    }

    private void cardClick(ObjectSequence target, MouseEventType type)
    {
        #region
        if (type == MouseEventType.CLICK && canClick == true)
        {
            if (this.CardClick != null)
            {
                canClick = false;
                // Correct when the clicked card currently shows the target child index.
                lastGood = (target.CurrentChildIndex == (cardRandom.randomRule.getLastBlock() - 1)); 
                if (lastGood == true)
                {
                    Debug.Log("good click");
                    // nextStep fires 0.8 s before the good sound ends. For example, a 2 s clip
                    // dispatches at 1.2 s.
                    Invoke("nextStep", sManager.Play(goodFXClip).Sound.Length - 0.8f);
                }
                else
                {
                    Debug.Log("bad click");
                    // Only the first wrong click on a card is dispatched, so the listener counts
                    // that card's mistake once.
                    if(badClicksList.Contains(target) == false)
                    {
                        badClicksList.Add(target);
                        Invoke("nextStep", sManager.Play(badFXClip).Sound.Length);
                    }
                    else
                    {
                        Invoke("nextStepNoDispatch", sManager.Play(badFXClip).Sound.Length);
                    }
                }

                // The clicked card stays unclickable until OnEnable re-enables every card.
                target.gameObject.GetComponent<SequenceMouseEvent>().enabled = false;
            }

        }
        #endregion
    }

    private void nextStep()
    {
        // Listeners run before input is unlocked, so a listener that deactivates this level does
        // so while canClick is still false.
        CardClick.Invoke(lastGood);
        canClick = true;
    }

    private void nextStepNoDispatch()
    {
        canClick = true;
    }

    private void OnEnable()
    {
        #region
        // Unity calls OnEnable before Start, so the first activation runs Start here to fill
        // mouseEventComponents.
        if (started == false)
        {
            this.Start();
        }

        badClicksList = new List<ObjectSequence>();

        canClick = true;
        Randomizer randomCard = new Randomizer(1, 4);
        // Draws the new target before it is logged and spoken.
        cardRandom.getRandom();
        Debug.Log("Asking for:" + cards[0].children[cardRandom.randomRule.getLastBlock() - 1].name);
        // Speaks the target at once. soundReplay does not use its target argument.
        soundReplay(null, MouseEventType.CLICK);
        foreach (ObjectSequence card in cards)
        {
            // Each card gets its own random child, independent of the target and of the other
            // cards.
            card.setCurrentChildIndex(randomCard.getRandom() - 1);
        }

        foreach(SequenceMouseEvent mouseEvent in mouseEventComponents)
        {
            mouseEvent.enabled = true;
        }
        #endregion
    }
}
