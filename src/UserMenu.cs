/*
 * Drives the login and registration forms. Awake finds the shared AppStateManager, lists the
 * register fields and hooks each input's clicks to per-field validation. sendLogin and
 * sendRegister check the fields, then start ArcadeUser coroutines whose callbacks either pass the
 * returned user to updateUser or show an error. A field is validated when another field is
 * clicked, tracked through CurrentField. User names are sent as sheet keys so profiles can show
 * them in any language.
 */
using UnityEngine;
using SimpleJSON;
using System.Collections.Generic;
using Language = Prime31.Localization.Language;

public partial class UserMenu : MonoBehaviour 
{
	public ArcadeController arcadeController;
	public UserController userController;
	public MyProjectsController myProjectsController;
	public BrowseController browseController;

	public UIInput loginUsername;
	public UIInput loginPassword;

	public UILabel registerError;
	public UILabel registerUsername;
	public UIInput registerPassword;
	public UIInput registerPasswordConfirm;
	public UIInput registerEmail;
	public UIInput CurrentField;
	public List<UIInput> registerFields;

    public AppStateManager appStateManager;
	public PPRegister.Avatar avatar;
    public PPRegister avatarRegister;
    public PPUserMenu menuController;

    public PPUserNameSelect nameSelector;

    public UISelect firstChoice;
    public UISelect secondChoice;
    public UISelect thirdChoice;
    public string currentScene;
	public GameObject pageController;

	private void Start()
	{
		// Switches every label under this menu, inactive ones included, to the current language's
		// font.
		PPLanguage.updateParentFont(gameObject);
	}

	private void Awake()
	{
		if (GameObject.Find("AppStateManager")) {
			appStateManager = GameObject.Find("AppStateManager").GetComponent<AppStateManager>();
		}
		// Order matters: registerFieldsValid stops at the first invalid field, checking password,
		// then confirmation, then email.
		registerFields = new List<UIInput> { 
			registerPassword, 
			registerPasswordConfirm,
			registerEmail
		};
		
		menuController = gameObject.GetComponent<PPUserMenu>();
		
		List<UIInput> inputFields = new List<UIInput>{ 
			loginUsername, 
			loginPassword, 
			registerEmail,
			registerPassword,
			registerPasswordConfirm
		};
		
		foreach (UIInput input in inputFields)
		{
			if (input != null) 
			{
				UIEventListener.Get(input.gameObject).onClick += UIInputClicked;
			}
		}				
	}

	public void sendLogin()
	{
				
		if(loginFieldsValid()) 
		{
			StartCoroutine(ArcadeUser.userLogin(loginUsername.text, loginPassword.text, (UserRecord user) =>
			{
				if(user != null)
				{
					updateUser(user);
				}
				else
				{
					// A null user is the only failure signal, so every login failure shows the
					// same message in Error mode.
					menuController.errorTitle = Messages.Generic.errorTitleGeneric;
					menuController.errorMessage = Language.Get("THE_EMAIL_OR_PA", "CREATE, ACCOUNTS, ARCADE");
					menuController.SwitchMenuMode(PPUserMenu.Mode.Error);
				}
			}));
		}
        else
        {
            Debug.Log("loginFieldsValid failed");
        }
	}

