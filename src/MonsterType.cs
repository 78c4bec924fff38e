// Type of the monster field on AnimationController; no values are used.
public enum MonsterType {
}
