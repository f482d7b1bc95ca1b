/*
 * Shows short feedback messages as a sprite that spins into place, drifts upward and fades out,
 * then stays hidden until the next queued message. Callers report events through updateCounter,
 * which queues message types at fixed counts, and Update plays the head of that queue once nothing
 * is on screen. PlayMessage starts three iTween tweens and arms a 2-second countdown, and
 * updateDeactivate restores the sprite when it runs out. The queue, the active flag and the
 * current type are shared by all these steps. init must run first: Update does nothing before it,
 * and the sprite and audio references come from it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class MessageController : MonoBehaviour
{
    public MessagesSound _sound;

    /// <summary>
    /// Left at its default of 0, so the type ids run from 0 to 4.
    /// </summary>
    public static int M_EXCELLENT;
    public static int M_GREAT = 1;
    public static int M_PERFECT = 2;
    public static int M_HAPPY_MOMENT = 3;
    public static int M_NO_MORE_MOVES = 4;

    private int _iType;
    public bool _bIsInited;
    public bool _bIsActive;
    /// <summary>
    /// Once PERFECT is queued this blocks every further queueing until resetCounter clears it.
    /// </summary>
    private bool _bEnableAdd;
    public bool _bDelayDeactivate;
    private float _fDelay;
    public int _iMessageConuter;
    private Color _cDefaultColor;
    private tk2dSprite _tk2dSprite;
    private Transform _transform;
    private AudioSource _audio;
    private GameConfig _configGame;
    /// <summary>
    /// -1 means no message is showing; Deactivate puts it back to -1.
    /// </summary>
    public int _iActualPlayingMess = -1;
    /// <summary>
    /// Holds boxed ints, so the values are read back through ToString and int.TryParse. Remove(int)
    /// drops only the first matching entry.
    /// </summary>
    private ArrayList _alMessList = new ArrayList();

    private void Start()
    {
    }

    private void Update()
    {
        if (!_bIsInited)
        {
            return;
        }
        if (_bDelayDeactivate)
        {
            updateDeactivate();
        }
        updateMessageBehaviour();
    }

    public void init(GameConfig _config)
    {
        if (_bIsInited)
        {
            return;
        }
        // The AudioSource is added at run time, so a prefab does not need one; the init guard
        // keeps a second call from adding another.
        gameObject.AddComponent<AudioSource>();
        _audio = GetComponent<AudioSource>();
        _audio.volume = 0.35f;
        _audio.playOnAwake = false;
        _bIsInited = true;
        _tk2dSprite = GetComponentInChildren<tk2dSprite>();
        _transform = transform;
        // Deactivate also clears _iActualPlayingMess to -1 while the message list is still empty.
        _cDefaultColor = _tk2dSprite.color;
        Deactivate();
    }

    public void updateCounter()
    {
        _iMessageConuter++;
        updateMessageCounter();
    }

    public void resetCounter()
    {
        _alMessList.Clear();
        _iMessageConuter = 0;
        _bEnableAdd = false;
    }

    public void PlayMessage(int _type)
    {
        _iType = _type;
        _iActualPlayingMess = _type;
        setSprite(_type);
        Activate();
        _cDefaultColor = _tk2dSprite.color;
        // Must follow setSprite and Activate: it takes this type out of the queue. _bIsActive is set
        // after it, so the next queued message waits until the 2-second deactivation ends.
        reset();
        _bIsActive = true;

        Hashtable args = new Hashtable();
        // Range(0, 100) returns 0 to 99, so each sign comes up on half the values. An even value
        // spins in from -180 degrees, an odd one from 180.
        if (UnityEngine.Random.Range(0, 100) % 2 == 0)
        {
            args.Add("from", -180f);
        }
        else
        {
            args.Add("from", 180f);
        }
        args.Add("to", 0f);
        args.Add("time", 0.9f);
        args.Add("easetype", iTween.EaseType.spring);
        args.Add("looptype", iTween.LoopType.none);
        args.Add("onupdate", "OnUpdateRotation");
        iTween.ValueTo(gameObject, args);

        args = new Hashtable();
        // Moves 7 units up, starting 0.6 s in. reset later puts the position back to zero.
        args.Add("amount", new Vector3(0f, 7f, 0f));
        args.Add("delay", 0.6f);
        if (_iType == M_NO_MORE_MOVES)
        {
            args.Add("time", 1.3f);
        }
        else
        {
            args.Add("time", 1f);
        }
        args.Add("easetype", iTween.EaseType.easeOutSine);
        args.Add("looptype", iTween.LoopType.none);
        iTween.MoveBy(gameObject, args);

        args = new Hashtable();
        args.Add("from", new Color(1f, 1f, 1f, 1f));
        args.Add("to", new Color(1f, 1f, 1f, 0f));
        args.Add("delay", 0.6f);
        // The fade starts 0.6 s in, so it ends at 1.0 s, or at 1.6 s for NO_MORE_MOVES. Both
        // finish before the 2-second deactivation.
        if (_iType == M_NO_MORE_MOVES)
        {
            args.Add("time", 1f);
        }
        else
        {
            args.Add("time", 0.4f);
        }
        args.Add("easetype", iTween.EaseType.easeOutSine);
        args.Add("looptype", iTween.LoopType.none);
        args.Add("onupdate", "OnUpdateAlpha");
        iTween.ValueTo(gameObject, args);

        DeactivateWithDelay(2f);
    }

    private void OnUpdateRotation(float updatedValue)
    {
        _transform.eulerAngles = new Vector3(0f, 0f, updatedValue);
    }

    private void OnUpdateAlpha(Color updatedColor)
    {
        _tk2dSprite.color = updatedColor;
    }

    private void reset()
    {
        _transform.position = Vector3.zero;
        // MoveTowards(0, 1, 1) returns 1, so the stored color is made fully opaque again after the
        // fade tween.
        _cDefaultColor.a = Mathf.MoveTowards(0f, 1f, 1f);
        _tk2dSprite.color = _cDefaultColor;
        _bDelayDeactivate = false;
        _bIsActive = false;
        // Removes the type that is on screen. When a message expires, updateDeactivate calls this
        // before it checks whether the queue is empty.
        _alMessList.Remove(_iActualPlayingMess);
    }

    private void Activate()
    {
        _tk2dSprite.transform.gameObject.SetActive(true);
        playSound(_iType);
    }

    private void Deactivate()
    {
        _alMessList.Remove(_iActualPlayingMess);
        _iActualPlayingMess = -1;
        // Hides only the sprite's child object. This component stays enabled, so Update keeps
        // polling the queue.
        _tk2dSprite.transform.gameObject.SetActive(false);
    }

    private void DeactivateWithDelay(float _fDel)
    {
        _fDelay = _fDel;
        _bDelayDeactivate = true;
    }

    private void updateDeactivate()
    {
        if (_fDelay > 0f)
        {
            _fDelay -= Time.deltaTime;
        }
        else
        {
            // reset clears both _bDelayDeactivate and _bIsActive. If the queue still holds a type,
            // the sprite stays visible and updateMessageBehaviour plays that type in the same
            // frame.
            reset();
            if (_alMessList.Count <= 0)
            {
                Deactivate();
            }
        }
    }

    private void updateArray()
    {
        if (_alMessList.Count <= 0)
        {
            return;
        }
        int nextType;
        int.TryParse(_alMessList[0].ToString(), out nextType);
        PlayMessage(nextType);
    }

    private void updateMessageCounter()
    {
        if (_bEnableAdd)
        {
            return;
        }
        // Example: counts 3, 6 and 9 queue EXCELLENT, GREAT and PERFECT. Each is skipped if it is
        // already queued. At 9 the counter also returns to 0 and queueing locks. If PERFECT is
        // still queued at 9, nothing changes and the counter goes past 9, where no branch matches.
        if (_iMessageConuter == 9)
        {
            if (!isMessageInList(M_PERFECT))
            {
                _alMessList.Add(M_PERFECT);
                _bEnableAdd = true;
                _iMessageConuter = 0;
            }
        }
        else if (_iMessageConuter == 6)
        {
            if (!isMessageInList(M_GREAT))
            {
                _alMessList.Add(M_GREAT);
            }
        }
        else if (_iMessageConuter == 3 && !isMessageInList(M_EXCELLENT))
        {
            _alMessList.Add(M_EXCELLENT);
        }
    }

    private bool isMessageInList(int _type)
    {
        // Returns true as soon as the type is anywhere in the list. An empty list skips the loop
        // and returns false.
        for (int i = 0; i < _alMessList.Count; i++)
        {
            if (_alMessList.Contains(_type))
            {
                return true;
            }
        }
        return false;
    }

    private void updateMessageBehaviour()
    {
        // _bIsActive stays true for the whole 2-second display, so a queued message never cuts off
        // the one on screen.
        if (_bIsActive)
        {
            return;
        }
        if (_alMessList.Count == 0)
        {
            return;
        }
        int nextType;
        int.TryParse(_alMessList[0].ToString(), out nextType);
        // Keeps the type that is already showing from being restarted.
        if (nextType == _iActualPlayingMess)
        {
            return;
        }
        PlayMessage(nextType);
    }

    private void setSprite(int _type)
    {
        // An id with no branch leaves whatever sprite was set before.
        if (_type == M_EXCELLENT)
        {
            _tk2dSprite.SetSprite("excellent");
        }
        else if (_type == M_GREAT)
        {
            _tk2dSprite.SetSprite("great");
        }
        else if (_type == M_PERFECT)
        {
            _tk2dSprite.SetSprite("perfect");
        }
        else if (_type == M_NO_MORE_MOVES)
        {
            _tk2dSprite.SetSprite("nomoremoves");
        }
        else if (_type == M_HAPPY_MOMENT)
        {
            _tk2dSprite.SetSprite("happymoment");
        }
    }

    public void playMessageSoud(AudioClip _clip)
    {
        // Plays only when the "music" pref is 0. PlayerPrefs.GetInt returns 0 for a missing key,
        // so a fresh install plays sound.
        if (PlayerPrefs.GetInt("music") != 0)
        {
            return;
        }
        _audio.clip = _clip;
        _audio.Play();
    }

    public void playSound(int _type)
    {
        // NO_MORE_MOVES has no branch, so it plays silently.
        if (_type == M_EXCELLENT)
        {
            playMessageSoud(_sound._acExcellent);
        }
        else if (_type == M_GREAT)
        {
            playMessageSoud(_sound._acGreat);
        }
        else if (_type == M_PERFECT)
        {
            playMessageSoud(_sound._acPerfect);
        }
        else if (_type == M_HAPPY_MOMENT)
        {
            playMessageSoud(_sound._acHappyMoment);
        }
    }
}
