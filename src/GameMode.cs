/// <summary>
/// An enumeration with a single value, CareerMode.
/// </summary>
public enum GameMode {
	CareerMode
}
