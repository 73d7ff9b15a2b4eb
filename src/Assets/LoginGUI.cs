/*
 * Draws a modal IMGUI login dialog that switches among a CS2N sign-in tab, a local-account tab and
 * a new-user form, showing the chosen one as a focused window on each OnGUI pass. Whenever no
 * window is open and the current session is not online, doLogin reopens the dialog, picks a tab
 * from the old session's type and replaces Session.current with a NullSession. Sign-in buttons
 * create a CS2N or LocalSession and call Login with a callback. On success the callback closes the
 * window and saves the tab; on error it shows a message and resets to NullSession. CredsStore
 * keeps the remembered credentials and the remember flag in PlayerPrefs, and the last tab is saved
 * there too.
 */
using System;
using System.Text;
using UnityEngine;

public class LoginGUI : MonoBehaviour
{
	public GUISkin skinCS2N, skinLocal;

	public Texture tabCS2N, tabLocal;

	public Texture buttonSigninCS2N, buttonSigninLocal, buttonSigninGuest, buttonCreateCS2N, buttonCreateLocal,
				buttonNewUser;

	public Texture backgroundCS2N, backgroundCS2NDisabled, backgroundLocal, backgroundLocalDisabled, backgroundNewUser;
	public GUIStyle messageStyle;

	/// <summary>
	/// pressedEnter is true only for the one event in which Return first goes down. enterDown
	/// records that the key is still held, so key repeats do not set pressedEnter again.
	/// </summary>
	private bool pressedEnter, enterDown;

	/// <summary>
	/// Window.None means no dialog is drawn. OnGUI, the tab buttons and the login callbacks all
	/// change this value.
	/// </summary>
	private Window activeWindow;

	private string username = String.Empty;
	private string password = String.Empty;
	private string firstName = String.Empty;
	private string lastName = String.Empty;
	private string section = String.Empty;

	private string cs2n_message = String.Empty;
	private string local_message = String.Empty;

	/// <summary>
	/// This holds the previous availability result, so a "cannot connect" message is cleared on the
	/// first pass after the service becomes available. While the service stays unavailable, the
	/// message is cleared and then set again on every pass.
	/// </summary>
	private bool available = true;

	/// <summary>
	/// The value is kept in PlayerPrefs under EnableLogin and defaults to 1 (on). Setting it also
	/// enables or disables this component, which starts or stops its OnGUI calls.
	/// </summary>
	public bool enableLoginPrompt {
		get {
			return PlayerPrefs.GetInt("EnableLogin", 1) != 0;
		}
		set {
			this.enabled = value;
			PlayerPrefs.SetInt("EnableLogin", value? 1 : 0);
		}
	}

	void Start() {
		this.enabled = enableLoginPrompt;
		// With the prompt turned off there is no dialog to choose a session, so an empty
		// NullSession is replaced by a guest session.
		if (!enableLoginPrompt && Session.current is NullSession) {
			Session.current = new GuestSession();
		}
	}

	void DetectEnterKey() {
		// Unity calls this for every GUI event, and it is also called inside each window function,
		// so it resets pressedEnter first to keep the flag from carrying over to later events.
		pressedEnter = false;
		if (Event.current.keyCode == KeyCode.Return) {
			switch (Event.current.type) {
			case EventType.KeyDown:
				// Don't spam sign in if the user holds down the return key
				pressedEnter = !enterDown;
				enterDown = true;
				break;
			case EventType.KeyUp:
				enterDown = false;
				break;
			}
		}
	}

	void OnGUI()
	{
		// After doLogin sets a tab, activeWindow is no longer None, so this check does not reopen
		// the dialog on later passes.
		if (!isWindowOpen() && !Session.current.IsOnline())
			doLogin();

		DetectEnterKey();

		switch (activeWindow) {
		case Window.None:
			break;
		case Window.CS2NLogin:
			GUI.skin = skinCS2N;
			// A control id is requested on each pass and used as the window id. FocusWindow keeps
			// the window in front so keystrokes reach its text fields.
			int cs2nWindowId = GUIUtility.GetControlID(FocusType.Passive);
            GUI.Window(cs2nWindowId, new Rect(100, 150, 600, 300), DoCS2NLoginWindow, string.Empty);
			GUI.FocusWindow(cs2nWindowId);
			break;
		case Window.LocalLogin:
			GUI.skin = skinLocal;
			int localWindowId = GUIUtility.GetControlID(FocusType.Passive);
            GUI.Window(localWindowId, new Rect(100, 150, 600, 300), DoLocalLoginWindow, string.Empty);
			GUI.FocusWindow(localWindowId);
			break;
		case Window.LocalNewUser:
			GUI.skin = skinLocal;
			int newUserWindowId = GUIUtility.GetControlID(FocusType.Passive);
            GUI.Window(newUserWindowId, new Rect(100, 150, 600, 300), DoNewUserWindow, string.Empty);
			GUI.FocusWindow(newUserWindowId);
			break;
		}
	}

