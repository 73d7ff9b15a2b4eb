/*
 * Keeps accounts in a file under the persistent folder: NewUser appends a user with a salted
 * password hash, and Login checks name and password through Session's SignIn and reports at once
 * through the callback. NewUser does not sign the new user in.
 */
using System;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Xml.Linq;

// Accounts of this computer, in accounts.xml under the persistent folder.
public class LocalSession : Session
{
	public LocalSession() {
		file = StorePath("accounts.xml");
	}

	public static bool IsAvailable() {
		return true;
	}

	public override void Login(string username, string password, Action<LoginResult> callback) {
		// Unlike Session's Login, a missing file is not an error here: Load gives an empty
		// accounts list, so the answer is ERROR_SEARCH.
		callback(SignIn(username, password));
	}

	public LoginResult NewUser(string username, string password, string section, string first, string last) {
		try {
			XDocument accounts = Load();
			// A name already taken returns ERROR_SEARCH and leaves the file unchanged.
			if (accounts.Root.Elements("user").Any(u => (string)u.Attribute("name") == username))
				return LoginResult.ERROR_SEARCH;
			accounts.Root.Add(new XElement("user", new XAttribute("name", username),
				new XAttribute("hash", Hash(password, RandomNumberGenerator.GetBytes(16))),
				new XAttribute("section", section), new XAttribute("first", first), new XAttribute("last", last)));
			accounts.Save(file);
			return LoginResult.SUCCESS;
		} catch (IOException) {
			return LoginResult.ERROR_NO_ACCESS;
		} catch (UnauthorizedAccessException) {
			return LoginResult.ERROR_NO_ACCESS;
		} catch (Exception) {
			return LoginResult.ERROR_UNKNOWN;
		}
	}
}
