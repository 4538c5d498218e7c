/*
 * Collects car part, animation and shell light names as public static string fields, each holding
 * text equal to its own field name, for other code to read.
 */
using UnityEngine;

public class CarNodeName {
	/// <summary>
	/// The fields are static but not const or readonly, so an assignment anywhere changes the name
	/// that every later reader sees.
	/// </summary>
	public static string CarModel = "CarModel";
	public static string Interior = "Interior";
	public static string CarShell = "CarShell";
	public static string Hub = "Hub";
	public static string Road = "Road";
	public static string WindSpeed = "WindSpeed";
	public static string CarLight = "CarLight";
	public static string InCarBall = "InCarBall";
	public static string Ani_DoorFL = "Ani_DoorFL";
	public static string Ani_DoorFR = "Ani_DoorFR";
	public static string Ani_DoorBL = "Ani_DoorBL";
	public static string Ani_DoorBR = "Ani_DoorBR";
	public static string Ani_Skylight = "Ani_Skylight";
	public static string Ani_Trunk = "Ani_Trunk";
	public static string Shell_LightFL = "Shell_LightFL";
	public static string Shell_LightFR = "Shell_LightFR";
	public static string Shell_LightBL = "Shell_LightBL";
	public static string Shell_LightBR = "Shell_LightBR";
}
