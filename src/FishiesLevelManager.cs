/*
 * Steps through a sequence of card rounds and path-drawing rounds given by the types array,
 * advancing levelIndex on each success. renderLevel hides the card level or destroys the previous
 * path instance, then shows the level for the current type. For a path round it instantiates
 * levels[funLevelIndex]. Past the end of types it sends the mistake count to the results scene.
 * BooringLevel.CardClick and each instance's LevelDone feed results back, while the play, stop and
 * restart buttons drive the current path level.
 */
using EduUtils.Events;
using System;
using System.Collections.Generic;
using EduUtils.GameUtil;
using EduUtils.Interface.Navigation;
using EduUtils.Sound;
using UnityEngine;
using UnityEngine.SceneManagement;

public class FishiesLevelManager : MonoBehaviour
{
    #region
    public LineDragger[] levels;
    public GameObject playButton;
    public GameObject restartButton;
    public GameObject stopButton;
    public BooringLevel booringLevel;
    /// <summary>
    /// Counts only completed path levels, so it indexes levels apart from levelIndex. For example,
    /// types BOORING, FUN, BOORING, FUN use levels[0] and then levels[1].
    /// </summary>
    public int funLevelIndex = 0;
    /// <summary>
    /// Position in types. Reaching types.Length ends the game in renderLevel.
    /// </summary>
    public int levelIndex = 0;
    public enum LevelType
    {
        BOORING, FUN
    }

    public LevelType[] types;

    public LevelType currentLevelType
    {
        get
        {
            // Only valid while levelIndex < types.Length, so the button handlers check that first.
            return types[levelIndex];
        }
    }

    [ReadOnlyAttribute]
    public GameObject currentLevel;
    public bool canClick = true;
    public AudioClip bg;
    public AudioClip goodFX;
    public AudioClip badFX;

    private SoundManager sManager;
    private SoundClip bgClip;
    private SoundClip goodFXClip;
    private SoundClip badFXClip;

    private LineDragger currentFunLevel;
    /// <summary>
    /// Mistakes sent to StarCounter. This is each dispatched wrong card pick plus the first failure
    /// of each path level.
    /// </summary>
    private int badClicks = 0;
    /// <summary>
    /// funLevelIndex values that have already counted a failure, so retrying a failed path level
    /// adds at most one mistake.
    /// </summary>
    private List<int> badLevelsList = new List<int>();

    #endregion

    private void Awake()
    {
        #region
        SoundManager.reset();
        sManager = SoundManager.getInstance();
        bgClip = sManager.addSound(bg, "BACKGROUND");
        goodFXClip = sManager.addSound(goodFX, "SFX");
        badFXClip = sManager.addSound(badFX, "SFX");
        sManager.getLayerByName("BACKGROUND").Volume = 0.126f;
        sManager.Play(bgClip).loop = true;

        playButton.AddComponent<MouseEventSystem>().MouseEvent += this.playButonClick;

        restartButton.AddComponent<MouseEventSystem>().MouseEvent += this.restartButtonClick;

        stopButton.AddComponent<MouseEventSystem>().MouseEvent += this.stopButtonClick;

        // Subscribed before renderLevel so the first card round can already report.
        booringLevel.CardClick += BooringLevel_CardClick;

        this.renderLevel();
        #endregion
    }

    private void renderLevel()
    {
        #region
        if(currentLevel != null)
        {
            // The card level is reused and only hidden, while path levels are instances that are
            // destroyed, so every render of a path round builds a fresh instance.
            if(currentLevel.GetComponent<BooringLevel>() != null)
            {
                currentLevel.SetActive(false);
            }
            else
            {
                Destroy(currentLevel);
            }
        }

        if (levelIndex < this.types.Length)
        {
            if (currentLevelType == LevelType.BOORING)
            {
                // It was hidden above if it was the previous level, so activating it below runs
                // BooringLevel.OnEnable and draws a new target.
                currentLevel = booringLevel.gameObject;
            }
            else
            {
                currentFunLevel = Instantiate(levels[funLevelIndex]);
                currentFunLevel.LevelDone += this.funLevelDone;

                currentLevel = currentFunLevel.gameObject;

                // The path level's animal is set to the same child index as the last card target.
                this.currentFunLevel.animal.setCurrentChildIndex(booringLevel.cardRandom.randomRule.getLastBlock() - 1);
                // A new path level starts paused, so only the play button is shown.
                playButton.SetActive(true);
                stopButton.SetActive(false);
            }

            currentLevel.SetActive(true);
        }
        else
        {
            Debug.Log("End game!");
            // Reports 20 as the answer total together with the mistake count.
            StarCounter.setAnswers(20, badClicks);
            Navigator.getInstance().LoadLevel("StarsView");
            canClick = false;
        }
        #endregion
    }

    private void BooringLevel_CardClick(bool good)
    {
        #region
        if (good == true)
        {
            ++levelIndex;
            this.renderLevel();
        }
        else
        {
            // A wrong pick leaves levelIndex unchanged, so the same card level stays up for
            // another try.
            ++badClicks;
        }
        #endregion
    }

    private void funLevelDone(bool good)
    {
        #region
        
        if (good == true)
        {
            Debug.Log("level finish good");
            sManager.Play(goodFXClip);
            // Only success moves to the next prefab. On failure renderLevel rebuilds the same one.
            ++levelIndex;
            ++funLevelIndex;
        }
        else
        {
            Debug.Log("level finish bad");
            sManager.Play(badFXClip);
            if(badLevelsList.Contains(funLevelIndex) == false)
            {
                badLevelsList.Add(funLevelIndex);
                ++badClicks;
            }
        }

        // Delays the switch by 1 s. On failure this call replaces the failed instance with a new
        // copy.
        Invoke("renderLevel", 1f);
        #endregion
    }

    private void stopButtonClick(GameObject target, MouseEventType type)
    {
        if (type == MouseEventType.CLICK)
        {
            if (levelIndex < types.Length && currentLevelType == LevelType.FUN)
            {
                currentFunLevel.Pause();
                stopButton.SetActive(false);
                playButton.SetActive(true);
            }
        }
    }

    private void restartButtonClick(GameObject target, MouseEventType type)
    {
        if(type == MouseEventType.CLICK)
        {
            if(levelIndex < types.Length && currentLevelType == LevelType.FUN && canClick == true)
            {
                // Rebuilds the current path level from its prefab. canClick turns false at the end
                // of the game, which blocks this.
                this.renderLevel();
            }

        }
    }

    private void playButonClick(GameObject target, MouseEventType type)
    {
        if(type == MouseEventType.CLICK)
        {
            if(levelIndex < types.Length && currentLevelType == LevelType.FUN)
            {
                currentFunLevel.Play();
                stopButton.SetActive(true);
                playButton.SetActive(false);
            }
        }
    }
}
