/*
 * Holds the XML-deserialized configuration for products, levels, platforms and robots, along with
 * polymorphic references to images, scenes and models. ProductInfo.current is read from the
 * "product" resource when that type is first used. Its name prefixes every PlayerPrefs key that
 * the static current level, starting point and robot selections write, so those setters need a
 * non-null product. Each static selection is resolved lazily: it is restored from PlayerPrefs by
 * name, and if that fails it falls back to the first entry. The robot list is filtered by the
 * current platform, which comes from BinderData.PlatformType.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using System.IO;
using UnityEngine;

public class InputMapping
{
	/// <summary>
	/// XmlElement without a wrapper maps each repeated &lt;Motor&gt; or &lt;Axis&gt; child straight
	/// into the array.
	/// </summary>
	[XmlElement("Motor")]
	public MotorRef[] motors;

	[XmlElement("Axis")]
	public Axis[] axes;

	public class MotorRef : NamedEntity
	{
		[XmlAttribute]
		public string name { get; set; }
	}
}

/* This class handles all configuration about a specific level instance
 */
[System.Serializable]
[XmlType("level")]
public class LevelInfo : NamedEntity
{
	/// <summary>
	/// Null means the level is not resolved yet. The getter fills it on first read while a product
	/// exists.
	/// </summary>
	static LevelInfo _current;
	public static LevelInfo current
	{
		get
		{
			var product = ProductInfo.current;

			// Restoration goes through the property setter, so a found level is saved again and
			// the starting point is re-synced against it.
			if (_current == null && product != null)
			{
                // A missing key or an unknown name makes Lookup return null. The setter then
                // returns early, because null is ReferenceEquals to the null field.
                current = product.levels.Lookup(PlayerPrefs.GetString(product.name + " Selected Level"));
				if (_current == null)
				{
					// The fallback writes the field directly, so the first level is neither saved
					// to PlayerPrefs nor used to re-sync the starting point.
					_current = product.levels.FirstOrDefault();
				}
			}
            

			return _current;
		}
		set
		{
			// Assigning the same instance again, or null while already null, skips the save and
			// the starting-point re-sync.
			if (ReferenceEquals(_current, value))
				return;

            _current = value;

            // Assigning null clears the field but leaves the saved name and the starting point
            // unchanged.
            if (_current != null)
            {
                // save
                PlayerPrefs.SetString(ProductInfo.current.name + " Selected Level", _current.name);

                // Default to a valid starting point if possible
                if (_current.startpoints.Length == 0)
                {
                    currentStartingPoint = null;
                }
                else
                {
                    // Reading the property here can itself trigger the starting point's lazy
                    // restore, now against the new level.
                    if (currentStartingPoint != null)
                    {
                        // This keeps the same named point across levels. For example, "Red 1" in
                        // level A becomes "Red 1" in level B. If B has no such point, the value
                        // becomes null, and the next read falls back to the saved name and then to
                        // B's first point.
                        currentStartingPoint = _current.startpoints.Lookup(currentStartingPoint.name);
                    }
                }
            }
		}
	}

	[Serializable]
	public class StartingPoint : NamedEntity
	{
		[XmlAttribute]
		public new string name { get; set; }
		[XmlAttribute]
		public string desc;
		[XmlAttribute]
		public AllianceColor color;
		public AchievementRef requirement;

		public StartingPoint()
		{
		}

		public StartingPoint(StartingPoint other)
		{
			this.name = other.name;
			this.desc = other.desc;
			this.color = other.color;
			this.requirement = other.requirement;
		}

		public override string ToString()
		{
			return desc;
		}
	}

	/// <summary>
	/// The empty default keeps the Length check and Lookup working when the XML omits
	/// &lt;startpoints&gt;.
	/// </summary>
	[XmlArray("startpoints"), XmlArrayItem("point")]
	public StartingPoint[] startpoints = new StartingPoint[0];

