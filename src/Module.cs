// The part of the game a Logger message comes from.
public enum Module {
	UI,
	Framework
}
