/*
 * Drives an account menu of ten panels, with one panel centred at a time. Init grows the login
 * panel in place and parks every other panel at x = menuOffsetX. Callers choose a screen with
 * SwitchMenuMode, which records the prior mode and calls SwapVisibleMenu. That method slides the
 * shown panel to -menuOffsetX and the chosen panel to x = 0 over 0.1 seconds. The error and
 * success panels take their text from the matching string fields at the moment they are shown, so
 * those fields must be set first.
 */
using UnityEngine;

public class PPUserMenu : MonoBehaviour {

    /// <summary>
    /// Horizontal distance of the off-screen parking spots: with 800, hidden panels wait at x = 800
    /// and panels that are left slide to x = -800.
    /// </summary>
    public float menuOffsetX;
    public UserNameLabel userNameLabel;
    public AppStateManager appStateManager;

    /// <summary>
    /// The values are fixed explicitly because Unity stores enum fields such as menuMode and
    /// previousMode as integers, so renumbering would change what saved scenes select.
    /// </summary>
    public enum Mode
    {
        Login = 0,
        Register1 = 1,
        Register2 = 2,
        Register3 = 3,
        ResetPassword = 4,
        ResetPasswordDetails = 5,
        UserDetails = 6,
        WhyWeNeed = 7,
        Error = 8,
        Success = 9
    }

    /// <summary>
    /// Init does not set this, so before the first switch it holds its serialized value (Login by
    /// default), and that value becomes previousMode on the first call.
    /// </summary>
    public Mode menuMode;

    public GameObject loginFrame;
    public GameObject registerStep1Frame;
    public GameObject registerStep2Frame;
    public GameObject registerStep3Frame;
    public GameObject resetPasswordFrame;
    public GameObject changePasswordFrame;
    public GameObject userDetailsFrame;
    public GameObject whyWeNeedFrame;
    public GameObject errorFrame;
    public GameObject successFrame;


    /// <summary>
    /// The panel that the next swap slides away; it must not be null, since SwapVisibleMenu reads
    /// its position in every case.
    /// </summary>
    public GameObject currentMenuVisible;
    /// <summary>
    /// Written by every SwitchMenuMode call, including one that picks the mode already shown, in
    /// which case it equals menuMode.
    /// </summary>
    public Mode previousMode;

    /// <summary>
    /// Copied into the error panel's labels only when Mode.Error is swapped in, so later edits do
    /// not reach a panel already shown.
    /// </summary>
    public string errorTitle;
    public string errorMessage;
    
    public string successTitle;
    public string successMessage;

    public UserAccountDetails userAccountDetails;

    void Awake()
    {

        // Searches this object and its children.
        userNameLabel = gameObject.GetComponentInChildren<UserNameLabel>();

        // Looked up by object name; if no such object exists, appStateManager keeps its Inspector
        // value, possibly null, and is later passed to userAccountDetails in that state.
        if (GameObject.Find("AppStateManager"))
        {
            appStateManager = GameObject.Find("AppStateManager").GetComponent<AppStateManager>();
        }

        Init();

    }

    void OnDestroy()
    {
        // Starts a 0.1 second fade and shrink on the login panel.
        TweenAlpha.Begin(loginFrame, 0.1f, 0);
        TweenScale.Begin(loginFrame, 0.1f, new Vector3(0, 0, 0));

    }

