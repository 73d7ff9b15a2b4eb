// The host that stands in for Unity's scene loading: each scene built in code with the objects, names, components and fields the scripts look up.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;

/// <summary>
/// Builds every scene in code. Register hands each builder to Engine under its name. A builder runs
/// when its scene loads and creates the objects, then fills their fields. Add gives components
/// their textures and skins, Set writes a field by name, and Size fixes a style's width and height.
/// </summary>
public static class Scenes
{
	// The registered scenes' names in build order
	public static readonly List<string> Names = new List<string>();

	// Scene 0 first, then the menus, then the level scenes product.xml names, by the category of their levels
	public static void Register()
	{
		// Clearing first stops Names from listing scenes twice when Register runs again. A scene's
		// index in Names is then the order in which AddScene was called, with Splash at 0.
		Names.Clear();
		AddScene("Splash", SplashScene);
		AddScene("Menu", MenuScene);
		AddScene("MenuClassic", MenuClassicScene);
		AddScene("Menu2", Menu2Scene);
		// The builders are keyed by level category. A level whose category is not one of these
		// three keys makes builders[level.category] throw KeyNotFoundException.
		Dictionary<string, Action> builders = new Dictionary<string, Action>();
		builders["training"] = TrainingScene;
		builders["highrise"] = HighriseScene;
		builders["beltway"] = BeltwayScene;
		// ProductInfo.current has to be loaded before Register runs. Each level's scene is cast to
		// ResourceScene, so a scene of another type throws InvalidCastException here.
		foreach (LevelInfo level in ProductInfo.current.levels)
		{
			string scene = ((ResourceScene)level.scene).name;
			// Several levels can name one scene, and the Contains check registers it only once.
			// The first level that names a scene picks its builder; the builder reads
			// LevelInfo.current when it runs, so each level still gets its own zones and badges.
			if (!Names.Contains(scene))
				AddScene(scene, builders[level.category]);
		}
	}

	/// <summary>
	/// Registering with Engine and appending to Names in one step keeps the two in the same order.
	/// </summary>
	static void AddScene(string name, Action build)
	{
		Engine.AddScene(name, build);
		Names.Add(name);
	}

	public static void SplashScene()
	{
		GameObject go = new GameObject("Splash");
		// Add rather than AddComponent, so Splash's public texture and skin fields are filled
		// before the rects are set.
		Splash splash = Add<Splash>(go);
		splash.buttonRect = new Rect(300, 350, 200, 100);
		splash.PDFButtonRect = new Rect(620, 550, 160, 30);
		go.AddComponent<RBC>();
		Add<LoginGUI>(go);
	}

