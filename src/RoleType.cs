// Who an animation task belongs to.
public enum RoleType {
	Hero,
	Monster
}
