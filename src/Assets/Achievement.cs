/*
 * Holds XML-serializable achievement records whose identity and attributes come from a
 * hyphen-separated slug, and converts between them and AchievementRef. Refs resolve back to full
 * records through Session.current.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using System.Xml.Serialization;

public class Achievement {
	public enum Level {
		Motivation = 1,
		Progress = 2,
		Mastery = 3,
		Knowledge = 4,
		Certification = 5,
	}

	[XmlAttribute]
	public string slug;
	public string name;
	public string description;
	public bool passed;
	public IImage icon;
	[XmlArrayItem("achievement")]
	public List<AchievementRef> meta;

	/// <summary>
	/// Marking this obsolete as an error blocks direct calls, but XmlSerializer still reaches it by
	/// reflection.
	/// </summary>
	[Obsolete("This constructor is for use by XML serialization only", true)]
	public Achievement() {}

	public Achievement(string slug, string name, string description, bool passed, IImage icon) {
		this.slug = slug;
		this.name = name;
		this.description = description;
		this.passed = passed;
		this.icon = icon;
	}

	/// <summary>
	/// Identity is the slug alone, so an AchievementRef with the same slug also compares equal.
	/// </summary>
	public override bool Equals(object obj) {
		if (obj is Achievement) {
			return slug == ((Achievement)obj).slug;
		} else if (obj is AchievementRef) {
			return slug == ((AchievementRef)obj).slug;
		} else {
			return false;
		}
	}

	// override object.GetHashCode
	public override int GetHashCode() {
		return slug.GetHashCode();
	}

	/// <summary>
	/// Slug parts are read by position, ignoring part 0: "x-prod-2-tag-7" gives product "prod",
	/// level Progress, tag "tag" and ordinal 7.
	/// </summary>
	public string GetProductTag() {
		return slug.Split('-')[1];
	}

	public Level GetLevel() {
		return (Level)int.Parse(slug.Split('-')[2]);
	}

	public string GetLevelTag() {
		return slug.Split('-')[3];
	}

	public int GetOrdinal() {
		return int.Parse(slug.Split('-')[4]);
	}	
}

public static class ExtensionsForAchievementRef
{
	public static Achievement DeRef(this AchievementRef r) {
		return Session.current.GetAchievementInfo(r.slug);
	}

	public static AchievementRef Ref(this Achievement a) {
		return new AchievementRef(a.slug);
	}

	/// <summary>
	/// Lazy: each ref is looked up only as the sequence is enumerated.
	/// </summary>
	public static IEnumerable<Achievement> DeRef(this IEnumerable<AchievementRef> c) {
		foreach (var r in c)
			yield return r.DeRef();
	}
}
