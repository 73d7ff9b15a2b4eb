/*
 * Reads the command-line arguments once per process to choose a robot, a level and a starting
 * point, then may load that level's scene. Awake guards parsing with a static flag, so later
 * instances skip it. Arguments are matched case-insensitively and unmatched ones are ignored. A
 * later matching argument overrides an earlier one in the same group.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class RBC : MonoBehaviour
{
	/// <summary>
	/// Static, so it stays set across scene loads and every later RBC instance skips parsing.
	/// </summary>
	public static bool bRBCAlreadyRun = false;

	private void Awake()
	{
		if (!bRBCAlreadyRun)
		{
			bRBCAlreadyRun = true;
			parseRBCData();
		}
	}

	void parseRBCData()
	{
		// Both values are collected over the whole loop and applied only after it, so the order of
		// these arguments relative to the level and robot arguments does not matter.
		bool autoLoadProfileRobot = false;
		string sStartingPoint = null;

		foreach (string arg in System.Environment.GetCommandLineArgs())
		{
			switch (arg.ToLower()) 
			{
				case "clawbot":
					RobotInfo.current = RobotInfo.List.Lookup("Clawbot IQ");
					break;
				case "clawbot_deluxe":
					RobotInfo.current = RobotInfo.List.Lookup("Clawbot IQ - Deluxe");
					break;		
				case "clampbot":
					RobotInfo.current = RobotInfo.List.Lookup("Clampbot IQ");
					break;
				case "omniplow":
					RobotInfo.current = RobotInfo.List.Lookup("Omniplow IQ");
					break;
				case "robot_skills":
					LevelInfo.current = ProductInfo.current.levels.Lookup("ROBOT SKILLS");
					break;
				case "programming_skills":
					LevelInfo.current = ProductInfo.current.levels.Lookup("PROGRAMMING SKILLS");
					break;
				case "cs2n_competition":
					LevelInfo.current = ProductInfo.current.levels.Lookup("CS2N COMPETITION");
					break;
				case "basic_movement1":
					LevelInfo.current = ProductInfo.current.levels.Lookup("BASIC MOVEMENT 1");
					break;
				case "basic_movement2":
					LevelInfo.current = ProductInfo.current.levels.Lookup("BASIC MOVEMENT 2");
					break;
				case "touch":
					LevelInfo.current = ProductInfo.current.levels.Lookup("SENSORS 1: TOUCH");
					break;
				case "distance":
					LevelInfo.current = ProductInfo.current.levels.Lookup("SENSORS 2: DISTANCE");
					break;
				case "gyro":
					LevelInfo.current = ProductInfo.current.levels.Lookup("SENSORS 3: GYRO");
					break;
				case "color":
					LevelInfo.current = ProductInfo.current.levels.Lookup("SENSORS 4: COLOR");
					break;
				case "line":
					LevelInfo.current = ProductInfo.current.levels.Lookup("SENSORS 5: LINES");
					break;
				case "search_and_rescue":
					LevelInfo.current = ProductInfo.current.levels.Lookup("SEARCH AND RESCUE");
					break;
        		case "beltway":
          			LevelInfo.current = ProductInfo.current.levels.Lookup("BELTWAY - UNLIMITED");
          			break;
					
				case "sp1":
					sStartingPoint = "sp1";
					break;
				case "sp2":
					sStartingPoint = "sp2";
					break;

				case "autoloadgame":
					autoLoadProfileRobot = true;
					break;
				default:
					break;
			}
		}

		// The lookup uses whichever level is current after all arguments, so "sp2 beltway" still
		// resolves sp2 in the beltway level.
		if (sStartingPoint != null)
		{
			LevelInfo.currentStartingPoint = LevelInfo.current.startpoints.Lookup(sStartingPoint);
		}

		// The scene loads only when autoloadgame was given and the current robot has a name.
		if (autoLoadProfileRobot && RobotInfo.current.name != null)
		{
			LevelInfo.current.scene.Load();
		}
	}
}
