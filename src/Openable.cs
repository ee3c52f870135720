/*
 * Opens a hittable container. Each Hit counts down hitsToOpen and plays attempt animations and
 * sounds until the count reaches zero. Open then saves the chest ID, disables the colliders, plays
 * the open animation, waits for it through the playingAnim flag, and spawns the contents. At
 * Start, a chest saved as opened appears open only if every item it spawned, keyed by chest ID,
 * kind and index, has been collected. All animation goes through PlayAnim, which keeps one
 * PlayAnimImpl coroutine running at a time. SerializableActions stores a component and a method
 * name and turns them into an Action through reflection.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;

/// <summary>
/// Pairs a component with a method name, so an inspector field can hold a callback that GetAction
/// resolves at runtime.
/// </summary>
[Serializable]
public class SerializableActions
{
    [SerializeField]
    MonoBehaviour mb;
    [SerializeField]
    string method;

    public SerializableActions(MonoBehaviour mb, string method)
    {
        this.mb = mb;
        this.method = method;
    }
    public Action GetAction()
    {
        System.Reflection.BindingFlags flags = System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public;
        List<System.Reflection.MethodInfo> methods = mb.GetMethods(typeof(void), null, flags);
        System.Reflection.MethodInfo actionMethod = null;
        // Keeps the last candidate whose name equals method; if none matches, actionMethod stays
        // null and CreateDelegate throws.
        for (int i = 0; i < methods.Count; i++)
        {
            if (method == methods[i].Name)
                actionMethod = methods[i];
        }

        return (Action)Action.CreateDelegate(typeof(Action), mb, actionMethod);
    }
    public MonoBehaviour MonoB
    {
        get { return mb; }
    }
    public string Method
    {
        get { return method; }
    }
}

public class Openable : MonoBehaviour
{
    [SerializeField]
    private bool opened;
    [SerializeField]
    private int hitsToOpen;
    [SerializeField]
    private string idleAnimation = String.Empty;
    [SerializeField]
    private string openAnimation = String.Empty;
    [SerializeField]
    private string openAttemptOneAnimation = String.Empty;
    [SerializeField]
    private string openAttemptTwoAnimation = String.Empty;
    [SerializeField]
    private string hitSound1;
    [SerializeField]
    private string hitSound2;
    [SerializeField]
    private string openSound;
    [SerializeField]
    private Collider2D mCollider;
    [SerializeField]
    private Collider2D boundingBox;
    [SerializeField]
    private AEAnimationControllerTk2dNew animator;
    public Spawner spawner;
    /// <summary>
    /// True while PlayAnimImpl is running; Open polls it to delay spawning.
    /// </summary>
    private bool playingAnim;

    [SerializeField]
    private SerializableActions[] actionsOnOpen = new SerializableActions[0];

    public event Action OnOpenEvent;
    public void Awake()
    {
        Transform trans = gameObject.transform;
        if (animator != null)
            animator.returnToDefault = false;
    }
    public void Start()
    {
        if (GetComponent<GUID>() != null)
        {
            string UID = GetComponent<GUID>().ID;
            if (GameSaveData.HasOpenedChest(UID))
            {
                bool allItemsCollected = true;
                // items and itemCount are parallel lists: itemCount[i] is how many of items[i] the
                // chest holds.
                if (spawner != null && spawner.items != null && spawner.items.Count > 0)
                {
                    for (int i = 0; i < spawner.items.Count; i++)
                    {
                        ChestItems item = spawner.items[i];
                        int count = spawner.itemCount[i];

                        for (int x = 0; x < count; x++)
                        {
                            if (item == ChestItems.Coin)
                            {
                                // IDs are built as chest ID, kind and index: a chest "abc" holding
                                // 2 coins checks "abc-coin-0" and "abc-coin-1".
                                if (!GameSaveData.HasCollectedRegularCoin(UID + "-coin-" + x))
                                    allItemsCollected = false;
                            }
                            if (item == ChestItems.SuperCoin)
                            {
                                if (!GameSaveData.HasCollectedDoodleCoin(UID + "-supercoin-" + x))
                                    allItemsCollected = false;
                            }
                            if (item == ChestItems.DinkyKey)
                            {
                                if (!GameSaveData.HasCollectedKey(UID + "-dinky-" + x))
                                    allItemsCollected = false;
                            }
                            if (item == ChestItems.FancyKey)
                            {
                                if (!GameSaveData.HasCollectedKey(UID + "-fancy-" + x))
                                    allItemsCollected = false;
                            }
                        }
                    }
                }

                if (allItemsCollected)
                    AlreadyOpen();
                // Either way the idle animation is skipped; when items remain, opened stays false,
                // so the chest can still be hit open and spawn again.
                return; // So, upon entering scene, if the chest is opened already (a la GameSaveData)
                // and if the items are not all collected, then we have breathing room for them to collect them all. We'll allow
                // this to happen!
            }
        }
        if(animator != null)
            animator.Play(idleAnimation, false, true, false);
    }
    public void Hit()
    {
        if (opened)
            return;
        
        hitsToOpen--;
        // Opening happens only when the count lands on exactly zero: from 3, the first hit leaves
        // 2, the second 1, and the third 0 opens.
        if (hitsToOpen == 0)
        {
            StartCoroutine(Open());
            if (openSound != null)
                Audio.PlaySoundEffect(openSound);
        }
        else
        {
            // Every hit short of opening plays the first attempt animation; hitSound1 plays while
            // more than one hit remains, and hitSound2 plays on the last hit before opening.
            PlayAnim(openAttemptOneAnimation);
            if (hitsToOpen > 1)
            {
                if (hitSound1 != null)
                    Audio.PlaySoundEffect(hitSound1);
            }
            else
            {
                if (hitSound2 != null)
                    Audio.PlaySoundEffect(hitSound2);
            }
        }
    }
    public void ImmediatelyOpen()
    {
        if (opened)
            return;
        
        StartCoroutine(Open());
        if (openSound != null)
            Audio.PlaySoundEffect(openSound);
    }
    /// <summary>
    /// Shows the opened state without saving or spawning; Start uses it for chests already emptied.
    /// </summary>
    public void AlreadyOpen()
    {
        if(mCollider != null)
            mCollider.enabled = false;
        if(boundingBox != null)
            boundingBox.enabled = false;
        opened = true;
        PlayAnim(openAnimation);
    }
    public void PlayAnim(string anim)
    {
        if (playingAnim)
        {
            // StopCoroutine by name stops the running PlayAnimImpl started by name, so a new clip
            // replaces the old one.
            StopCoroutine("PlayAnimImpl");
            StartCoroutine("PlayAnimImpl", anim);
        }
        else
        {
            StartCoroutine("PlayAnimImpl", anim);
        }
    }
    public IEnumerator PlayAnimImpl(string anim)
    {
        playingAnim = true;
        if (animator != null)
        {
            animator.Play(anim, false, true, false);
            // With no animator, the coroutine finishes without yielding, so playingAnim drops back
            // to false at once and Open spawns immediately.
            while (animator.IsClipPlaying(anim))
            {
                yield return null;
            }
        }
        playingAnim = false;
    }

    IEnumerator Open()
    {
        if (GetComponent<GUID>() != null)
        {
            // The open state is saved before the animation, so leaving mid-animation still records
            // the chest as opened.
            GameSaveData.AddToOpenChests(GetComponent<GUID>().ID);
        }
        if (mCollider != null)
            mCollider.enabled = false;
        if(boundingBox != null)
            boundingBox.enabled = false;

        opened = true;
        PlayAnim(openAnimation);
        // Must wait to spawn until coin box has finished opening.
        while (playingAnim)
        {
            yield return null;
        }

        // Spawns from the first Spawner found on this object or its children, not from the public
        // spawner field.
        GetComponentInChildren<Spawner>().Spawn();
    }

    public void AddAction(MonoBehaviour mb, string method)
    {
        // The array is rebuilt through a list, so the serialized field always holds an
        // exact-length array; RemoveAt with a bad index throws.
        List<SerializableActions> tempActions = new List<SerializableActions>();
        tempActions.AddRange(actionsOnOpen);
        tempActions.Add(new SerializableActions(mb, method));
        actionsOnOpen = tempActions.ToArray();
    }
    public void RemoveAction(int index)
    {
        List<SerializableActions> tempActions = new List<SerializableActions>();
        tempActions.AddRange(actionsOnOpen);
        tempActions.RemoveAt(index);
        actionsOnOpen = tempActions.ToArray();
    }
    #region Property
    public SerializableActions[] ActionsOnOpen
    {
        get { return actionsOnOpen; }
        set { actionsOnOpen = value; }
    }

    public int HitsToOpen
    {
        get { return hitsToOpen; }
        set { hitsToOpen = value; }
    }
    public String IdleAnimation
    {
        get { return idleAnimation; }
        set { idleAnimation = value; }
    }
    public String OpenAnimation
    {
        get { return openAnimation; }
        set { openAnimation = value; }
    }
    public String OpenAttemptOneAnimation
    {
        get { return openAttemptOneAnimation; }
        set { openAttemptOneAnimation = value; }
    }

    public String OpenAttemptTwoAnimation
    {
        get { return openAttemptTwoAnimation; }
        set { openAttemptTwoAnimation = value; }
    }
    public string HitSound1
    {
        get { return hitSound1; }
        set { hitSound1 = value; }
    }
    public string HitSound2
    {
        get { return hitSound2; }
        set { hitSound2 = value; }
    }
    public string OpenSound
    {
        get { return openSound; }
        set { openSound = value; }
    }
    public Collider2D Collider
    {
        get { return mCollider; }
        set { mCollider = value; }
    }
    public Collider2D BoundingBox
    {
        get { return boundingBox; }
        set { boundingBox = value; }
    }
    public AEAnimationControllerTk2dNew AnimationController
    {
        get { return animator; }
        set { animator = value; }
    }
    #endregion
}
