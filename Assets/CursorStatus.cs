/// <summary>
/// Enumerates cursor states; free is its only member.
/// </summary>
public enum CursorStatus {
	free
}
