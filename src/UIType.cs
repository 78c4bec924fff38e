// The views UIManager can display; each name is its view under Resources/Prefabs/UI.
public enum UIType {
	ConfirmExit,
	ErrorInfoPop
}