	static StartingPoint _currentStartingPoint;
	public static StartingPoint currentStartingPoint
	{
		get
        {
            // Calling current may first run the level's own lazy restore.
            if (_currentStartingPoint == null && current != null)
			{
                // A found point is saved again through the setter. Null is stored without touching
                // PlayerPrefs.
                currentStartingPoint = current.startpoints.Lookup(PlayerPrefs.GetString(ProductInfo.current.name + " Selected Startpoint"));
                if (_currentStartingPoint == null)
                {
                    // The fallback bypasses the setter, so the first point is not saved.
                    _currentStartingPoint = _current.startpoints.FirstOrDefault();
                }
			}
			return _currentStartingPoint;
		}
        set
        {
            _currentStartingPoint = value;
            if (_currentStartingPoint != null)
            {
                PlayerPrefs.SetString(ProductInfo.current.name + " Selected Startpoint", _currentStartingPoint.name);
            }
        }
	}

	public static AllianceColor TeamColor
	{
		get
		{
			// Any exception, including a null starting point, yields AllianceColor.None.
			try
			{
				return currentStartingPoint.color;
			}
			catch
			{
				return AllianceColor.None;
			}
		}
	}

	// Arrangement of stuff on the field
	[Serializable]
	public class Schematic
	{
		[Serializable]
		public class Feature : NamedEntity
		{
			public enum Type
			{
				Grabbable,
				StartPoint,
				Checkpoint,
				Goal,
				Obstacle,
			}

			[XmlAttribute]
			public new string name { get; set; }
			[XmlAttribute]
			public Type type;
			[XmlAttribute]
			public string desc;
			public Serialization.Vector2 location;

			public Feature()
			{
			}

			public Feature(Feature other)
			{
				type = other.type;
				name = other.name;
				desc = other.desc;
				location = new Serialization.Vector2(other.location);
			}
		}

		public IImage image;

		[XmlElement("feature")]
		public Feature[] features = new Feature[0];

        public Schematic()
        {
        }

		/// <summary>
		/// Features are copied one by one, while the image reference is shared with the source.
		/// </summary>
		public Schematic(Schematic other)
		{
			image = other.image;
			features = other.features == null ? null : Array.ConvertAll(other.features, f => new Feature(f));
		}
	}

	[XmlAttribute]
	public new string name { get; set; }
	public string description;
	public string category;
	public Schematic schematic;
	public IImage preview;

    [XmlArray("achievements"), XmlArrayItem("achievement")]
    public AchievementRef[] achievements = new AchievementRef[0];
    [XmlArray("requirements"), XmlArrayItem("achievement")]
    public AchievementRef[] requirements = new AchievementRef[0];

	[XmlElement("document")]
	public DocumentRef[] documents;

	public IScene scene;

	public LevelInfo()
	{
	}

    /// <summary>
    /// The schematic and starting points are copied element by element. The documents and
    /// achievement arrays are cloned, so their elements are shared, and preview is shared outright.
    /// </summary>
    public LevelInfo(LevelInfo other)
    {
        name = other.name;
        description = other.description;
        category = other.category;
        schematic = other.schematic == null ? null : new Schematic(other.schematic);
        preview = other.preview;
        documents = other.documents != null ? (DocumentRef[])other.documents.Clone() : null;

        // The scene is copied by calling its runtime type's constructor that takes an instance of
        // that type, such as ResourceScene(ResourceScene). So every IScene subtype used here needs
        // that constructor, and other.scene must be non-null.
        scene = (IScene)Activator.CreateInstance(other.scene.GetType(), other.scene);

        // There is no null check, so the source must have a startpoints array; the field
        // initializer supplies an empty one.
        startpoints = Array.ConvertAll(other.startpoints, s => new StartingPoint(s));

        achievements = other.achievements != null ? (AchievementRef[])other.achievements.Clone() : null;
        requirements = other.requirements != null ? (AchievementRef[])other.requirements.Clone() : null;
    }
}