	public static void MenuScene()
	{
		GameObject go = new GameObject("Menu");
		go.AddComponent<GUITexture>();
		MenuNavigationX menu = Add<MenuNavigationX>(go);
		menu.backgrounds = Backgrounds();
		menu.top = new Rect(0, 0, 800, 100);
		menu.t_LeftButtons = new Rect(10, 10, 80, 80);
		menu.t_ModeButtons = new Rect(150, 30, 500, 40);
		menu.t_RightButtons = new Rect(710, 10, 80, 80);
		menu.t_currentRobotTitle = new Rect(300, 75, 200, 20);
		menu.b_playButton = new Rect(640, 530, 150, 60);
		menu.buttonSpace = 10;
		// Each string has to match a public GUIStyle field of the component exactly. GetField
		// returns null for any other name, and the lookup then throws.
		Size(menu, 80, 30, "backButton", "badgeButton", "badgeButtonActive", "settingButton", "settingButtonActive", "webButton");
		Size(menu, 100, 40, "chooseRobotButton", "choosRobotButtonActive", "trainingButton", "trainingButtonActive",
			"highriseButton", "highriseButtonActive", "beltwayButton", "beltwayButtonActive");
		// playButton is itself a GUIStyle, so this calls the overload that takes a style.
		Size(menu.playButton, 150, 60);
		BadgeWindow(menu);
		menu.SettingsWindowAreaRect = new Rect(200, 100, 400, 300);
		menu.settingContentRect = new Rect(20, 50, 360, 240);
		menu.closeButton2Rect = new Rect(600, 100, 40, 40);

		ChooseRobotX robots = Add<ChooseRobotX>(go);
		robots.contentArea = new Rect(20, 110, 380, 300);
		robots.statsRect = new Rect(20, 420, 380, 80);
		Size(robots, 190, 30, "TitleText", "currentRobotTitle");

		TrainingMenuX training = Add<TrainingMenuX>(go);
		training.contentArea = new Rect(20, 110, 760, 410);
		training.titleArea = new Rect(0, 0, 760, 30);
		training.lowerContent = new Rect(0, 30, 760, 380);
		training.lowerLeft = new Rect(0, 0, 400, 380);
		training.lowerRight = new Rect(420, 0, 340, 380);
		training.pdfRect = new Rect(0, 300, 340, 40);
		Size(training, 190, 25, "tableButtons");
		Size(training, 40, 40, "pFDStyle");

		// Both menus get identical layout fields, which Table writes by name through reflection.
		Table(Add<HighriseMenuX>(go));
		Table(Add<BeltwayMenuX>(go));
		TutorialManager tutorial = Add<TutorialManager>(go);
		tutorial.inMenu = true;
		tutorial.tutorials = new Texture2D[] { Art("tutorial") };
		go.AddComponent<PDFGeneration>();
		// The menu preview runs with inGameCamera false; only the in-game robot switch window in
		// Scoring passes true.
		Preview(new Rect(420, 110, 360, 300), false);
	}

	public static void MenuClassicScene()
	{
		GameObject go = new GameObject("Menu");
		MenuNavigation menu = Add<MenuNavigation>(go);
		menu.chooseRobotButtonRect = new Rect(10, 320, 197, 44);
		menu.chooseGameModeButtonRect = new Rect(10, 370, 197, 44);
		menu.chooseStartPointButtonRect = new Rect(10, 420, 197, 44);
		menu.chooseStartButtonRect = new Rect(610, 540, 180, 50);
		menu.backButtonRect = new Rect(10, 550, 90, 40);
		menu.badgeButtonRect = new Rect(110, 550, 90, 40);
		BadgeWindow(menu);
		go.AddComponent<ChooseRobot>();
		ChooseGameMode modes = Add<ChooseGameMode>(go);
		Size(modes.buttonStyle, 260, 24);
		Size(modes, 24, 24, "PDFbuttonStyle", "RBCbuttonStyle");
		Size(Add<ChooseStartingPoint>(go), 20, 20, "redButton", "blueButton");
		go.AddComponent<PDFGeneration>();
		Preview(new Rect(300, 300, 270, 200), false);
	}

	public static void Menu2Scene()
	{
		GameObject go = new GameObject("Menu");
		go.AddComponent<GUITexture>();
		Menu2 menu = Add<Menu2>(go);
		menu.backgroungTextures = Backgrounds();
		menu.chooseRobotButtonRect = new Rect(20, 10, 100, 60);
		menu.trainingButtonRect = new Rect(130, 10, 100, 60);
		menu.highriseButtonRect = new Rect(240, 10, 100, 60);
		menu.beltwayButtonRect = new Rect(350, 10, 100, 60);
		menu.selectRobotButtonRec = new Rect(20, 100, 370, 400);
		menu.blackDividerRect = new Rect(400, 100, 10, 400);
		menu.currentRobotTitleRect = new Rect(420, 100, 360, 30);
		// The chained assignment gives all three fields the same rect. Rect is a struct, so each
		// field holds its own copy.
		menu.descriptRect = menu.highriseDescRect = menu.beltwaySPRect = new Rect(420, 100, 360, 300);
		menu.backButtonRect = new Rect(10, 540, 90, 40);
		menu.badgeButtonRect = new Rect(110, 540, 90, 40);
		menu.settingsButtonRect = new Rect(210, 540, 90, 40);
		menu.webButtonRect = new Rect(310, 540, 90, 40);
		menu.startButtonRect = new Rect(640, 520, 150, 70);
		BadgeWindow(menu);
		go.AddComponent<PDFGeneration>();
		Preview(new Rect(420, 140, 360, 300), false);
	}