	public void doLogin() {
		this.enabled = true;

		cs2n_message = String.Empty;
		local_message = String.Empty;

		username =  CredsStore.remember ? CredsStore.username : String.Empty;
		password =  CredsStore.remember ? CredsStore.password : String.Empty;

		// The old session's type name picks the tab. NullSession restores the saved ActiveLoginTab
		// (default CS2NLogin), Guest and Local sessions open the local tab, and any other type
		// opens the CS2N tab.
		switch (Session.current.GetType().Name) {
		case "NullSession":
			activeWindow = (Window)PlayerPrefs.GetInt("ActiveLoginTab", (int)Window.CS2NLogin);
			break;
		case "GuestSession":
		case "LocalSession":
			activeWindow = Window.LocalLogin;
			break;
		default:
			activeWindow = Window.CS2NLogin;
			break;
		}
		// This must come after the switch, because the switch reads the type of the session being
		// replaced.
		Session.current = new NullSession();
	}

	public bool isWindowOpen() {
		return activeWindow != Window.None;
	}

	/// <summary>
	/// Both messages are cleared on a tab change, so an error from one tab is not shown on the
	/// other.
	/// </summary>
	void DrawTabs() {
		if (GUI.Button (new Rect (169, 6, 155, 40), tabLocal)) {
			activeWindow = Window.LocalLogin;
			cs2n_message = String.Empty;
			local_message = String.Empty;
		}
		if (GUI.Button (new Rect (12, 6, 155, 40), tabCS2N)) {
			activeWindow = Window.CS2NLogin;
			cs2n_message = String.Empty;
			local_message = String.Empty;
		}
	}

	void DoCS2NLoginWindow (int windowID) {
		if (!available)
			cs2n_message = String.Empty;

		available = CS2N.IsAvailable();

		GUI.Label (new Rect (0, 0, 600, 300), available ? backgroundCS2N : backgroundCS2NDisabled);

		GUI.enabled = available;

		if (!available) {
			cs2n_message = "Connecting to CS2N...\nMake sure you are connected to the Internet or use a local account";
		}

		if (GUI.Button (new Rect (20, 235, 180, 40), buttonCreateCS2N)) {
			Application.OpenURL ("http://www.cs2n.org/signup");
		}

		// A CS2N session stays current from the sign-in press until its callback either closes the
		// window or resets to NullSession. While it is current, the fields are disabled and a
		// second request is refused.
		bool loggingIn = Session.current is CS2N;
		GUI.enabled &= !loggingIn;

		DetectEnterKey();

		GUI.SetNextControlName("textUsername");
		username = GUI.TextField (new Rect (344, 98, 225, 20), username);
		GUI.SetNextControlName("textPassword");
		password = GUI.PasswordField (new Rect (344, 127, 225, 20), password, '*');

		// This restores the enabled state to depend only on availability, so the sign-in button
		// and the remember toggle stay usable while the text fields are locked.
		GUI.enabled = available;

		if (GUI.Button (new Rect (402, 235, 180, 40), buttonSigninCS2N) || pressedEnter) {
			if (!loggingIn) {
				cs2n_message = "Logging in...";
				Session.current = new CS2N();
				// The callback saves credentials only when remember is on, and it stores the tab
				// so the next doLogin reopens this one.
				Session.current.Login(username, password, result => {
					switch (result) {
						case LoginResult.SUCCESS:
							if (CredsStore.remember) {
								CredsStore.username = username;
								CredsStore.password = password;
							}
							Debug.Log ("CS2N Login Successful");
							cs2n_message = String.Empty;
							activeWindow = Window.None;
							PlayerPrefs.SetInt("ActiveLoginTab", (int)Window.CS2NLogin);
							break;
						case LoginResult.ERROR_SEARCH:
							Debug.Log ("Login Unsuccessful");
							cs2n_message = "Could not log into CS2N.\nCheck your username and password";
							Session.current = new NullSession();
							break;
						case LoginResult.ERROR_NO_ACCESS:
							Debug.Log ("CS2N Unreachable");
							cs2n_message = "Could not connect to CS2N. Please check that you are connected to the Internet.";
							Session.current = new NullSession();
							break;
						case LoginResult.ERROR_UNKNOWN:
							Debug.Log ("CS2N Unknown Login Error");
							cs2n_message = "An unknown error occurred when trying to log in to CS2N. Please try again.";
							Session.current = new NullSession();
							break;
						case LoginResult.FAILURE:
							break;
					}
				});
			}
		}
		// The toggle is read on every pass. Unchecking it wipes the stored username and password
		// at once, not only on the next login.
		CredsStore.remember = GUI.Toggle (new Rect (547, 150, 25, 25), CredsStore.remember, string.Empty);
		if (!CredsStore.remember) {
			CredsStore.username = String.Empty;
			CredsStore.password = String.Empty;
		}

		// Turning enabling back on keeps the tabs and the message label usable even when the
		// service is unavailable.
		GUI.enabled = true;

		DrawTabs ();

		GUI.Label (new Rect (212, 185, 200, 45), cs2n_message, messageStyle);
	}

