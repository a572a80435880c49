// Stand-in for the car's engine script: only the race flag that myCar sets. The vehicle physics
// that read it belong to the engine and are not rebuilt.
public class EngineScript {
	public static bool racePressed;
}