	public static void TrainingScene()
	{
		Toolkit toolkit = Level();
		// Slugs returns this level's motivation badges in product order. Slug(slugs, n) returns
		// string.Empty instead of throwing when the level has fewer than n + 1 of them.
		string[] slugs = Slugs(Achievement.Level.Motivation);
		GameObject cp1 = Zone<Checkpoint>("cp1", 0, -0.3f, Color.yellow).gameObject;
		cp1.GetComponent<Checkpoint>().achievement = Slug(slugs, 0);
		GameObject cp2;
		// The level name picks what the second checkpoint becomes, and it has to match exactly.
		// Any other name gets a plain yellow Checkpoint.
		switch (LevelInfo.current.name)
		{
		case "SENSORS 4: COLOR":
			LEDCheckColor pad = Zone<LEDCheckColor>("cp2", 0, 0.3f, Color.green);
			pad.ledCC = pad.GetComponent<LEDCurrentColor>();
			pad.targetColor = "green";
			pad.slug = Slug(slugs, 1);
			cp2 = pad.gameObject;
			break;
		case "SEARCH AND RESCUE":
			FireRoom room = Zone<FireRoom>("cp2", 0, 0.3f, Color.red);
			room.slug = Slug(slugs, 1);
			room.winAfterDestroy = true;
			// The "Fire Out" child sits at the room's own origin and is the transform the room
			// uses as its checkpoint.
			room.activateCheckPoint = Child(room.gameObject, "Fire Out", Vector3.zero).transform;
			cp2 = room.gameObject;
			break;
		default:
			cp2 = Zone<Checkpoint>("cp2", 0, 0.3f, Color.yellow).gameObject;
			cp2.GetComponent<Checkpoint>().achievement = Slug(slugs, 1);
			break;
		}
		EndZone end = Zone<EndZone>("End Zone", 0, 0.9f, Color.white);
		// The end zone takes the first progress badge, or the first mastery badge when there are
		// no progress badges. For example, progress [p1] with mastery [m1, m2] concatenates to
		// [p1, m1, m2], and index 0 gives p1.
		end.achievement = Slug(Slugs(Achievement.Level.Progress).Concat(Slugs(Achievement.Level.Mastery)).ToArray(), 0);
		// Zone makes every tile a trigger; this obstacle is 0.2 tall and turns the trigger off so
		// that it blocks instead.
		Zone<Obstacle>("Obstacle", -0.4f, 0.3f, Color.black, 0.2f).collider.isTrigger = false;
		Zone<RobotDetector>("Robot Detector", 0.4f, -0.3f, Color.white);
		Garbage garbage = Add<Garbage>(new GameObject("Garbage"));
		for (int i = 1; i <= 2; i++)
		{
			// x = 0.8 * i - 1.2 puts the two garbage tiles at -0.4 and 0.4, both at z 0.6. Each
			// tile is parented under Garbage and listed in its garbage list.
			DestoryOnCollision item = Zone<DestoryOnCollision>("Garbage " + i, 0.8f * i - 1.2f, 0.6f, Color.grey);
			item.transform.parent = garbage.transform;
			garbage.garbage.Add(item.transform);
		}
		// Zone<Transform> always finds an existing Transform, so no component is added; the beacon
		// is only a tall red tile with the IR Emitter tag.
		GameObject beacon = Zone<Transform>("IR Beacon", 0.4f, 0.9f, Color.red, 0.2f).gameObject;
		beacon.tag = "IR Emitter";
		// Toolkit tracks the goals in this order: first checkpoint, second checkpoint, end zone.
		toolkit.GoalsToTrack = new List<GameObject> { cp1, cp2, end.gameObject };
	}

