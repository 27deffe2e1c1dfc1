/// <summary>
/// Holds the game service's base address as a static string.
/// </summary>
public class Config {
	public static string host="https://www.game-service.example/";
}
