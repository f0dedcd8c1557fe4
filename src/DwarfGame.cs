/*
 * Runs a color-listening game: dwarfs get random shirt, pants and shoes colors, and a voice clip
 * names one or two colored items of one dwarf, which the player must click. Start registers the
 * sounds and click handlers, then calls MakeDwarfs and askQ. A correct click opens that dwarf's
 * eyes and plays a particle effect, and when the effect ends goodEffectDone calls askQ for the
 * next question. askQ moves to level 1 once every dwarf's eyes are open, and after level 1 it
 * reports the bad clicks and loads StarsView. The canClick flag blocks input until the delayed
 * click() runs after each question.
 */
using System.Collections.Generic;
using EduUtils.Events;
using EduUtils.GameUtil;
using EduUtils.Interface.Navigation;
using EduUtils.Sound;
using UnityEngine;

public class DwarfGame : MonoBehaviour {
    [System.Serializable]
    public struct DwarfColor {
        public float red;
        public float green;
        public float blue;
        public string name;

        public DwarfColor(float red, float green, float blue, string name) {
            this.red = red;
            this.green = green;
            this.blue = blue;
            this.name = name;
        }

        /// <summary>
        /// Two colors are equal when red, green and blue match; the name is not compared.
        /// </summary>
        public override bool Equals(object obj) {
            DwarfColor otherDC = (DwarfColor) obj;
            return otherDC.red == red && green == otherDC.green && blue == otherDC.blue;
        }

        public override int GetHashCode() {
            // Uses only the color components, so colors that are equal under Equals get equal
            // hashes; for example (1, 0.5, 0.5) gives 0 + 2 = 2.
            return Mathf.RoundToInt(red * green * blue * blue) + Mathf.RoundToInt(red + green + blue);
        }
    }

    public Dwarf[] dwarfs;
    public DwarfColor[] predefColors;
    private Randomizer dwarfRandom;
    public Dwarf selectedDwarf;
    public int currentLevel = 0;
    /// <summary>
    /// Gates both dwarf clicks and the replay button.
    /// </summary>
    [ReadOnly] public bool canClick = false;
    public AudioClip bg, goodFX, badFX;
    public GameObject replayBtn;
    public AudioClip[] allS;
    private SoundManager sManager;
    private SoundClip goodFXClip, badFXClip, bgClip;
    private SoundClip[] allSounds;
    /// <summary>
    /// Recreated by askQ for each question, so each wrong dwarf is counted at most once per
    /// question.
    /// </summary>
    private List<Dwarf> badClicksList;
    /// <summary>
    /// Kept for the whole game and passed to StarCounter at the end.
    /// </summary>
    private int badClicks = 0;
    /// <summary>
    /// Voice clips of the current question, replayed by replaySound.
    /// </summary>
    private List<SoundClip> curSounds = new List<SoundClip>();
    private SoundPlaylist currentPlaylist;

    void Start() {
        SoundManager.reset();
        sManager = SoundManager.getInstance();
        goodFXClip = sManager.addSound(goodFX, "SFX");
        badFXClip = sManager.addSound(badFX, "SFX");
        bgClip = sManager.addSound(bg, "BACKGROUND");
        sManager.getLayerByName("BACKGROUND").Volume = 0.126f;
        sManager.Play(bgClip).loop = true;
        allSounds = sManager.addSounds(allS, "VOICE").ToArray();
        // Hooked up once for the whole scene.
        replayBtn.GetOrAddComponent<MouseEventSystem>().MouseEvent += replaySound;
        foreach(Dwarf d in dwarfs) {
            DwarfMouseEvent mouse = d.gameObject.AddComponent<DwarfMouseEvent>();
            mouse.MouseEvent += dwarfClick;
        }
        // Must run before askQ, which reads the colors set here and the dwarfRandom created here.
        MakeDwarfs();
        askQ();
    }

    /// <summary>
    /// Stops any playing question before restarting it, so clips do not overlap.
    /// </summary>
    private void replaySound(GameObject target, MouseEventType type) {
        if(type == MouseEventType.UP && canClick) {
            if(currentPlaylist != null)
                currentPlaylist.Stop();
            currentPlaylist = sManager.createPlaylist(curSounds);
            currentPlaylist.Play();
        }
    }

    private void dwarfClick(Dwarf target, MouseEventType type) {
        if(type == MouseEventType.UP && canClick) {
            if(selectedDwarf == target) {
                selectedDwarf.eyes.SetActive(true);
                selectedDwarf.goodEffect.attachedParticleSystem.Play();
                // Once the effect finishes, goodEffectDone asks the next question; canClick stays
                // false until then.
                selectedDwarf.goodEffect.ResetEvent();
                selectedDwarf.goodEffect.ParticleSystemDone += goodEffectDone;
                canClick = false;
                sManager.Play(goodFXClip);
            } else {
                // Dwarfs with open eyes were already found and are not counted as errors.
                if(!target.eyes.activeSelf) {
                    if(!badClicksList.Contains(target)) {
                        badClicksList.Add(target);
                        badClicks++;
                        Debug.Log("bad click!");
                        sManager.Play(badFXClip);
                    }
                }
            }
        }
    }