	public static void HighriseScene()
	{
		Toolkit toolkit = Level();
		HighriseGame game = Add<HighriseGame>(new GameObject("Highrise"));
		game.checkpointSlug = Slug(Slugs(Achievement.Level.Motivation), 0);
		toolkit.GoalsToTrack = new List<GameObject> { Scoring(game) };
		Autoloader loader = Add<Autoloader>(new GameObject("Autoloader"));
		// y 0.025 is half the 0.05 cube size that Prefabs.Cube uses.
		loader.transform.position = new Vector3(0.45f, 0.025f, -0.5f);
		// Prefabs.Load goes through Resources.Load, so "Prefabs/Red Block" has to be registered by
		// the time this scene builds.
		loader.prefab = Prefabs.Load("Prefabs/Red Block");
	}

	public static void BeltwayScene()
	{
		Toolkit toolkit = Level();
		new GameObject("Messenger").AddComponent<Messenger>();
		toolkit.GoalsToTrack = new List<GameObject> { Scoring(Add<BeltwayGame>(new GameObject("Beltway"))) };

		GameObject control = new GameObject("Belt Control");
		control.AddComponent<LEDCurrentColor>();
		BeltControlX belt = control.AddComponent<BeltControlX>();
		string[] colours = new string[] { "Orange", "BlueGreen", "Green", "DarkOrange", "Blue", "Red" };
		List<Transform> stops = new List<Transform>();
		for (int i = 0; i < colours.Length; i++)
			stops.Add(Zone<StopZone>("Stop Zone " + colours[i], i < 3 ? 0.45f : -0.45f, 0.3f + 0.5f * (i < 3 ? i - 1 : 4 - i), Color.white).transform);
		// Home is the seventh and last entry of stopZones. It is a child of Belt Control at local
		// z -1.1, which equals world z because Belt Control stays at the origin.
		stops.Add(Child(control, "Stop Zone Home", new Vector3(0, 0, -1.1f)).transform);
		belt.stopZones = stops.ToArray();

		// side takes only the values -1 and 1. West sits at x -0.45 unrotated, and East sits at x
		// 0.45 turned 180 degrees. Each belt is 1.8 long and centred at z 0.3, so it spans -0.6 to
		// 1.2.
		for (int side = -1; side <= 1; side += 2)
		{
			GameObject go = new GameObject(side > 0 ? "Belt East" : "Belt West");
			go.transform.position = new Vector3(0.45f * side, 0.02f, 0.3f);
			go.transform.rotation = Quaternion.Euler(0, side > 0 ? 180 : 0, 0);
			// Shape collides by default and so returns the BoxCollider, which this line turns into
			// a trigger.
			Prefabs.Shape(go, new Vector3(0.3f, 0.02f, 1.8f), Color.grey).isTrigger = true;
			go.AddComponent<BeltLogicHandler>();
			go.AddComponent<ScrollingTexture>().directionChange = true;
		}
		Zone<ArrowActivation>("Arrow Forward", 0.1f, -0.45f, Color.green).padDirection = ArrowActivation.Direction.forward;
		ArrowActivation back = Zone<ArrowActivation>("Arrow Backward", -0.1f, -0.45f, Color.red);
		back.padDirection = ArrowActivation.Direction.backward;
		// Only the backward pad sets ID, to 1; the forward pad keeps the field's default.
		back.ID = 1;
		Zone<BeltwayPlayground>("Beltway Playground", 0.45f, 1.05f, Color.cyan).slug =
			Slug(Slugs(Achievement.Level.Progress), 0);
	}

