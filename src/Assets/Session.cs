/*
 * Holds what each kind of session shares: the signed-in user's XML element, sign-in against an
 * accounts file, and badges. The static current session is what the rest of the game asks, and it
 * holds no user until a sign-in succeeds. Badges are read once from the product's badge store and
 * copied for each request with their earned flag set from the user's badge elements;
 * SendAchievements adds new ones to the user, saves, and raises AchievementEarned.
 */
using System;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Xml.Linq;
using System.Xml.Serialization;
using UnityEngine;

public abstract class Session
{
	/// <summary>
	/// Starts as a session with nobody signed in, so callers never find it null.
	/// </summary>
	public static Session current = new NullSession();

	public event Action<Achievement> AchievementEarned;

	/// <summary>
	/// Read on the first Badges call and then kept for all sessions.
	/// </summary>
	static Achievement[] badges;

	// The XML file under the persistent folder that holds this kind's accounts (null: none), and the
	// signed-in user's <user> element: in that file's document, or alone for a guest (never saved).
	protected string file;
	protected XElement user;

	protected static string StorePath(string name) {
		return Path.Combine(Application.persistentDataPath, name);
	}

	protected XDocument Load() {
		return File.Exists(file) ? XDocument.Load(file) : new XDocument(new XElement("accounts"));
	}

	protected void Save() {
		// A guest's user element belongs to no document, so nothing is written.
		if (user.Document != null)
			user.Document.Save(file);
	}

	public virtual void Login(string username, string password, Action<LoginResult> callback) {
		callback(File.Exists(file) ? SignIn(username, password) : LoginResult.ERROR_NO_ACCESS);
	}

	protected LoginResult SignIn(string username, string password) {
		// User is replaced even when nothing matches, so a failed sign-in leaves nobody signed in.
		user = Load().Root.Elements("user").FirstOrDefault(u =>
			(string)u.Attribute("name") == username && Matches(u, password));
		return user != null ? LoginResult.SUCCESS : LoginResult.ERROR_SEARCH;
	}

	// A user's password: its salted hash ("salt:hash", see Hash) where the file keeps one, else as written.
	static bool Matches(XElement u, string password) {
		string hash = (string)u.Attribute("hash");
		if (hash == null)
			return (string)u.Attribute("password") == password;
		// Decodes the salt before the colon, hashes the given password with it and compares the
		// whole "salt:hash" string; an entry without a hash is compared with its password
		// attribute.
		return Hash(password, Convert.FromBase64String(hash.Split(':')[0])) == hash;
	}

	// PBKDF2 of the password with that salt, as "salt:hash" in base64.
	protected static string Hash(string password, byte[] salt) {
		return Convert.ToBase64String(salt) + ":" + Convert.ToBase64String(
			Rfc2898DeriveBytes.Pbkdf2(password, salt, 600000, HashAlgorithmName.SHA256, 32));
	}

	public bool IsOnline() {
		return user != null;
	}

	public string GetUserFullName() {
		// The trim removes the space left when the first or last name is missing; with neither,
		// the result is empty.
		return user == null ? String.Empty : ((string)user.Attribute("first") + " " + (string)user.Attribute("last")).Trim();
	}

	public string GetUserVariable(string name) {
		return user == null ? null : user.Elements("variable")
			.Where(v => (string)v.Attribute("name") == name).Select(v => (string)v.Attribute("value")).FirstOrDefault();
	}

	static Achievement[] Badges() {
		if (badges == null) {
			XmlSerializer ser = new XmlSerializer(typeof(Achievement[]), new XmlRootAttribute("achievements"));
			badges = (Achievement[])ser.Deserialize(new StringReader(Resources.Load<TextAsset>(ProductInfo.current.badgestore).text));
		}
		return badges;
	}

	bool Earned(string slug) {
		return user != null && user.Elements("badge").Any(b => (string)b.Attribute("slug") == slug);
	}

	Achievement ForUser(Achievement a) {
		// A copy, so marking a badge earned never changes the shared cached array.
		return new Achievement(a.slug, a.name, a.description, Earned(a.slug), a.icon);
	}

	public Achievement[] GetAchievements() {
		return Badges().Select(a => ForUser(a)).ToArray();
	}

	public Achievement GetAchievementInfo(string slug) {
		return Badges().Where(a => a.slug == slug).Select(a => ForUser(a)).FirstOrDefault();
	}

	public void SendAchievements(AchievementRef[] refs) {
		foreach (AchievementRef r in refs) {
			// Without a user nothing is kept, and an already earned badge is skipped, so each
			// badge is added and announced once.
			if (user == null || Earned(r.slug))
				continue;
			user.Add(new XElement("badge", new XAttribute("slug", r.slug)));
			// Saves after each new badge, before the event is raised.
			Save();
			if (AchievementEarned != null)
				AchievementEarned(GetAchievementInfo(r.slug));
		}
	}
}
