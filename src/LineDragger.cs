/*
 * Runs one path-drawing level. The player drags the path's intermediate points, and Play then
 * moves the animal along the resulting curve with a tween. An object in obstacles hides the
 * animal, pauses the tween and reports failure through LevelDone. Any other trigger contact is
 * hidden as a collected starfish. When the tween completes, the level succeeds only if no starfish
 * is still active. Once a tween exists, dragging is refused and Play and Pause act on that same
 * tween.
 */
using System;
using DG.Tweening;
using EduUtils.Common;
using EduUtils.Events;
using EduUtils.GameUtil;
using EduUtils.Visual;
using UnityEngine;
using UnityEngine.Events;
using EduUtils.Sound;
using EduUtils.Events.EventComponents;

public class LineDragger : MonoBehaviour
{
    #region
    public event UnityAction<bool> LevelDone;

    public ObjectSequence animal;

    public PathCreator creator;
    public GameObject[] starfish;
    public GameObject[] obstacles;
    public ParticleSystemCleaner badEffectprefab;

    [ReadOnlyAttribute]
    public GameObject dragTarget;

    /// <summary>
    /// Null before the first Play and after completion. While it is set, dragging is refused and
    /// Play resumes instead of starting over.
    /// </summary>
    private Tweener pathTween;

    public AudioClip goodFX;
    public AudioClip badFX;

    private SoundManager sManager;
    private SoundClip goodFXClip;
    private SoundClip badFXClip;
    #endregion
    private void Start()
    {
        #region
        sManager = SoundManager.getInstance();
        goodFXClip = sManager.addSound(goodFX, "SFX");
        badFXClip = sManager.addSound(badFX, "SFX");
        animal.gameObject.AddComponent<ColliderEventSystem>().TriggerEntered += this.animalCollision;
        foreach (Transform tr in creator.IntermediateObject)
        {
            tr.gameObject.AddComponent<MouseEventSystem>().MouseEvent += this.dragableMouseDown;
        }
        #endregion
    }

    private void animalCollision(ColliderEventSystem trigger, Collider2D other)
    {
        #region
        // With no obstacle list, every trigger contact counts as a starfish.
        if (obstacles == null)
        {
            other.gameObject.SetActive(false);
            Debug.Log("Collected starfish");
            sManager.Play(goodFXClip);
            return;
        }

        if (obstacles.Length == 0)
        {
            other.gameObject.SetActive(false);
            Debug.Log("Collected starfish");
            sManager.Play(goodFXClip);
            return;
        }

        // Any contact that is not in obstacles is hidden and counted as collected.
        if (Array.IndexOf(obstacles, other.gameObject) == -1)
        {
            other.gameObject.SetActive(false);
            Debug.Log("Collected starfish");
            sManager.Play(goodFXClip);
            return;
        }

        Debug.Log("Hit obstacle");
        // Hiding the animal makes later Play and Pause calls return early. Failure is reported
        // before the effect is spawned at the animal's position.
        animal.gameObject.SetActive(false);
        this.pathTween.Pause();
        badEffectDone();
        GameObject.Instantiate(badEffectprefab.gameObject, animal.transform.position, new Quaternion());
        #endregion
    }

    private void badEffectDone()
    {
        if (this.LevelDone != null)
        {
            LevelDone.Invoke(false);
        }
    }

    private void dragableMouseDown(GameObject target, MouseEventType type)
    {
        #region
        if (type == MouseEventType.DOWN)
        {
            if (this.pathTween == null)
            {
                // Dragging only works before the first Play.
                this.creator.genPath = true;
                this.dragTarget = target;
            }
        }
        #endregion
    }

    // Update is called once per frame
    private void Update()
    {
        #region
        if (this.dragTarget != null)
        {
            // Follows the pointer in world space, with z set to 0 to stay on the 2D plane.
            Vector3 mousePos = EDUCam.Instance.attachedCamera.ScreenToWorldPoint(EDUCam.Instance.mousePosition);
            mousePos.z = 0f;
            this.dragTarget.transform.position = mousePos;
        }

        if (Input.GetMouseButtonUp(0) || Input.GetMouseButtonUp(1) || Input.GetMouseButtonUp(2))
        {
            this.dragTarget = null;
            // On release, creator.Update runs once more while genPath is still true, and only then
            // is genPath turned off.
            creator.Update();
            this.creator.genPath = false;
        }

        #endregion
    }

    public void Play()
    {
        #region
        if (animal.gameObject.activeSelf == false)
        {
            return;
        }

        if (this.pathTween == null)
        {
            creator.setGrayscale();
            animal.transform.position = this.creator.startObject.position;
            // An 8 s Catmull-Rom tween through getRealPath's points, in top-down 2D mode with path
            // resolution 31. It looks ahead 0.1 along the path, uses a linear ease, and calls
            // doneTween when it ends.
            this.pathTween = animal.transform.DOPath(this.creator.getRealPath(), 8, PathType.CatmullRom, PathMode.TopDown2D, 31).SetLookAt(0.1f).SetEase(Ease.Linear).OnComplete(this.doneTween);
        }
        else
        {
            this.pathTween.Play();
        }
        // The swim animation plays on both start and resume, and Pause switches it back to idle.
        animal.CurrentChild.GetComponent<Animator>().Play("swim");
        #endregion
    }

    public void Pause()
    {
        #region
        if (animal.gameObject.activeSelf == false)
        {
            return;
        }

        animal.CurrentChild.GetComponent<Animator>().Play("idle");
        // pathTween is null before the first Play and once the path is done.
        if (this.pathTween != null)
        {
            this.pathTween.Pause();
        }
        #endregion
    }

    private void doneTween()
    {
        // Cleared first so a later Play builds a new tween.
        this.pathTween = null;

        bool good = true;
        // Any starfish still active fails the level. For example, collecting two of three gives
        // false.
        foreach(GameObject starObj in starfish)
        {
            if(starObj.activeSelf == true)
            {
                good = false;
            }
        }

        if (this.LevelDone != null)
        {
            this.LevelDone.Invoke(good);
        }
    }
}