	// What every level scene holds: BrainCube with the challenge's scripts, the cameras, the field with its
	// walls and start points, the measurement toolkit and the tutorial
	static Toolkit Level()
	{
		GameObject brain = new GameObject("BrainCube");
		ChallengeManager cm = Add<ChallengeManager>(brain);
		Size(cm, 400, 200, "successWindowStyle", "failWindowStyle");
		Size(cm, 100, 40, "continueButtonStyle", "exitButtonStyle", "retryButtonStyle");
		BadgeNotifier notifier = Add<BadgeNotifier>(brain);
		Size(notifier.motivationWindowStyle, 400, 130);
		Size(notifier.progressWindowStyle, 400, 420);
		Size(notifier, 100, 40, "continueButtonStyle", "exitButtonStyle");
		brain.AddComponent<InputController>();
		brain.AddComponent<RobotCControl>();
		Size(Add<SmallMainGUI>(brain).buttonStyle, 120, 20);
		brain.AddComponent<ResetSimulationController>();

		// A null parent makes these cameras root objects, so their local positions are world
		// positions.
		GameObject plan = Child(null, "Plan Camera", new Vector3(0, 4, 0));
		plan.transform.rotation = Quaternion.Euler(90, 0, 0);
		plan.AddComponent<BirdsEyeCamera>();
		GameObject driver = Child(null, "Driver Camera", new Vector3(0, 0.8f, -1.6f));
		DriverCamera seat = driver.AddComponent<DriverCamera>();
		driver.AddComponent<Camera>();
		seat.redPosition = Child(null, "Red Driver", new Vector3(-0.6f, 0.8f, -1.6f)).transform;
		seat.bluePosition = Child(null, "Blue Driver", new Vector3(0.6f, 0.8f, -1.6f)).transform;
		GameObject main = Child(null, "Camera", new Vector3(0, 1.5f, -2));
		// each view is the main camera while it is the active one: the toolkit and the sensor view draw for Camera.main
		main.tag = plan.tag = driver.tag = "MainCamera";
		SpringFollowCamera spring = main.AddComponent<SpringFollowCamera>();
		spring.distance = 1;
		spring.distanceMin = 0.5f;
		spring.distanceMax = 3;
		main.rigidbody.useGravity = false;
		MouseOrbitImproved orbit = main.AddComponent<MouseOrbitImproved>();
		orbit.distance = 1.5f;
		orbit.distanceMin = 0.5f;
		orbit.distanceMax = 3;
		SwitchCamera cameras = Add<SwitchCamera>(main);
		cameras.MovingCamera = main.GetComponent<Camera>();
		cameras.StaticCamera = plan.GetComponent<Camera>();
		cameras.DriverCamera = driver.GetComponent<Camera>();
		cameras.rect = new Rect(620, 10, 170, 40);
		cameras.horizontal = true;
		cameras.sensorButtonRect = new Rect(575, 10, 40, 40);
		Size(cameras, 40, 40, "camera1", "camera2", "camera3", "camera4", "sensorViz");
		SensorViz viz = main.AddComponent<SensorViz>();
		// This needs the "Prefabs/Line" prefab registered, because SensorViz takes its material
		// from that prefab's renderer.
		viz.lineMaterial = Prefabs.Load("Prefabs/Line").renderer.material;
		viz.enabled = false;
		main.AddComponent<AudioSource>();

		// the 1.2 by 2.4 m table that BoundPosition keeps cubes on, on the terrain layer the toolkit places waypoints on
		GameObject floor = Child(null, "Floor", new Vector3(0, -0.05f, 0));
		// The floor's centre is at y -0.05 with a height of 0.1, so its top face is at y 0, which
		// is where Zone and Cube place things.
		floor.layer = 8;
		Prefabs.Shape(floor, new Vector3(1.2f, 0.1f, 2.4f), Color.grey);
		// Walls 0 and 1 sit at z +1.25 and -1.25 and are 1.4 long across x. Walls 2 and 3 sit at x
		// +0.65 and -0.65 and are 2.6 long. Each wall is 0.1 thick, so its inner face lies on the
		// floor edge at 1.2 or 0.6.
		for (int i = 0; i < 4; i++)
		{
			float sign = i % 2 == 0 ? 1 : -1;
			GameObject wall = Child(null, "Wall " + i, i < 2 ? new Vector3(0, 0.1f, 1.25f * sign) : new Vector3(0.65f * sign, 0.1f, 0));
			Prefabs.Shape(wall, i < 2 ? new Vector3(1.4f, 0.2f, 0.1f) : new Vector3(0.1f, 0.2f, 2.6f), Color.white);
		}
		// A red start point goes to x -0.3 and any other colour to x 0.3, both at z -0.9. Scoring
		// later looks up "sp1" and "sp2" by name, so highrise and beltway levels need start points
		// with those names.
		foreach (LevelInfo.StartingPoint point in LevelInfo.current.startpoints)
			Zone<StartPoint>(point.name, point.color == AllianceColor.Red ? -0.3f : 0.3f, -0.9f, Color.white);

		GameObject tools = new GameObject("Toolkit");
		Toolkit toolkit = Add<Toolkit>(tools);
		toolkit.ToolKitWindowRect = new Rect(10, 130, 160, 50);
		toolkit.WayPointPrefab = Prefabs.Load("Prefabs/Waypoint");
		toolkit.LabelPrefab = Prefabs.Load("Prefabs/Label");
		toolkit.LabelPrefabLeft = Prefabs.Load("Prefabs/Label Left");
		toolkit.LabelPrefabRight = Prefabs.Load("Prefabs/Label Right");
		toolkit.LineSegPrefab = Prefabs.Load("Prefabs/Line");
		toolkit.LineSegHeadingPrefab = Prefabs.Load("Prefabs/Heading Line");
		toolkit.WayPointsRoot = Child(tools, "WayPoints", Vector3.zero).transform;
		toolkit.LabelsRoot = Child(tools, "Labels", Vector3.zero).transform;
		toolkit.LineSegmentRoot = Child(tools, "LineSegments", Vector3.zero).transform;
		toolkit.WayPointElevationFactor = toolkit.HeadingElevationFactor = new Vector3(0, 0.01f, 0);
		toolkit.HeadingRayLength = 0.3f;

		TutorialManager tutorial = Add<TutorialManager>(new GameObject("Tutorial"));
		tutorial.tutorials = new Texture2D[] { Art("tutorial 1"), Art("tutorial 2"), Art("tutorial 3") };
		tutorial.TutorialWindowRect = new Rect(150, 100, 500, 400);
		tutorial.TutorialWindowAreaRect = new Rect(0, 0, 500, 400);
		tutorial.CloseButtonRect = new Rect(460, 0, 40, 40);
		tutorial.TutorialNavigationRect = new Rect(180, 350, 140, 40);
		tutorial.tButtonRect = new Rect(750, 550, 40, 40);
		Size(tutorial, 40, 40, "CloseButton", "tButtonStyle", "tButtonStyleActive");
		Size(tutorial, 60, 30, "TutorialBtnPrev", "TutorialBtnNext", "TutorialBtnPrev_Disabled", "TutorialBtnNext_Disabled");
		// The toolkit is returned so that each level builder can fill GoalsToTrack.
		return toolkit;
	}