public static class ExtensionsForNamedEntity
{
	/// <summary>
	/// Returns the first element whose name equals the argument under ordinal comparison, so
	/// duplicates resolve to the earliest. A null list or no match gives null.
	/// </summary>
	public static T Lookup<T>(this IEnumerable<T> list, string name) where T : NamedEntity
	{
		if (list == null)
		{
			return default(T);
		}

		return list.FirstOrDefault(n => n.name == name);
	}
}

// Robot bits -----------------------------------------------------------------

[XmlType("platform")]
public class PlatformInfo : NamedEntity
{
	/// <summary>
	/// Filled once by the static constructor from the "Robots/platforms" text resource with a
	/// &lt;platforms&gt; root. It is empty if that asset is missing.
	/// </summary>
	public static readonly PlatformInfo[] List;

	[XmlAttribute]
	public new string name { get; set; }
	[XmlAttribute]
	public TPlatformType id;
	public Port[] ports;

	static PlatformInfo()
	{
		var serializer = new XmlSerializer(typeof(PlatformInfo[]), new XmlRootAttribute("platforms"));
		TextAsset text = Resources.Load<TextAsset>("Robots/platforms");
		if (text != null)
		{
			List = (PlatformInfo[])serializer.Deserialize(new StringReader(text.text));
		}
		else
		{
			List = new PlatformInfo[0];
		}
	}

	public static PlatformInfo Find(TPlatformType id)
	{
		// Returns null when no platform has this id.
		return Array.Find(List, p => p.id == id);
	}

	/// <summary>
	/// Reads and writes the platform id kept in BinderData; assigning null is ignored.
	/// </summary>
	public static PlatformInfo current
	{
		get
		{
			return Find(BinderData.PlatformType);
		}
		set
		{
			if (value == null)
				return;

			BinderData.PlatformType = value.id;
		}
	}

	public class Port : NamedEntity
	{
		[XmlAttribute]
		public new string name { get; set; }
		[XmlAttribute]
		public RobotInfo.Device.Type type;
		[XmlAttribute]
		public string desc;
		[XmlAttribute]
		public int binderChannel;
	}
}

[XmlType("product")]
public class ProductInfo : NamedEntity
{
	/// <summary>
	/// Null when the resource is missing, which stops the level and robot selections from restoring
	/// from PlayerPrefs.
	/// </summary>
	public static ProductInfo current = ReadFromResource("product");

	[XmlAttribute]
	public new string name { get; set; }
	public string description;
	public string copyright;
	public string version;
	public string CS2Ncontentname;
	public string shorttag;
	public string documentbase;
	public string badgestore;
	public string menuLevel;
	public string welcomemessage;

	public IImage banner;

	[XmlArray("levels"), XmlArrayItem("level")]
	public LevelInfo[] levels;

	/// <summary>
	/// Created on the first successful load and reused afterwards.
	/// </summary>
	static XmlSerializer ser;
	public static ProductInfo ReadFromResource(string resourceName)
	{
		var text = Resources.Load<TextAsset>(resourceName);
		// Unity's implicit bool conversion is false for a missing asset.
		if (!text)
		{
			return null;
		}

		if (ser == null)
		{
			ser = new XmlSerializer(typeof(ProductInfo));
		}

		return (ProductInfo)ser.Deserialize(new StringReader(text.text));
	}
}

[Serializable]
[XmlInclude(typeof(AssetImage)), XmlInclude(typeof(ResourceImage))]
public abstract class IImage
{
    public abstract Texture2D GetImage();
}

[Serializable]
public class ResourceImage : IImage
{
	[XmlAttribute]
	public string src;

	public ResourceImage()
	{
	}

	public ResourceImage(string src)
	{
		this.src = src;
	}

	public override Texture2D GetImage()
	{
		return Load();
	}

	public Texture2D Load()
	{
		Texture2D tex = Resources.Load<Texture2D>(src);
		if (!tex)
		{
			// 1x1 transparent hightlight tex
			tex = new Texture2D(1, 1);
			tex.SetPixel(0, 0, Color.clear);
			tex.Apply();
		}

		return tex;
	}
}

[Serializable]
public class AssetImage : IImage
{
	[XmlAttribute]
	public string src;