    private void goodEffectDone(ParticleSystemEvent target) {
        selectedDwarf.goodEffect.attachedParticleSystem.Stop();
        askQ();
    }

    public void MakeDwarfs() {
        // Randomizer values are used 1-based, which is why each index below subtracts 1.
        dwarfRandom = new Randomizer(1, 7);
        Dwarf.ElementType[] eTypes = {Dwarf.ElementType.SHIRT, Dwarf.ElementType.PANTS, Dwarf.ElementType.SHOES};
        if(currentLevel == 0) {
            foreach(Dwarf.ElementType t in eTypes) {
                Randomizer r = new Randomizer(1, predefColors.Length);
                foreach(var dwarf in dwarfs) {
                    dwarf.setColor(t, predefColors[(r.getRandom() - 1)]);
                    dwarf.eyes.SetActive(false);
                }
            }
        } else {
            // On level 1 one drawn value picks an element, via the randomizer's last block, that
            // is colored with getRandom(true).
            Randomizer levelRandom = new Randomizer(1, 3);
            int r = levelRandom.getRandom();
            foreach(Dwarf.ElementType t in eTypes) {
                Randomizer r2 = new Randomizer(1, predefColors.Length);
                foreach(var dwarf in dwarfs) {
                    if(t == (Dwarf.ElementType) (levelRandom.randomRule.getLastBlock() - 1)) {
                        dwarf.setColor(t, predefColors[(r2.getRandom(true) - 1)]);
                    } else {
                        dwarf.setColor(t, predefColors[(r2.getRandom() - 1)]);
                    }
                    dwarf.eyes.SetActive(false);
                }
            }
        }
    }

    private void askQ() {
        // Resets per-question bad clicks before anything else, including the end-of-game path.
        badClicksList = new List<Dwarf>();
        Randomizer r = new Randomizer(1, 3);
        bool allDone = true;
        foreach(Dwarf d in dwarfs) {
            if(!d.eyes.activeSelf) {
                allDone = false;
            }
        }
        if(allDone) {
            // Level 0 rolls over to level 1 with newly colored dwarfs; finishing level 1 ends the
            // game.
            if(currentLevel < 1) {
                currentLevel++;
                MakeDwarfs();
            } else {
                Debug.Log("end game good!");
                StarCounter.setAnswers(42, badClicks);
                Navigator.getInstance().LoadLevel("StarsView");
                return;
            }
        }
        curSounds = new List<SoundClip>();
        if(currentLevel == 0) {
            // dwarfRandom is shared across questions and only recreated by MakeDwarfs.
            selectedDwarf = dwarfs[dwarfRandom.getRandom() - 1];
            Dwarf.ElementType elementType = (Dwarf.ElementType) (r.getRandom() - 1);
            string eType = elementType.ToString();
            string selectedColor = selectedDwarf.elementColors[elementType].name;
            // Invoke calls click by name after the delay, so renaming click breaks input.
            Invoke("click", 2.3f);
            // Clip names join the color name and enum name, for example a color named "red" on
            // SHIRT gives "red_SHIRT".
            string soundString = selectedColor + "_" + eType;
            Debug.Log("ask for: " + selectedColor + " " + eType);
            curSounds.Add(sManager.getLayerByName("VOICE").getSoundByName(soundString));
            if(currentPlaylist != null)
                currentPlaylist.Stop();
            currentPlaylist = sManager.createPlaylist(curSounds);
            currentPlaylist.Play();
        } else {
            selectedDwarf = dwarfs[dwarfRandom.getRandom() - 1];
            Dwarf.ElementType elementType = (Dwarf.ElementType) (r.getRandom() - 1);
            string eType = elementType.ToString();
            string selectedColor = selectedDwarf.elementColors[elementType].name;
            // The second item is drawn from the same randomizer r, for the same dwarf.
            elementType = (Dwarf.ElementType) (r.getRandom() - 1);
            string eType2 = elementType.ToString();
            string selectedColor2 = selectedDwarf.elementColors[elementType].name;
            string soundString = selectedColor + "_" + eType;
            string soundString2 = selectedColor2 + "_" + eType2;
            Debug.Log("ask for: " + selectedColor + " " + eType + " and " + selectedColor2 + " " + eType2);
            curSounds.Add(sManager.getLayerByName("VOICE").getSoundByName(soundString));
            // The clip named "et" plays between the two item clips.
            curSounds.Add(sManager.getLayerByName("VOICE").getSoundByName("et"));
            curSounds.Add(sManager.getLayerByName("VOICE").getSoundByName(soundString2));
            if(currentPlaylist != null)
                currentPlaylist.Stop();
            currentPlaylist = sManager.createPlaylist(curSounds);
            currentPlaylist.Play();
            // The longer delay covers the three-clip question.
            Invoke("click", 4f);
        }
    }

    void click() {
        canClick = true;
    }
}

/// <summary>
/// Typed mouse event component so dwarfClick receives the clicked Dwarf directly.
/// </summary>
public class DwarfMouseEvent : GenericMouseEvent<Dwarf> { }