	// The highrise field that HighriseGame and BeltwayGame score (their fields have the same names): the scoring
	// zone, the three coloured posts, two blocks of each colour, the robot switch window with its preview
	static GameObject Scoring(Component game)
	{
		Goal zone = Zone<Goal>("Scoring Zone", 0, 0.3f, Color.white, 0.3f);
		// Set looks fields up on the runtime type, which is how one helper fills both HighriseGame
		// and BeltwayGame. A name missing from the type makes GetField return null and the call
		// throw.
		Set(game, "scoringZone", zone);
		Color[] colours = new Color[] { Color.red, Color.green, Color.blue };
		for (int i = 0; i < 3; i++)
		{
			// The cast pairs enum value i with colours[i]. Posts and blocks get matching names and
			// colours only if Block.Color values 0–2 are red, green and blue in that order.
			Block.Color colour = (Block.Color)i;
			// Post x = 0.4 * i - 0.4 gives -0.4, 0 and 0.4, all at z 0.7. The field name is built
			// from the colour, so Red gives "redBase".
			PostGoal post = Zone<PostGoal>(colour + " Post", 0.4f * i - 0.4f, 0.7f, colours[i], 0.3f);
			post.retain = true;
			Set(game, colour.ToString().ToLower() + "Base", post);
			for (int n = 1; n <= 2; n++)
				Prefabs.Cube(colour + " Block " + n, colour, new Vector3(0.3f * i + 0.1f * n - 0.55f, 0.025f, -0.4f));
		}
		// GameObject.Find returns null when a name is missing, and reading .collider then throws.
		// This needs the start points that Level created.
		Set(game, "baseTiles", new Collider[] { GameObject.Find("sp1").collider, GameObject.Find("sp2").collider });
		Set(game, "scorePosition", new Vector2(330, 10));
		Set(game, "scoreRect", new Rect(0, 0, 60, 30));
		Set(game, "timerRect", new Rect(70, 0, 60, 30));
		Set(game, "SPRects", new Rect[] { new Rect(40, 60, 40, 40), new Rect(150, 60, 40, 40) });
		Set(game, "switchBtnRect", new Rect(720, 60, 70, 30));
		Set(game, "switchWndRect", new Rect(150, 100, 500, 400));
		Set(game, "robotsRect", new Rect(20, 40, 200, 120));
		Set(game, "fieldRect", new Rect(250, 40, 230, 200));
		Set(game, "blackLineRect", new Rect(240, 40, 2, 300));
		Set(game, "warningLabelRect", new Rect(20, 300, 460, 40));
		Set(game, "switchButtonRect", new Rect(300, 350, 90, 30));
		Set(game, "cancelButtonRect", new Rect(400, 350, 90, 30));
		Set(game, "closeButtonRect", new Rect(460, 0, 40, 40));
		Size(game, 400, 200, "matchCompletedWindowStyle");
		Size(game, 100, 40, "continueButtonStyle", "exitButtonStyle", "closeButton");
		Size(game, 150, 30, "submitScoreButton");
		RobotPreview preview = Preview(new Rect(170, 270, 200, 200), true);
		Set(game, "robotPreview", preview);
		Set(game, "previewCam", preview.previewCamera.transform);
		GUITexture background = new GameObject("Robot Switch Background").AddComponent<GUITexture>();
		background.texture = Art("robotSwitchBG");
		Set(game, "robotSwitchBG", background);
		// The scoring zone's object is returned as the single goal that the toolkit tracks.
		return zone.gameObject;
	}