    void Init()
    {
        // Login starts at zero scale, so the tweens below grow it to full size in place instead of
        // sliding it.
        loginFrame.transform.localScale = new Vector3(0f, 0f, 0f);
        loginFrame.SetActive(true);
        TweenAlpha.Begin(loginFrame, 0.1f, 255);
        TweenScale.Begin(loginFrame, 0.1f, new Vector3(1, 1, 1));
        

        // Marks login as the shown panel so the first swap slides it out.
        currentMenuVisible = loginFrame;

        // Every other panel is activated here and stays active; panels are hidden by position, not
        // by SetActive.
        registerStep1Frame.SetActive(true);
        registerStep2Frame.SetActive(true);
        registerStep3Frame.SetActive(true);
        resetPasswordFrame.SetActive(true);
        changePasswordFrame.SetActive(true);  
        userDetailsFrame.SetActive(true);
        whyWeNeedFrame.SetActive(true);
        errorFrame.SetActive(true);
        successFrame.SetActive(true);
        
        // Each panel keeps its own y and is moved to x = menuOffsetX, z = 1, beside the visible
        // area, from where SwapVisibleMenu slides it to 0.
        registerStep1Frame.transform.SetLocalPosition(menuOffsetX, registerStep1Frame.transform.localPosition.y, 1);
        registerStep2Frame.transform.SetLocalPosition(menuOffsetX, registerStep2Frame.transform.localPosition.y, 1);
        registerStep3Frame.transform.SetLocalPosition(menuOffsetX, registerStep3Frame.transform.localPosition.y, 1);
        resetPasswordFrame.transform.SetLocalPosition(menuOffsetX, resetPasswordFrame.transform.localPosition.y, 1);
        changePasswordFrame.transform.SetLocalPosition(menuOffsetX, changePasswordFrame.transform.localPosition.y, 1);
        userDetailsFrame.transform.SetLocalPosition(menuOffsetX, userDetailsFrame.transform.localPosition.y, 1);
        whyWeNeedFrame.transform.SetLocalPosition(menuOffsetX, whyWeNeedFrame.transform.localPosition.y, 1);
        errorFrame.transform.SetLocalPosition(menuOffsetX, errorFrame.transform.localPosition.y, 1);
        successFrame.transform.SetLocalPosition(menuOffsetX, successFrame.transform.localPosition.y, 1);

    }

    public void SwitchMenuMode(Mode mode)
    {
        previousMode = menuMode;

        // Each case only copies the argument. An integer cast to Mode outside 0 to 9 leaves
        // menuMode unchanged, while previousMode is still overwritten and the swap runs again for
        // the current mode.
        switch (mode)
        {
            case Mode.Login:

                menuMode = Mode.Login;
                break;

            case Mode.Register1:

                menuMode = Mode.Register1;
                break;

            case Mode.Register2:

                menuMode = Mode.Register2;
                break;

            case Mode.Register3:

                menuMode = Mode.Register3;
                break;

            case Mode.ResetPasswordDetails:

                menuMode = Mode.ResetPasswordDetails;
                break;

            case Mode.ResetPassword:

                menuMode = Mode.ResetPassword;
                break;

            case Mode.WhyWeNeed:

                menuMode = Mode.WhyWeNeed;
                break;

            case Mode.UserDetails:

                menuMode = Mode.UserDetails;
                break;

            case Mode.Error:

                menuMode = Mode.Error;
                break;

            case Mode.Success:

                menuMode = Mode.Success;
                break;

        }

        SwapVisibleMenu();
    }