	void DoLocalLoginWindow (int windowID) {
		if (!available)
			local_message = String.Empty;

		available = LocalSession.IsAvailable();

		GUI.Label (new Rect (0, 0, 600, 300), available ? backgroundLocal : backgroundLocalDisabled);

		GUI.enabled = available;

		if (!available) {
			local_message = "You do not have the ability to log in locally on this computer";
		}

		// All fields are cleared before switching, so the new-user form never opens with login
		// text already filled in.
		if (GUI.Button (new Rect (20, 235, 180, 40), buttonCreateLocal)) {
			firstName = String.Empty;
			lastName = String.Empty;
			section = String.Empty;
			username = String.Empty;
			password = String.Empty;
			local_message = String.Empty;
			activeWindow = Window.LocalNewUser;
		}

		DetectEnterKey();

		GUI.SetNextControlName("textUsername");
		username = GUI.TextField (new Rect (344, 98, 225, 20), username);
		GUI.SetNextControlName("textPassword");
		password = GUI.PasswordField (new Rect (344, 127, 225, 20), password, '*');

		// Each button press or new Return press creates a new LocalSession and calls Login on it.
		if (GUI.Button (new Rect (402, 193, 180, 40), buttonSigninLocal) || pressedEnter) {
			Session.current = new LocalSession();
			Session.current.Login(username, password, result => {
				switch (result) {
				case LoginResult.SUCCESS:
					if (CredsStore.remember) {
						CredsStore.username = username;
						CredsStore.password = password;
					}
					Debug.Log("Local Login Successful");
					local_message = String.Empty;
					activeWindow = Window.None;
					PlayerPrefs.SetInt("ActiveLoginTab", (int)Window.LocalLogin);
					break;
				case LoginResult.ERROR_SEARCH:
					Debug.Log ("Local login credential mismatch");
					local_message = "Your username or password are incorrect";
					Session.current = new NullSession();
					break;
				case LoginResult.ERROR_NO_ACCESS:
					Debug.Log ("Local login access denied");
					local_message = "You do not have the ability to log in locally on this computer";
					Session.current = new NullSession();
					break;
				case LoginResult.ERROR_UNKNOWN:
					Debug.Log ("Unknown local login error");
					local_message = "An unknown error occurred when trying to log in. Please try again.";
					Session.current = new NullSession();
					break;
				case LoginResult.FAILURE:
					break;
				}
			});
		}
		CredsStore.remember = GUI.Toggle (new Rect (547, 150, 25, 25), CredsStore.remember, string.Empty);
		if (!CredsStore.remember) {
			CredsStore.username = String.Empty;
			CredsStore.password = String.Empty;
		}

		GUI.enabled = true;

		// This is drawn after GUI.enabled is reset, so guest sign-in works even when local login
		// is unavailable.
		if (GUI.Button (new Rect (402, 235, 180, 40), buttonSigninGuest)) {
			Session.current = new GuestSession();
			activeWindow = Window.None;
			PlayerPrefs.SetInt("ActiveLoginTab", (int)Window.LocalLogin);
		}

		DrawTabs();

		GUI.Label (new Rect (212, 175, 180, 100), local_message, messageStyle);
	}
	