	// The robot preview and its camera, as the menus and the robot switch windows have them
	static RobotPreview Preview(Rect rect, bool inGameCamera)
	{
		GameObject camera = new GameObject("Preview Camera");
		// The viewport rect is normalised: x runs from 0.55 to 0.95 and y from 0.2 to 0.7 of the
		// screen.
		camera.AddComponent<Camera>().rect = new Rect(0.55f, 0.2f, 0.4f, 0.5f);
		RobotPreview preview = Add<RobotPreview>(new GameObject("Robot Preview"));
		preview.previewCamera = camera.AddComponent<MouseOrbitImproved>();
		preview.inGameCamera = inGameCamera;
		preview.rect = rect;
		// The 30 by 30 rotate overlay sits at the bottom-left of the preview rect. For (420, 110,
		// 360, 300) that gives (420, 380, 30, 30).
		preview.rotateOverlayRect = new Rect(rect.x, rect.yMax - 30, 30, 30);
		preview.forwardArrow = Prefabs.Load("Prefabs/Forward Arrow");
		preview.backwardArrow = Prefabs.Load("Prefabs/Backward Arrow");
		preview.doubleArrow = Prefabs.Load("Prefabs/Double Arrow");
		return preview;
	}

	// The badge window the three menus draw (their fields have the same names)
	static void BadgeWindow(Component menu)
	{
		Set(menu, "AchievementsWindowAreaRect", new Rect(100, 100, 600, 400));
		Set(menu, "PDFButtonRect", new Rect(440, 10, 150, 30));
		Set(menu, "closeButtonRect", new Rect(700, 100, 40, 40));
		Set(menu, "linespace", 10);
		Size(menu, 40, 40, "closeButton");
		Size(menu, 100, 100, "BadgeStyle");
		Size(menu, 20, 100, "DiamondStyle");
	}

