using System.Collections.Generic;

// Keeps a list of observers and tells each of them when notified.
public class Observable {
	private List<IObserver> observers = new List<IObserver>();

	public void addObserver(IObserver o) {
		if (!observers.Contains(o)) {
			observers.Add(o);
		}
	}

	public void deleteObserver(IObserver o) {
		observers.Remove(o);
	}

	public void notifyObservers(params object[] args) {
		foreach (IObserver o in observers.ToArray()) {
			o.update(this, args);
		}
	}
}