	void DoNewUserWindow (int windowid) {
		GUI.Label (new Rect (0, 0, 600, 300), backgroundNewUser);

		DetectEnterKey();

		GUI.SetNextControlName("textFirstname");
		firstName = GUI.TextField (new Rect (344, 98, 225, 20), firstName);
		GUI.SetNextControlName("textLastname");
		lastName = GUI.TextField (new Rect (344, 127, 225, 20), lastName);
		GUI.SetNextControlName("textSection");
		section = GUI.TextField (new Rect (344, 156, 225, 20), section);
		GUI.SetNextControlName("textUsername");
		username = GUI.TextField (new Rect (344, 185, 225, 20), username);
		GUI.SetNextControlName("textPassword");
		password = GUI.PasswordField (new Rect (344, 214, 225, 20), password, '*');

		if (GUI.Button (new Rect (337, 235, 240, 40), buttonNewUser) || pressedEnter) {
			// If any of the five fields is empty, only a message is shown and no account is
			// created.
			if (String.IsNullOrEmpty(firstName) || String.IsNullOrEmpty(lastName) || String.IsNullOrEmpty(section) ||
				String.IsNullOrEmpty(username) || String.IsNullOrEmpty(password)) {
				local_message = "Please fill out all information fields";
			}
			else {
				LocalSession session = new LocalSession();
				// NewUser returns its result directly. Only SUCCESS makes this session current and
				// then logs in with the same credentials. On the other results the form stays open
				// and Session.current is left unchanged.
				LoginResult result = session.NewUser(username, password, section, firstName, lastName);
				switch (result) {
				case LoginResult.SUCCESS:
					Debug.Log ("New User Created");
					Session.current = session;
					Session.current.Login(username, password, loginResult => {
						if (loginResult == LoginResult.SUCCESS) {
							if (CredsStore.remember) {
								CredsStore.username = username;
								CredsStore.password = password;
							}
							Debug.Log ("Login Successful after creating local user");
							local_message = String.Empty;
							activeWindow = Window.None;
							PlayerPrefs.SetInt("ActiveLoginTab", (int)Window.LocalLogin);
						} else {
							Debug.Log("Login Unsuccessful after creating local user: " + Enum.GetName(typeof(LoginResult), loginResult));
							local_message = "Could not login with the newly created user account. Please try again";
							Session.current = new NullSession();
						}
					});
					break;
				case LoginResult.ERROR_SEARCH:
					Debug.Log ("User already exists");
					local_message = "That username is already taken. Please choose a different one";
					break;
				case LoginResult.ERROR_NO_ACCESS:
					Debug.Log ("Access denied when creating user");
					local_message = "You are not able to create new accounts";
					break;
				case LoginResult.ERROR_UNKNOWN:
					Debug.Log ("Could not create new user (generic error)");
					local_message = "The new user account could not be created";
					break;
				case LoginResult.FAILURE:
					break;
				}
			}
		}

		DrawTabs ();

		GUI.Label (new Rect (48, 220, 195, 60), local_message, messageStyle);
	}

	/// <summary>
	/// The username and the remember flag are stored as plain PlayerPrefs values. The password
	/// passes through crypt both when it is written and when it is read.
	/// </summary>
	static class CredsStore
	{
		static readonly byte[] key = Encoding.Default.GetBytes(
"CREDENTIAL_STORE_KEY_PLACEHOLDER");

		/// <summary>
		/// Each byte i is XORed with key[i % key.Length], so the key repeats across longer input.
		/// Applying crypt twice gives back the original bytes, which is why one function serves
		/// both the getter and the setter.
		/// </summary>
		static string crypt(string s) {
			byte[] bytes = Encoding.Default.GetBytes(s);
			for (int i = 0; i < bytes.Length; i++)
				bytes[i] ^= key[i % key.Length];
			return Encoding.Default.GetString(bytes);
		}

		public static string password {
			get {
				return crypt(PlayerPrefs.GetString("RememberedPassword", String.Empty));
			}
            set {
				PlayerPrefs.SetString("RememberedPassword", crypt(value));
			}
		}

		public static string username {
			get {
				return PlayerPrefs.GetString("RememberedUser", String.Empty);
			}
			set {
				PlayerPrefs.SetString("RememberedUser", value);
			}
		}

		/// <summary>
		/// This defaults to 0, so credentials are not remembered until the user ticks the toggle.
		/// </summary>
		public static bool remember {
			get {
				return PlayerPrefs.GetInt("RememberCreds", 0) != 0;
			}
			set {
				PlayerPrefs.SetInt("RememberCreds", value ? 1 : 0);
			}
		}
	}

	/// <summary>
	/// The numeric values are saved in ActiveLoginTab and cast back in doLogin, so reordering the
	/// members would change which tab a saved value reopens.
	/// </summary>
	private enum Window {
		None,
		CS2NLogin,
		LocalLogin,
		LocalNewUser
	};
}
