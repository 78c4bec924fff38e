/*
 * Wraps an IEnumerator in a TaskState. Start makes the shared runner object on first need. Run
 * then drives the wrapped coroutine one step per yield, holding it still while paused.
 */
using UnityEngine;
using System.Collections;

// Runs coroutines that can be paused, on a hidden object made on first use.
public class TaskManager : MonoBehaviour {
	private static TaskManager runner;

	public class TaskState {
		public delegate void FinishedHandler(bool manual);

		public event FinishedHandler Finished;

		private IEnumerator coroutine;
		private bool running;
		private bool paused;

		public bool Running {
			get { return running; }
		}

		public bool Paused {
			get { return paused; }
		}

		/// <summary>
		/// The task does nothing until Start is called.
		/// </summary>
		public static TaskState CreateTask(IEnumerator c) {
			TaskState task = new TaskState();
			task.coroutine = c;
			return task;
		}

		public void Start() {
			if (runner == null) {
				runner = new GameObject("TaskManager").AddComponent<TaskManager>();
			}
			running = true;
			runner.StartCoroutine(Run());
		}

		public void Pause() {
			paused = true;
		}

		public void UnPause() {
			paused = false;
		}

		/// <summary>
		/// While paused, it yields null each frame without advancing. When the wrapped coroutine
		/// ends, running drops and Finished is raised, here only with false.
		/// </summary>
		private IEnumerator Run() {
			while (running) {
				if (paused) {
					yield return null;
				} else if (coroutine.MoveNext()) {
					yield return coroutine.Current;
				} else {
					running = false;
				}
			}
			if (Finished != null) {
				Finished(false);
			}
		}
	}
}
