// Animation states of the older battle pieces.
public enum AnimatorState {
	attack01,
	attack02,
	attack03,
	attack04,
	stand,
	idle,
	walk,
	pulling,
	drag,
	suffer,
	die
}