	public AssetImage()
	{
	}

	public AssetImage(string src)
	{
		this.src = src;
	}

	public override Texture2D GetImage()
	{
		return Load();
	}

	public Texture2D Load()
	{
		Texture2D tex = AssetContainer.Load<Texture2D>(src);
		if (!tex)
		{
			// 1x1 transparent hightlight tex
			tex = new Texture2D(1, 1);
			tex.SetPixel(0, 0, Color.clear);
			tex.Apply();
		}

		return tex;
	}
}

[Serializable]
[XmlType("Platform")]
public class PlatformRef
{
    [XmlAttribute]
    public TPlatformType id;

    [Obsolete("This constructor should only be used by XML serialization", true)]
    public PlatformRef()
    {
    }

    public PlatformRef(TPlatformType id)
    {
        this.id = id;
    }

    public PlatformRef(PlatformInfo plat)
    {
        id = plat.id;
    }

    public PlatformInfo DeRef()
    {
        return PlatformInfo.Find(id);
    }
}

[Serializable]
[XmlRoot("achievement")]
public class AchievementRef
{
    [XmlAttribute]
    public string slug;

    [Obsolete("This constructor should only be used by XML serialization", true)]
    public AchievementRef()
    {
    }

    public AchievementRef(string slug)
    {
        this.slug = slug;
    }

    /// <summary>
    /// Equality and the hash both depend only on slug, so equal refs hash alike in sets and
    /// dictionaries. GetHashCode throws if slug is null.
    /// </summary>
    public override bool Equals(object obj)
    {
        if (obj is AchievementRef)
        {
            return this.slug == ((AchievementRef)obj).slug;
        }
        return false;
    }

    public override int GetHashCode()
    {
        return this.slug.GetHashCode();
    }
}

[Serializable]
[XmlInclude(typeof(ResourceScene))]
public abstract class IScene
{
	public abstract void Load();
}

[Serializable]
public class ResourceScene : IScene
{
	[XmlAttribute]
	public string name;

	[Obsolete("This constructor should only be used by XML serialization", true)]
	public ResourceScene()
	{
	}

	public ResourceScene(string name)
	{
		this.name = name;
	}

	public ResourceScene(ResourceScene other)
	{
		name = other.name;
	}

	public override void Load()
	{
		Application.LoadLevel(name);
	}
}

[Serializable]
public class DocumentRef
{
	[XmlAttribute]
	public string href;

	public string description;

	[Obsolete("This constructor should only be used by XML serialization", true)]
	public DocumentRef()
	{
	}

	public DocumentRef(string href)
	{
		this.href = href;
	}
}

[Serializable]
[XmlInclude(typeof(ResourceModel)), XmlInclude(typeof(AssetModel))]
public abstract class IModel
{
	public abstract GameObject Load();
}
[Serializable]
public class ResourceModel : IModel
{
	[XmlAttribute]
	public string src;

	[Obsolete("This constructor should only be used by XML serialization", true)]
	public ResourceModel()
	{
	}

	public ResourceModel(string src)
	{
		this.src = src;
	}

	public override GameObject Load()
	{
		return Resources.Load<GameObject>(src);
	}
}

[Serializable]
public class AssetModel : IModel
{
	[XmlAttribute]
	public string src;

	[Obsolete("This constructor should only be used by XML serialization", true)]
	public AssetModel()
	{
	}

	public AssetModel(string src)
	{
		this.src = src;
	}

	public override GameObject Load()
	{
		return AssetContainer.Load<GameObject>(src);
	}
}

[XmlType("robot")]
public class RobotInfo : NamedEntity
{
	/// <summary>
	/// Holds every loaded robot regardless of platform; the List property applies the platform
	/// filter.
	/// </summary>
	static private List<RobotInfo> list;
	static XmlSerializer ser = null;

	static RobotInfo _current;

	[XmlAttribute]
	public new string name { get; set; }
	public PlatformRef[] platforms;
	public IModel model;
	public IImage preview;
	public string description;
	public Motor[] motors;
	public Sensor[] sensors;
	public LevelSettings levelsettings;