    /// <summary>
    /// Public, so it can be called alone to replay the transition for menuMode. Example with
    /// menuOffsetX = 800: going from login to Register1, login tweens from 0 to -800 and the step 1
    /// panel from 800 to 0. A panel left earlier sits at -800, so returning to it slides it in from
    /// the opposite side.
    /// </summary>
    public void SwapVisibleMenu()
    {

        switch (menuMode)
        {
            case Mode.Login:
                TweenPosition.Begin(currentMenuVisible, 0.1f, new Vector3(-1 * menuOffsetX, currentMenuVisible.transform.localPosition.y, 1));
                TweenPosition.Begin(loginFrame, 0.1f, new Vector3(0, loginFrame.transform.localPosition.y, 1));
                currentMenuVisible = loginFrame;
                break;
            case Mode.Register1:
                TweenPosition.Begin(currentMenuVisible, 0.1f, new Vector3(-1 * menuOffsetX, currentMenuVisible.transform.localPosition.y, 1));
                TweenPosition.Begin(registerStep1Frame, 0.1f, new Vector3(0, registerStep1Frame.transform.localPosition.y, 1));
                currentMenuVisible = registerStep1Frame;
                break;
            case Mode.Register2:
                TweenPosition.Begin(currentMenuVisible, 0.1f, new Vector3(-1 * menuOffsetX, currentMenuVisible.transform.localPosition.y, 1));
                TweenPosition.Begin(registerStep2Frame, 0.1f, new Vector3(0, registerStep2Frame.transform.localPosition.y, 1));
                currentMenuVisible = registerStep2Frame;
                break;
            case Mode.Register3:
                TweenPosition.Begin(currentMenuVisible, 0.1f, new Vector3(-1 * menuOffsetX, currentMenuVisible.transform.localPosition.y, 1));
                TweenPosition.Begin(registerStep3Frame, 0.1f, new Vector3(0, registerStep3Frame.transform.localPosition.y, 1));
                currentMenuVisible = registerStep3Frame;
                break;
            case Mode.ResetPasswordDetails:
                TweenPosition.Begin(currentMenuVisible, 0.1f, new Vector3(-1 * menuOffsetX, currentMenuVisible.transform.localPosition.y, 1));
                // ResetPasswordDetails shows changePasswordFrame, not resetPasswordFrame.
                TweenPosition.Begin(changePasswordFrame, 0.1f, new Vector3(0, changePasswordFrame.transform.localPosition.y, 1));
                currentMenuVisible = changePasswordFrame;
                break;
            case Mode.ResetPassword:
                TweenPosition.Begin(currentMenuVisible, 0.1f, new Vector3(-1 * menuOffsetX, currentMenuVisible.transform.localPosition.y, 1));
                TweenPosition.Begin(resetPasswordFrame, 0.1f, new Vector3(0, resetPasswordFrame.transform.localPosition.y, 1));
                currentMenuVisible = resetPasswordFrame;
                break;
            case Mode.UserDetails:
                // Passes the manager found in Awake to the details panel before it slides in.
                userAccountDetails.appStateManager = appStateManager;
                TweenPosition.Begin(currentMenuVisible, 0.1f, new Vector3(-1 * menuOffsetX, currentMenuVisible.transform.localPosition.y, 1));
                TweenPosition.Begin(userDetailsFrame, 0.1f, new Vector3(0, userDetailsFrame.transform.localPosition.y, 1));
                currentMenuVisible = userDetailsFrame;
                break;
            case Mode.WhyWeNeed:
                TweenPosition.Begin(currentMenuVisible, 0.1f, new Vector3(-1 * menuOffsetX, currentMenuVisible.transform.localPosition.y, 1));
                TweenPosition.Begin(whyWeNeedFrame, 0.1f, new Vector3(0, whyWeNeedFrame.transform.localPosition.y, 1));
                currentMenuVisible = whyWeNeedFrame;
                break;
            case Mode.Error:
                TweenPosition.Begin(currentMenuVisible, 0.1f, new Vector3(-1 * menuOffsetX, currentMenuVisible.transform.localPosition.y, 1));
                TweenPosition.Begin(errorFrame, 0.1f, new Vector3(0, errorFrame.transform.localPosition.y, 1));
                // Requires a PPRegisterError component on errorFrame; the text is set while the
                // panel is still moving in.
                errorFrame.GetComponent<PPRegisterError>().title.text = errorTitle;
                errorFrame.GetComponent<PPRegisterError>().message.text = errorMessage;
                currentMenuVisible = errorFrame;
                break;
            case Mode.Success:
                TweenPosition.Begin(currentMenuVisible, 0.1f, new Vector3(-1 * menuOffsetX, currentMenuVisible.transform.localPosition.y, 1));
                TweenPosition.Begin(successFrame, 0.1f, new Vector3(0, successFrame.transform.localPosition.y, 1));
                // Likewise requires PPRegisterSuccess on successFrame, filled from successTitle
                // and successMessage.
                successFrame.GetComponent<PPRegisterSuccess>().title.text = successTitle;
                successFrame.GetComponent<PPRegisterSuccess>().message.text = successMessage;
                currentMenuVisible = successFrame;
                break;
        }

    }
}
