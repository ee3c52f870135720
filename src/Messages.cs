/*
 * Groups localized UI strings by screen. Each static property calls Language.Get on the "CREATE,
 * ACCOUNTS, ARCADE" sheet every time it is read, so the text follows whichever language is current
 * at that moment. Several groups return the same keys, so changing one key's text in the sheet
 * changes it on every screen that reads it.
 */
using Language = Prime31.Localization.Language;

public class Messages
{
	/// <summary>
	/// Error title and message for failures that fit no more specific case; UserMenu.sendLogin uses
	/// the title for a failed login.
	/// </summary>
	public class Generic
	{
		public static string errorMessageGeneric
		{
			get { return Language.Get("LOOKS_LIKE_SOME", "CREATE, ACCOUNTS, ARCADE"); }
		}
		
		public static string errorTitleGeneric
		{
			get { return Language.Get("OH_NO", "CREATE, ACCOUNTS, ARCADE"); }
		}
	}
	
	public class Registration
	{
		/// <summary>
		/// Unlike the other members, this is a plain mutable field rather than a localized lookup,
		/// so it reads the same in every language.
		/// </summary>
		public static string placeholderEmail = "player@studio.example";
		
		public static string blank
		{
			get { return Language.Get("DONT_LEAVE_ANYT", "CREATE, ACCOUNTS, ARCADE"); }
		}
		
		public static string invalidEmail
		{
			get { return Language.Get("YOU_MUST_USE_A_", "CREATE, ACCOUNTS, ARCADE"); }
		}
		
		public static string passwordNoMatch
		{
			get { return Language.Get("PASSWORDS_DONT_", "CREATE, ACCOUNTS, ARCADE"); }
		} 
		
		public static string doesNotExistTitle
		{
			get { return Language.Get("USER_NO_EXIST_TITLE", "CREATE, ACCOUNTS, ARCADE"); }
		}

		public static string doesNotExistMessage
		{
			get{ return Language.Get("USER_NO_EXIST_DESC", "CREATE, ACCOUNTS, ARCADE"); }
		}
		
		public static string errorMessageGeneric
		{
			get { return Language.Get("LOOKS_LIKE_SOME", "CREATE, ACCOUNTS, ARCADE"); }
		}
		
		public static string errorTitleGeneric
		{
			get { return Language.Get("OH_NO", "CREATE, ACCOUNTS, ARCADE"); }
		}
		
		public static string successResetPasswordTitle
		{
			get { return Language.Get("SUCCESS", "CREATE, ACCOUNTS, ARCADE"); }
		}
		
		public static string successResetPasswordMessage
		{
			get { return Language.Get("CHECK_YOUR_EMAI", "CREATE, ACCOUNTS, ARCADE"); }
		}
	}
	
	/// <summary>
	/// Uses the same keys as Registration for blank fields and mismatched passwords, plus
	/// CURRENT_PASSWORD_WRONG for a wrong current password.
	/// </summary>
	public class ChangePassword
	{
		public static string blank
		{
			get { return Language.Get("DONT_LEAVE_ANYT", "CREATE, ACCOUNTS, ARCADE"); }
		}
		
		public static string wrong
		{
			get { return Language.Get("CURRENT_PASSWORD_WRONG", "CREATE, ACCOUNTS, ARCADE"); }
		}
		
		public static string passwordNoMatch
		{
			get { return Language.Get("PASSWORDS_DONT_", "CREATE, ACCOUNTS, ARCADE"); }
		}
		
		public static string successTitle
		{
			get { return Language.Get("SUCCESS", "CREATE, ACCOUNTS, ARCADE"); }
		}
		
		public static string successMessage
		{
			get { return Language.Get("NICE_JOB_PASSWO", "CREATE, ACCOUNTS, ARCADE"); }
		}
		
		public static string errorMessageGeneric
		{
			get { return Language.Get("LOOKS_LIKE_SOME", "CREATE, ACCOUNTS, ARCADE"); }
		}
		
		public static string errorTitleGeneric
		{
			get { return Language.Get("OH_NO", "CREATE, ACCOUNTS, ARCADE"); }
		}
	}

	/// <summary>
	/// Read by NoResultsMessage when a tab has nothing to show.
	/// </summary>
	public class Tabs
	{
		public static string noResults
		{
			get { return Language.Get("NO_RESULTS", "CREATE, ACCOUNTS, ARCADE");}
		}
	}

	/// <summary>
	/// noNameSet reads PUBLISH_DEFAULT_TITLE and defaultName reads PUBLISH_BLANK_TITLE, so the
	/// member names do not follow the key names one-to-one.
	/// </summary>
	public class Publish
	{
		public static string gameNotFinishedTitle
		{
			get{ return Language.Get("WHAT_THE_HUH", "CREATE, ACCOUNTS, ARCADE"); }
		}

		public static string gameNotFinishedMessage
		{
			get{ return Language.Get("IT_LOOKS_LIKE_Y", "CREATE, ACCOUNTS, ARCADE"); }
		}

		public static string gameNotFinishedButtonText
		{
			get{ return Language.Get("FINISH_MY_GAME", "CREATE, ACCOUNTS, ARCADE"); }
		}

		public static string noNameSet
		{
			get{ return Language.Get("PUBLISH_DEFAULT_TITLE", "CREATE, ACCOUNTS, ARCADE"); }
		}

		public static string defaultName
		{
			get{ return Language.Get("PUBLISH_BLANK_TITLE", "CREATE, ACCOUNTS, ARCADE"); }
		}
	}
}
