// Receives the notices of an Observable it was added to.
public interface IObserver {
	void update(Observable o, params object[] args);
}
