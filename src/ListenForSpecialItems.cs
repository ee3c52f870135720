/*
 * Drives a single HUD button that shows how many bombs or rockets the player holds. Messenger
 * events store the latest item type and amount. The button is only shown when this object is the
 * HUD's current C button: the sprite is swapped with a pop-in scale animation, and an inactive
 * dummy copy is cloned, ejected and faded out. Hiding never deactivates the object; it clears the
 * sprite colour and switches off the colliders, feedback and counter. OnEnable replays any stored
 * item, so a button that was swapped out while items arrived comes back in the right state.
 */
using UnityEngine;
using System.Collections;

public class ListenForSpecialItems : MonoBehaviour
{
    enum ItemType
    {
        Bombs,
        Rockets
    }

    public tk2dTextMesh updateText;
    /// <summary>
    /// Impulse scaled by this pushes the ejected copy along (-1, 0.7), which is left and up;
    /// buttonEjectTorque is the spin impulse applied alongside it.
    /// </summary>
    public float buttonEjectForce = 1f;
    public float buttonEjectTorque = 10f;

    tk2dSprite buttonSprite;
    ButtonFeedback buttonFeedback;
    GameObject counter;
    Collider2D colliderObj;
    Collider colliderObj3D;
    GameObject dummyButton;
    /// <summary>
    /// Set once Initialize*Button has shown an item sprite; while true, a change of item type first
    /// ejects a copy of the old sprite before the new one pops in.
    /// </summary>
    bool buttonActive = false;
    Vector3 originalScale;
    /// <summary>
    /// True while AnimateButtonEnter runs, so OnEnable can tell the scale was left partway through
    /// the pop-in.
    /// </summary>
    bool isAnimating = false;
    /// <summary>
    /// Remembers that items are held even when this is not the current C button, so OnEnable can
    /// rebuild the button from itemAmount and itemType.
    /// </summary>
    bool queuedButton = false;

    int itemAmount;
    ItemType itemType;

    void Awake()
    {
        buttonSprite = gameObject.GetComponent<tk2dSprite>();
        // DummyButton and Counter must be children; FindChild returns null otherwise and reading
        // .gameObject then throws.
        dummyButton = transform.FindChild("DummyButton").gameObject;
        buttonFeedback = gameObject.GetComponent<ButtonFeedback>();
        counter = transform.FindChild("Counter").gameObject;

        Transform buttonCollider = transform.FindChild("Collider");
        GameObject colliderObject = null;
        if (buttonCollider)
            colliderObject = buttonCollider.gameObject;

        // The collider child is optional and may carry a 2D collider, a 3D collider or both;
        // whichever is found is toggled with the button.
        if (colliderObject)
        {
            if (colliderObject.GetComponent<Collider2D>() != null)
                colliderObj = colliderObject.GetComponent<Collider2D>();
            if (colliderObject.GetComponent<Collider>() != null)
                colliderObj3D = colliderObject.GetComponent<Collider>();
        }

        // Captured before any animation touches the scale, because AnimateButtonEnter starts at
        // zero and FixScale puts this value back.
        originalScale = buttonSprite.scale;

        Messenger.AddListener("NoSpecialItems", NoItems);
        Messenger.AddListener<int>("UpdateCandyBombs", ReceivedCandyBombs);
        Messenger.AddListener<int>("UpdateRockets", ReceivedRockets);

        Messenger.MarkAsPermanent("UpdateCandyBombs");
        Messenger.MarkAsPermanent("NoSpecialItems");
    }

    void OnEnable()
    {
        // Unity stops a component's coroutines when its GameObject is deactivated, so a pop-in cut
        // off that way leaves isAnimating true and the scale mid-curve; it is repaired here before
        // the button is rebuilt.
        if (queuedButton)
        {
            if (isAnimating)
            {
                isAnimating = false;
                FixScale();
            }

            if (itemType == ItemType.Rockets)
                InitializeRocketButton(itemAmount);

            if (itemType == ItemType.Bombs)
                InitializeBombButton(itemAmount);
        }
        else
            DisableMainObject();

        dummyButton.SetActive(false);
        dummyButton.rigidbody2D.Sleep();

        buttonActive = false;
    }

    /// <summary>
    /// Clears the stored item even when this is not the current C button, so a later OnEnable hides
    /// the button instead of restoring it.
    /// </summary>
    void NoItems()
    {
        queuedButton = false;

        if (GameHUD.manager.GetCurrentCButton() != gameObject)
            return;

        if (buttonActive)
        {
            // Ejects a copy of the sprite that was showing, and that copy hides the real button at
            // the start of its animation.
            ExitButton(buttonSprite.CurrentSprite.name, true);
            buttonActive = false;
        }
        else
            DisableMainObject();
    }

    void ReceivedCandyBombs(int bombsReceived)
    {
        // The amount and type are stored before the current-button check, so an inactive or
        // non-current button still picks them up later in OnEnable.
        queuedButton = true;
        itemAmount = bombsReceived;
        itemType = ItemType.Bombs;

        if (GameHUD.manager.GetCurrentCButton() != gameObject)
            return;

        InitializeBombButton(bombsReceived);
    }

    void ReceivedRockets(int rocketsReceived)
    {
        queuedButton = true;
        itemAmount = rocketsReceived;
        itemType = ItemType.Rockets;

        if (GameHUD.manager.GetCurrentCButton() != gameObject)
            return;

        InitializeRocketButton(rocketsReceived);
    }