	public void sendRegister()
	{
		
        // A word still reading "Choose" or an empty full name means the three-word name is
        // incomplete; the error label is shown and nothing is sent.
        if(nameSelector.name1.text == "Choose" || 
           nameSelector.name2.text == "Choose" || 
           nameSelector.name3.text == "Choose" || 
           nameSelector.userNameFull.text == string.Empty)
        {
            avatarRegister.uiLabelError.SetActive(true);
            return;
        }



		if(registerFieldsValid())
		{
			registerError.gameObject.SetActive(false);
            // Each displayed word is turned back into its USERNAME BANKS key, so the stored name
            // does not depend on the player's language; UserDetails translates it back with
            // multiString.
            string userName = PPLanguage.rGet(nameSelector.name1.text, "USERNAME BANKS") + " " + PPLanguage.rGet(nameSelector.name2.text, "USERNAME BANKS") + " " + PPLanguage.rGet(nameSelector.name3.text, "USERNAME BANKS");

			StartCoroutine(ArcadeUser.userRegister(avatarRegister.avatar.ToString(), userName, registerEmail.label.text, registerPassword.text, (string error, UserRecord user) => 
			{
				if(user != null)
				{
					updateUser(user);
				}
				else
				{
					Debug.LogError("error: " + error.Substring(0, 5));
					string endMessage = "";
					// Errors are told apart by their first five characters: "email" and "faile"
					// map to THAT_EMAIL_ADDR, "usern" and "Path " map to USERNAME_EXISTS, and
					// anything else gets a fixed English text.
					switch(error.Substring(0, 5))
					{
						case "email":
						endMessage = Language.Get("THAT_EMAIL_ADDR", "CREATE, ACCOUNTS, ARCADE");
						break;
						case "faile":
						endMessage = Language.Get("THAT_EMAIL_ADDR", "CREATE, ACCOUNTS, ARCADE");
						break;
						case "usern":
						endMessage = Language.Get("USERNAME_EXISTS", "CREATE, ACCOUNTS, ARCADE"); 
						break;
						case "Path ":
						endMessage = Language.Get("USERNAME_EXISTS", "CREATE, ACCOUNTS, ARCADE");
						break;
						default:
						endMessage =  "Unknown Error";
						break;
					}
					registerError.gameObject.SetActive(true);
					registerError.text = endMessage;

				}
			}));
		}

	}

	public bool loginFieldsValid()
	{
		List<UIInput> inputFields = new List<UIInput>
		{
			loginUsername,
			loginPassword		
		};

        foreach (UIInput input in inputFields)
        {
            // Each field is validated directly, so each isValid read is current.
            if (input == loginUsername)
            {
                PPValidate.validateEmail(input);
            }
            else
            {
                PPValidate.validateLoginPassword(input);
            }
            if (!input.GetComponent<PPUIFormField>().isValid)
            {
                Debug.Log("Returning false from loginFieldsValid");
                return false;
            }
        }
        
        return true;
    }

	public bool registerFieldsValid()
	{
		foreach (UIInput input in registerFields) 
		{
			if (input == registerEmail)
			{
				PPValidate.validateEmail(input);
			}
			else
			{
				PPValidate.validatePassword(input, (input == registerPassword) ? registerPasswordConfirm : registerPassword);
			}
			if (!input.GetComponent<PPUIFormField>().isValid) 
			{
				return false;
			}
		}
		return true;
	}

	public void UIInputClicked(GameObject sender)
	{
		ValidateFormField(sender.GetComponent<UIInput>());
	}
	
	public void ValidateFormField(UIInput sender)
	{
		// Validation only runs when focus moves to a different field, so clicking the same field
		// twice checks nothing.
		if (CurrentField != null && CurrentField != sender)
		{
			if (CurrentField == registerEmail || CurrentField == loginUsername)
			{
				PPValidate.validateEmail(CurrentField);
			}
			else if (CurrentField == loginPassword)
			{
				PPValidate.validateLoginPassword(CurrentField);
			}
			else if (CurrentField == registerPassword || CurrentField == registerPasswordConfirm)
			{
				// Each password is checked against the other one, whichever of the two was just
				// left.
				UIInput targetInput = (CurrentField == registerPassword) ? registerPasswordConfirm : registerPassword;
                Debug.Log(targetInput.gameObject.name);
				PPValidate.validatePassword(CurrentField, targetInput);
			}

		}
		CurrentField = sender;
	}
	
	public bool ValidateLogin()
	{
		List<UIInput> fieldList = new List<UIInput> {
			loginUsername,
			loginPassword
		};
		
		foreach (UIInput field in fieldList) 
		{
			// As in loginFieldsValid, both fields are validated directly here, so their flags are
			// current before they are read.
			PPValidate.validateEmail(loginUsername);
			PPValidate.validateLoginPassword(loginPassword);
			
			if (!field.GetComponent<PPUIFormField>().isValid) 
			{
				return false;
			}
		}
		
		return true;
	}
	
	public bool ValidateRegisterStep1()
	{
		List<UIInput> fieldList = new List<UIInput> {
			registerEmail,
			registerPassword,
			registerPasswordConfirm,
		};
		
		foreach (UIInput field in fieldList) 
		{
			// The email and the password pair are validated directly before each flag is read,
			// independent of CurrentField.
			PPValidate.validateEmail(registerEmail);
			PPValidate.validatePassword(registerPassword, registerPasswordConfirm);

			if (!field.GetComponent<PPUIFormField>().isValid) 
			{
				return false;
			}
		}
		
		return true;
	}
}
