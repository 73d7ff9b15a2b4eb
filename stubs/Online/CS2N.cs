// Stands in for CS2N, the web service of accounts, badges and competition high scores, which cannot be
// reached here: its data are kept in cs2n.xml under the persistent folder (format in README.md), and the
// service is unreachable while that file is missing.
using System;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using UnityEngine;

public class CS2N : Session
{
	public static bool showBadges = true;

	const string fileName = "cs2n.xml";
	const string unreachable = "Could not connect to CS2N.";

	public CS2N() {
		file = StorePath(fileName);
	}

	public static bool IsAvailable() {
		return File.Exists(StorePath(fileName));
	}

	XElement HighScore(string id) {
		return user.Elements("score").FirstOrDefault(s => (string)s.Attribute("competition") == id);
	}

	public void GetCompetitionScore(string id, Action<float?> ok, Action<string> error) {
		if (!IsAvailable()) {
			error(unreachable);
			return;
		}
		XElement high = HighScore(id);
		ok(high == null ? (float?)null : (float)high.Attribute("value"));
	}

	public void SendCompetitionScore(string id, float score, Action<float> ok, Action<string> error) {
		if (!IsAvailable()) {
			error(unreachable);
			return;
		}
		XElement high = HighScore(id);
		if (high == null)
			user.Add(high = new XElement("score", new XAttribute("competition", id), new XAttribute("value", score)));
		high.SetAttributeValue("value", Math.Max(score, (float)high.Attribute("value")));
		Save();
		ok((float)high.Attribute("value"));
	}

	public void OpenCompetitionSubmissionPage(string id) {
		Application.OpenURL("http://www.cs2n.org/competitions/" + id + "/submit");
	}
}