	// The table lists and start point schematics of HighriseMenuX and BeltwayMenuX (fields of the same names)
	static void Table(Component menu)
	{
		Set(menu, "contentArea", new Rect(20, 110, 760, 410));
		Set(menu, "titleArea", new Rect(0, 0, 760, 30));
		Set(menu, "leftArea", new Rect(0, 0, 400, 410));
		Set(menu, "rightArea", new Rect(420, 0, 340, 90));
		Set(menu, "schemRect", new Rect(440, 210, 310, 310));
		Size(menu, 190, 25, "tableButtons");
		Size(menu, 40, 40, "pFDStyle");
		Size(menu, 20, 20, "redButton", "blueButton");
	}

	static List<Texture> Backgrounds()
	{
		return new List<Texture> { Art("background robots"), Art("background training"), Art("background highrise"), Art("background beltway") };
	}

	// The level's badges of that kind, in the order product.xml lists them
	static string[] Slugs(Achievement.Level kind)
	{
		// Where keeps the order of the list, and each achievement is dereferenced to read its
		// level.
		return LevelInfo.current.achievements.Where(a => a.DeRef().GetLevel() == kind).Select(a => a.slug).ToArray();
	}

	static string Slug(string[] slugs, int index)
	{
		// An index past the end returns string.Empty instead of throwing, so levels with fewer
		// badges still build.
		return index < slugs.Length ? slugs[index] : string.Empty;
	}

	// A coloured trigger tile of 0.3 by 0.3 standing on the floor at x, z, holding that component
	static T Zone<T>(string name, float x, float z, Color color, float height = 0.02f) where T : Component
	{
		// y = height / 2 stands the tile on the floor's top at y 0. The default height of 0.02
		// puts the centre at 0.01.
		GameObject go = Child(null, name, new Vector3(x, height / 2, z));
		Prefabs.Shape(go, new Vector3(0.3f, height, 0.3f), color).isTrigger = true;
		// An existing component of type T is reused, as with Transform; only when there is none
		// does Add create one and fill its art.
		return go.GetComponent<T>() ?? Add<T>(go);
	}

	static GameObject Child(GameObject parent, string name, Vector3 localPosition)
	{
		GameObject go = new GameObject(name);
		// Without a parent the object stays at the root, and its local position is its world
		// position.
		if (parent != null)
			go.transform.parent = parent.transform;
		go.transform.localPosition = localPosition;
		return go;
	}

	// Adds the component with its art: a blank texture for each of its texture fields and a skin for each skin field
	static T Add<T>(GameObject go) where T : Component
	{
		T component = go.AddComponent<T>();
		// Only public instance fields are scanned, and the type match is exact. A field of type
		// Texture or Texture2D gets a texture named after it, and a GUISkin field gets a new skin.
		// Fields of other texture types are left alone.
		foreach (FieldInfo field in typeof(T).GetFields(BindingFlags.Public | BindingFlags.Instance))
		{
			if (field.FieldType == typeof(Texture) || field.FieldType == typeof(Texture2D))
				field.SetValue(component, Art(field.Name));
			else if (field.FieldType == typeof(GUISkin))
			{
				GUISkin skin = ScriptableObject.CreateInstance<GUISkin>();
				skin.name = field.Name;
				field.SetValue(component, skin);
			}
		}
		return component;
	}

	static Texture2D Art(string name)
	{
		// A 1 by 1 texture whose name is the only thing that tells the art apart.
		Texture2D texture = new Texture2D(1, 1);
		texture.name = name;
		return texture;
	}

	static void Set(Component component, string field, object value)
	{
		// GetField with no binding flags finds only public fields. A misspelt name yields null and
		// a NullReferenceException.
		component.GetType().GetField(field).SetValue(component, value);
	}

	// Gives the styles of those fields a fixed size, as the scene's skin does
	static void Size(Component component, float width, float height, params string[] styles)
	{
		// GUIStyle is a class, so resizing the object read from the field changes the component's
		// own style. A null style field throws in the overload below.
		foreach (string style in styles)
			Size((GUIStyle)component.GetType().GetField(style).GetValue(component), width, height);
	}

	static void Size(GUIStyle style, float width, float height)
	{
		style.fixedWidth = width;
		style.fixedHeight = height;
	}
}
