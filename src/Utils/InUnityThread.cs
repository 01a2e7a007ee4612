using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;

using UnityEngine;

namespace Utils {
	public class InUnityThread : MonoBehaviour {
		private static InUnityThread instance;

		/// <summary>
		/// Thread lock
		/// </summary>
		private object listLock = new object();

		/// <summary>
		/// List of delegates to invoke from main thread
		/// </summary>
		private List<Task> toBeExecuted = new List<Task>();

		/// <summary>
		/// Actions that are currently beeing invoked
		/// </summary>
		private List<Task> beeingExecuted = new List<Task>();

		public static void Init() {
			if (!initialized) {
				GameObject gameobject = new GameObject(typeof(InUnityThread).ToString());

				DontDestroyOnLoad(gameobject);
				instance = gameobject.AddComponent<InUnityThread>();
			}
		}

		/// <summary>
		/// Init must have been called first, or instance is null and this throws.
		/// </summary>
		public static void Do(System.Action action, bool sceneDependent = true) {
			instance.Queue(action, sceneDependent);
		}

		/// <summary>
		/// Only tasks still waiting in the queue are removed. Tasks already moved for the current
		/// Update still run.
		/// </summary>
		public static void StopAndClearSceneDependentTasks() {
			instance.ClearSceneDependent();
		}

		public void Queue(System.Action action, bool sceneDependent) {
			lock (listLock) {
				toBeExecuted.Add(new Task { action = action, sceneDependent = sceneDependent });
			}
		}

		public void ClearSceneDependent() {
			lock(listLock) {
				toBeExecuted.RemoveAll(task => task.sceneDependent);
			}
		}

		private class Task {
			public Action action;
			public bool sceneDependent;
		}

		private static bool initialized {
			get {
				return instance != null;
			}
		}

		/// <summary>
		/// Move all queued action to execution list
		/// Invoke them until non left in this list
		/// </summary>
		private void Update() {
			// Tasks are taken under the lock but run outside it, so other threads can keep
			// queueing. Anything queued while the loop runs waits for the next frame.
			MoveActionsToBeeingExecuted();

			while (beeingExecuted.Count > 0) {
				Task current = beeingExecuted[0];
				beeingExecuted.RemoveAt(0);
				// Each task is removed before it runs. If it throws, only that task is lost, and
				// the rest run next frame.
				current.action();
			}
		}

		/// <summary>
		/// Move actions queued to the invoking list
		/// </summary>
		private void MoveActionsToBeeingExecuted() {
			lock (listLock) {
				beeingExecuted.AddRange(toBeExecuted);
				toBeExecuted.Clear();
			}
		}
	}
}
