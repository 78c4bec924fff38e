// What AnimationTask implements; nothing in the game is called through it.
public interface IPlay {
}
