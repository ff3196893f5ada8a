// Stand-in for the Unity engine's player loop: Time, coroutines and their yield instructions.
// Engine.Tick is the frame the host (or a test) runs: it advances Time, calls Start once then Update on the
// active scripts, and resumes the coroutines whose yield instruction is done, as Unity does each frame.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public static class Time
	{
		public static float time { get; internal set; }
		public static float deltaTime { get; internal set; }
	}

	public static class Engine
	{
		/// <summary>One frame: Start for new scripts, Update, coroutines; then the keys pressed are released.</summary>
		public static void Tick(float deltaTime = 1f / 60f)
		{
			Time.deltaTime = deltaTime;
			Time.time += deltaTime;
			List<MonoBehaviour> behaviours = Behaviours();
			foreach (MonoBehaviour behaviour in behaviours.Where(b => !b.started)) {
				if (behaviour.Running && !behaviour.started) {
					behaviour.started = true;
					behaviour.Call("Start", null);
				}
			}
			foreach (MonoBehaviour behaviour in behaviours.Where(b => b.Running && b.started)) {
				behaviour.Call("Update", null);
			}
			foreach (MonoBehaviour behaviour in Behaviours().Where(b => b.Running)) {
				foreach (Coroutine coroutine in behaviour.coroutines.ToList()) {
					if (behaviour.coroutines.Contains(coroutine) && coroutine.Ready()) {
						coroutine.Step();
					}
				}
			}
			foreach (MonoBehaviour behaviour in Behaviours().Where(b => b.Running && b.started)) {
				behaviour.Call("LateUpdate", null);
			}
			Input.EndFrame();
		}

		/// <summary>Runs frames until the condition holds or the frames run out; true when it held.</summary>
		public static bool RunUntil(Func<bool> condition, int maxFrames = 100000, float deltaTime = 1f / 60f)
		{
			for (int frame = 0; frame < maxFrames; frame++) {
				if (condition()) {
					return true;
				}
				Tick(deltaTime);
			}
			return condition();
		}

		/// <summary>True while a script has a coroutine running.</summary>
		public static bool Busy => Behaviours().Any(b => b.coroutines.Count > 0);

		private static List<MonoBehaviour> Behaviours()
		{
			return GameObject.All.ToList().Where(go => go.activeInHierarchy)
				.SelectMany(go => go.Components.OfType<MonoBehaviour>()).ToList();
		}
	}

	public class YieldInstruction { }

	public class WaitForSeconds : YieldInstruction
	{
		internal readonly float Seconds;

		public WaitForSeconds(float seconds) => Seconds = seconds;
	}

	public abstract class CustomYieldInstruction : IEnumerator
	{
		public abstract bool keepWaiting { get; }
		public object Current => null;
		public bool MoveNext() => keepWaiting;
		public void Reset() { }
	}

	public sealed class WaitUntil : CustomYieldInstruction
	{
		private readonly Func<bool> predicate;

		public WaitUntil(Func<bool> predicate) => this.predicate = predicate;

		public override bool keepWaiting => !predicate();
	}

	public sealed class WaitWhile : CustomYieldInstruction
	{
		private readonly Func<bool> predicate;

		public WaitWhile(Func<bool> predicate) => this.predicate = predicate;

		public override bool keepWaiting => predicate();
	}

	public sealed class Coroutine : YieldInstruction
	{
		private readonly MonoBehaviour owner;
		private object waitingOn;
		private float resumeAt;
		internal readonly IEnumerator Routine;
		internal bool Done { get; private set; }

		internal Coroutine(MonoBehaviour owner, IEnumerator routine)
		{
			this.owner = owner;
			Routine = routine;
		}

		internal bool Ready()
		{
			switch (waitingOn) {
				case WaitForSeconds _:
					return Time.time >= resumeAt;
				case CustomYieldInstruction instruction:
					return !instruction.keepWaiting;
				case Coroutine nested:
					return nested.Done || !nested.Owner.coroutines.Contains(nested);
				default:
					return true;
			}
		}

		private MonoBehaviour Owner => owner;

		internal void Step()
		{
			bool more;
			try {
				more = Routine.MoveNext();
			}
			catch (Exception e) {
				Debug.LogException(e);
				more = false;
			}
			if (!more) {
				Done = true;
				owner.coroutines.Remove(this);
				return;
			}
			waitingOn = Routine.Current;
			if (waitingOn is WaitForSeconds wait) {
				resumeAt = Time.time + wait.Seconds;
			}
			else if (waitingOn is IEnumerator nested && !(waitingOn is CustomYieldInstruction)) {
				waitingOn = owner.StartCoroutine(nested);
			}
		}
	}
}