    void InitializeBombButton(int bombsReceived)
    {
        EnableMainObject();

        // The old sprite name must be read and ejected before EnterButton changes it. Example:
        // with bombs showing, rockets arrive, a bomb copy flies off, then the rocket sprite grows
        // from zero. If the sprite already matches, only the count text changes.
        if (buttonSprite.CurrentSprite.name != "gui_buttons_bomb" && buttonActive)
            ExitButton(buttonSprite.CurrentSprite.name);

        if (buttonSprite.CurrentSprite.name != "gui_buttons_bomb")
            EnterButton("gui_buttons_bomb");

        buttonActive = true;

        if (updateText)
            updateText.text = bombsReceived.ToString();
    }

    void InitializeRocketButton(int rocketsReceived)
    {
        EnableMainObject();

        if (buttonSprite.CurrentSprite.name != "gui_buttons_rocket" && buttonActive)
            ExitButton(buttonSprite.CurrentSprite.name);

        if (buttonSprite.CurrentSprite.name != "gui_buttons_rocket")
            EnterButton("gui_buttons_rocket");

        buttonActive = true;

        if (updateText)
            updateText.text = rocketsReceived.ToString();
    }

    void EnableMainObject()
    {
        buttonSprite.color = Color.white;
        buttonFeedback.isActive = true;
        if (colliderObj)
            colliderObj.enabled = true;

        if (colliderObj3D)
            colliderObj3D.enabled = true;
        counter.SetActive(true);
    }

    void DisableMainObject()
    {
        // Hiding uses a clear colour rather than SetActive(false), so the GameObject stays active
        // and the fly-out coroutine started on this component keeps running.
        buttonSprite.color = Color.clear;
        buttonFeedback.isActive = false;
        if (colliderObj)
            colliderObj.enabled = false;

        if (colliderObj3D)
            colliderObj3D.enabled = false;
        counter.SetActive(false);
    }

    void EnterButton(string spriteName)
    {
        buttonSprite.SetSprite(spriteName);
        buttonSprite.scale = new Vector3(0f, 0f, 0f);
        StartCoroutine(AnimateButtonEnter());
    }

    void ExitButton(string spriteName, bool deactiveObjAtEnd = false)
    {
        // The dummy's sprite is set before Instantiate, so the clone carries the outgoing sprite.
        // Since the dummy is kept inactive, the clone starts inactive too.
        dummyButton.GetComponent<tk2dSprite>().SetSprite(spriteName);
        StartCoroutine(AnimateButtonOut(Instantiate(dummyButton, transform.position, transform.rotation) as GameObject, deactiveObjAtEnd));
    }

    IEnumerator AnimateButtonEnter()
    {
        float currentLerp = 0f;
        float lerpTime = 0.33f;
        float t = 0f;

        isAnimating = true;

        while (t < 1f)
        {
            // Time is accumulated and clamped to lerpTime, so the final frame lands exactly on t =
            // 1 and the loop ends after roughly 0.33 seconds of scaled time.
            currentLerp += EnhancedTime.DeltaTimeScaled;

            if (currentLerp >= lerpTime)
                currentLerp = lerpTime;

            t = currentLerp / lerpTime;

            // The end value is a fixed 0.09 on every axis, not originalScale.
            buttonSprite.scale = new Vector3(BerpSpecial(0f, 0.09f, t), BerpSpecial(0f, 0.09f, t), BerpSpecial(0f, 0.09f, t));

            yield return null;
        }

        isAnimating = false;
    }

    IEnumerator AnimateButtonOut(GameObject dButton, bool deactiveObjAtEnd = false)
    {
        // With the flag set, the real button is hidden immediately, so the ejected clone is the
        // only visible copy while it flies.
        if (deactiveObjAtEnd)
            DisableMainObject();

        tk2dSprite dummyButtonSprite = dButton.GetComponent<tk2dSprite>();
        float alphaReduction = 0.025f;
        dButton.SetActive(true);

        dButton.rigidbody2D.WakeUp();
        dButton.rigidbody2D.angularDrag = 0.1f;
        dButton.rigidbody2D.AddForce(new Vector2(-1, 0.7f) * buttonEjectForce, ForceMode2D.Impulse);
        dButton.rigidbody2D.AddTorque(buttonEjectTorque, ForceMode2D.Impulse);

        while (dummyButtonSprite.color.a > 0f)
        {
            // Alpha drops by 0.025 each frame, so a fully opaque clone fades over about 40 frames
            // before it is destroyed.
            dummyButtonSprite.color = new Color(1f, 1f, 1f, dummyButtonSprite.color.a - alphaReduction);

            yield return null;
        }

        Destroy(dButton);
    }

    void FixScale()
    {
        buttonSprite.scale = originalScale;
    }

    /// <summary>
    /// An overshooting ease: the input is clamped to 0..1, and the output is start at 0 and end at
    /// 1, peaking above end in between. Example at value 0.5: the inner factor is 0.2 + 2.5·0.125 =
    /// 0.5125, sin(0.5·π·0.5125) ≈ 0.721, times 0.5 plus 0.5 gives 0.8605, times 2.1 gives ≈ 1.807.
    /// So the scale from 0 to 0.09 reaches ≈ 0.163 halfway.
    /// </summary>
    public static float BerpSpecial(float start, float end, float value)
    {
        value = Mathf.Clamp01(value);
        value = (Mathf.Sin(value * Mathf.PI * (0.2f + 2.5f * value * value * value)) * Mathf.Pow(1f - value, 1f) + value) * (1f + (2.2f * (1f - value)));
        return start + (end - start) * value;
    }
}
