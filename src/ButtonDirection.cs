/// <summary>
/// Names one of two sides: LEFT is value 0, RIGHT value 1.
/// </summary>
public enum ButtonDirection {
	LEFT,
	RIGHT
}