	static RobotInfo()
	{
		// If no robot matches the current platform, including when no platform is set, the
		// application quits.
		Reload();

		if (!List.Any())
		{
			Debug.LogError("No robots available for this platform or platform not set");
			Application.Quit();
		}
	}

	public static void Reload()
	{
		// The "robots" container holds nested containers. Each TextAsset in them is a <robots>
		// document, and all of them are concatenated.
		AssetContainer realContainer = AssetContainer.Load<AssetContainer>("robots");
		if (realContainer)
		{
			List<RobotInfo> robots = new List<RobotInfo>();
			foreach (var container in realContainer.assets.OfType<AssetContainer>())
			{
				foreach (var text in container.assets.OfType<TextAsset>())
				{
					if (ser == null)
					{
						ser = new XmlSerializer(typeof(RobotInfo[]), new XmlRootAttribute("robots"));
					}

					robots.AddRange((RobotInfo[])ser.Deserialize(new StringReader(text.text)));
				}
			}

			list = robots;
		}
		else
		{
			list = new List<RobotInfo>();
		}

		// Re-resolves the selection by name against the reloaded, platform-filtered list, and
		// saves it again if found.
		if (_current != null)
		{
			current = List.Lookup(_current.name);
		}
	}

	public static RobotInfo current
	{
		get
		{
			// Reads the saved name only while no robot is held. An unknown name leaves the field
			// null.
			if (_current == null && ProductInfo.current != null)
			{
				_current = List.Lookup(PlayerPrefs.GetString(ProductInfo.current.name + " Selected Robot"));
			}

			if (_current != null)
			{
				// If the held robot does not support the current platform, it is looked up again
				// by name in the filtered list. It becomes null if no robot of that name exists
				// there.
				if (!_current.platforms.Any((p) => p.id == PlatformInfo.current.id))
				{
					_current = List.Lookup(_current.name);
				}
			}

			// The first robot is returned as a fallback without being stored or saved.
			if (_current == null && List.Any())
			{
				return List.First();
			}
			else
			{
				return _current;
			}
		}
		set
		{
			_current = value;
			if (_current != null)
			{
				PlayerPrefs.SetString(ProductInfo.current.name + " Selected Robot", _current.name);
			}
		}
	}

	/// <summary>
	/// Builds a new filtered array on every read, and returns an empty one when the platform id
	/// matches no PlatformInfo.
	/// </summary>
	public static RobotInfo[] List
	{
		get
		{
			if (PlatformInfo.current == null)
			{
				return new RobotInfo[0];
			}
			return list
				.Where(r => r.platforms.Any(p => p.id == PlatformInfo.current.id))
				.ToArray();
		}
	}

	// A mapping of 'feature' names to 'port' name
	public abstract class Device : NamedEntity
	{
		public class Connection
		{
			[XmlAttribute]
			public TPlatformType platform;
			[XmlAttribute]
			public string port;
		}

		public enum Type
		{
			motor,
			sensor,
		}

		[XmlAttribute]
		public new string name { get; set; }

		[XmlElement("connection")]
		public Connection[] connections;
	}

	// Readonly, just list descriptions
	public class Motor : Device
	{
	}

	// Enable perspective, show angle
	public class Sensor : Device
	{
		/// <summary>
		/// Hides Device.Type, so Sensor.Type here names the sensor kinds rather than motor or
		/// sensor.
		/// </summary>
		public new enum Type
		{
			Encoder,
			Potentiometer,
			Touch,
			Sonar,
			Light,
			Compass,
			Gyro,
			IR,
			LED, //not actually setup
		}

		[XmlAttribute]
		public Sensor.Type type;
	}

	public class LevelSettings
	{
		public class CameraSettings
		{
			public Serialization.Vector3 cameraoffset;
			public Serialization.Vector3 lookoffset;
		}

		public InputMapping[] driverControls;
		public CameraSettings camera;
	}
}
