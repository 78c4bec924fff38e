// Kinds of catchable props, read from their names by XMLTool.
public enum PropType {
	egg,
	pearl,
	seaStar,
	shell,
	TrumpetShell,
	stone,
	bomb,
	Hepet,
	TreasureBox
}
