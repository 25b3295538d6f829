public enum CursorStatus {
	free
}
